using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// The daily task panel over the main scene: one row per task of the day, cloned from the row
/// template, and the three bonus boxes.
/// </summary>
public class DailyTaskListUIController : UIControllerBase
{
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIGrid TaskItemGrid;
    [AutoBind]
    public DailyTaskListItemController TaskItemTemplate;
    [AutoBind]
    public DailyTaskBonusBoxItemController BonusBox0;
    [AutoBind]
    public DailyTaskBonusBoxItemController BonusBox1;
    [AutoBind]
    public DailyTaskBonusBoxItemController BonusBox2;

    public event Action EventOnButtonCloseClick;
    public event Action<int> EventOnBonusBoxClick;

    /// <summary>
    /// The rows now shown, in the order of the player's task list.
    /// </summary>
    public List<DailyTaskListItemController> itemList = new List<DailyTaskListItemController>();

    public DailyTaskBonusBoxItemController[] BonusBoxCtrls
    {
        get { return new DailyTaskBonusBoxItemController[] { BonusBox0, BonusBox1, BonusBox2 }; }
    }

    private void Awake()
    {
        TaskItemTemplate.gameObject.SetActive(false);
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnButtonCloseClick != null)
                EventOnButtonCloseClick();
        };
        for (int i = 0; i < BonusBoxCtrls.Length; i++)
        {
            int index = i;
            BonusBoxCtrls[i].EventOnBoxClick += delegate()
            {
                if (EventOnBonusBoxClick != null)
                    EventOnBonusBoxClick(index);
            };
        }
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnButtonCloseClick = null;
        EventOnBonusBoxClick = null;
    }

    public void ShowDailyTaskListUI(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    /// <summary>
    /// Rebuilds the rows from the player's daily tasks (a task with no design row is left out),
    /// each named after its task type, then the boxes.
    /// </summary>
    public void UpdateDailyTaskListUI(Dictionary<string, SpriteInfo> iconSprites)
    {
        foreach (DailyTaskListItemController item in itemList)
        {
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        itemList.Clear();

        foreach (ProDailyTaskInfo task in GameClient.instance.playerContext.DailyTaskInfoList)
        {
            ConfDailyTaskInfo conf = LogicDataHelper.ConfigDataLoader.GetDailyTaskInfo((DailyTaskType)task.Type);
            if (conf == null)
            {
                continue;
            }
            GameObject go = Instantiate(TaskItemTemplate.gameObject) as GameObject;
            go.name = "TaskItem" + (DailyTaskType)task.Type;
            go.transform.parent = TaskItemGrid.transform;
            go.SetActive(true);
            DailyTaskListItemController item = go.GetComponent<DailyTaskListItemController>();
            SpriteInfo icon;
            iconSprites.TryGetValue(conf.SpriteIcon, out icon);
            item.SetTaskInfo(task, conf, icon);
            itemList.Add(item);
        }
        TaskItemGrid.Reposition();
        UpdateBonusBoxState();
    }

    /// <summary>
    /// Box i opens when the daily rewards taken reach its AchieveNum.
    /// </summary>
    public void UpdateBonusBoxState()
    {
        PlayerContext playerCtx = GameClient.instance.playerContext;
        for (int i = 0; i < BonusBoxCtrls.Length; i++)
        {
            ConfDailyTaskBonusBox conf = LogicDataHelper.ConfigDataLoader.GetDailyTaskBonusBox(i);
            int achieveNum = conf == null ? 0 : conf.AchieveNum;
            DailyTaskBonusBoxItemController.BonusBoxState state =
                playerCtx.IsDailyTaskBonusBoxTaken(i) ? DailyTaskBonusBoxItemController.BonusBoxState.Opened :
                conf != null && playerCtx.GetDailyTaskFinishedCount() >= achieveNum ? DailyTaskBonusBoxItemController.BonusBoxState.CanOpen :
                DailyTaskBonusBoxItemController.BonusBoxState.Locked;
            BonusBoxCtrls[i].SetBoxState(state, achieveNum);
        }
    }
}
