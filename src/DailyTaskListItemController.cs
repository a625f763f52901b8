using System;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// One row of the daily task panel: the task's icon, title, description and progress, with "get
/// award" once it is finished and "go to" before.
/// </summary>
public class DailyTaskListItemController : UIControllerBase
{
    [AutoBind]
    public UISprite TaskIcon;
    [AutoBind]
    public UILabel TitleLabel;
    [AutoBind]
    public UILabel DescLabel;
    [AutoBind]
    public UILabel ProgressLabel;
    [AutoBind]
    public UIButton GetAwardButton;
    [AutoBind]
    public UIButton GoToButton;
    [AutoBind]
    public GameObject RewardTakenMark;

    public event Action<DailyTaskListItemController> EventOnTaskItemGetAwardButtonClick;
    public event Action<DailyTaskListItemController> EventOnTaskItemGoToButtonClick;

    public DailyTaskType TaskType { get; private set; }

    private void Awake()
    {
        UIEventListener.Get(GetAwardButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnTaskItemGetAwardButtonClick != null)
                EventOnTaskItemGetAwardButtonClick(this);
        };
        UIEventListener.Get(GoToButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnTaskItemGoToButtonClick != null)
                EventOnTaskItemGoToButtonClick(this);
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnTaskItemGetAwardButtonClick = null;
        EventOnTaskItemGoToButtonClick = null;
    }

    /// <summary>
    /// Shows one task: "cur/max" progress, and exactly one of get award (finished, not taken), go to
    /// (not finished) or the taken mark.
    /// </summary>
    public void SetTaskInfo(ProDailyTaskInfo task, ConfDailyTaskInfo conf, SpriteInfo icon)
    {
        TaskType = (DailyTaskType)task.Type;
        TitleLabel.text = conf.Title;
        DescLabel.text = conf.Desc;
        ProgressLabel.text = string.Format("{0}/{1}", Math.Min(task.CurrentNum, conf.AchieveNum), conf.AchieveNum);
        if (icon != null)
        {
            TaskIcon.atlas = icon.atlas;
            TaskIcon.spriteName = icon.spriteName;
        }
        bool finished = task.CurrentNum >= conf.AchieveNum;
        GetAwardButton.gameObject.SetActive(finished && !task.RewardTaken);
        GoToButton.gameObject.SetActive(!finished);
        RewardTakenMark.SetActive(task.RewardTaken);
    }
}
