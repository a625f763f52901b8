/*
 * Shows the result of a sweep as a vertical list of rows inside a scroll view and reveals the rows
 * one at a time. Either Update method destroys the old rows and clones one of two row templates
 * per run, stacking each clone below the previous one. It then hides the rows and places the
 * finish effect under the last row, with its tweens reset. StartSweepEffect then runs a coroutine
 * that shows each row, scrolls once the rows outgrow the panel, waits for the row's items, and
 * ends with the finish effect. Input is blocked from the start of that coroutine until the finish
 * tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.CommonUtility;
using Quaterex.ProjectM.LogicData;

public class SweepMsgTimesBoxUIController : UIControllerBase
{
    #region auto bind components
    [AutoBind]
    public UIButton ConfirmButton;

    [AutoBind]
    public GameObject UnvalidConfirmButton;

    [AutoBind]
    public UILabel LevelNameLabel;

    [AutoBind]
    public SweepMsgBoxItemController ItemRootForExistDropItem;

    [AutoBind]
    public SweepMsgBoxItemController ItemRootForNoDropItem;

    [AutoBind]
    public UIScrollView ScrollView;

    [AutoBind("ScrollView")]
    public UIPanel ScrollViewPanel;

    [AutoBind]
    public GameObject SweepFinishedEffect;

    [AutoBind]
    public GameObject SweepOverSprite;

    [AutoBind]
    public UISprite SweepOverBGSprite;

    [AutoBind]
    public GameObject KongfuRobOverSprite;

    /// <summary>
    /// Over sprite picked by the last build, PVE or kongfu rob; the coroutine plays its scale tween
    /// at the very end.
    /// </summary>
    private GameObject _selectedOverSprite;

    [AutoBind]
    public UILabel PveInstanceSweepLabel;

    [AutoBind]
    public UILabel KongfuRobSweepLabel;
    #endregion

    #region parameters
    /// <summary>
    /// Gap between rows and before the finish effect, used both to place rows and to count how far
    /// to scroll.
    /// </summary>
    public int distanceBetweenItems;

    /// <summary>
    /// Largest scroll step taken per 0.01-second wait.
    /// </summary>
    public int scrollSpeed;

    /// <summary>
    /// Wait after a row appears before its items start.
    /// </summary>
    public float delay1;

    /// <summary>
    /// Wait after a row's items finish before the next row.
    /// </summary>
    public float delay2;
    #endregion

    #region inner data
    [HideInInspector]
    public event System.Action eventOnConfirmButtonClick;

    /// <summary>
    /// Clones made by the last build, top to bottom; they are destroyed and rebuilt on each build.
    /// </summary>
    [HideInInspector]
    public List<SweepMsgBoxItemController> sweepBoxItemList = new List<SweepMsgBoxItemController>();
    #endregion

    #region common methods
    void Awake()
    {
        // Clicks are passed on to eventOnConfirmButtonClick by OnConfirmButtonClick.
        UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmButtonClick;
    }

    public override void ClearContext()
    {
        // Drops every subscriber to the confirm event.
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick = null;
        }
    }

    public void SetTitleInfoForPveBattleSweep()
    {
        PveInstanceSweepLabel.gameObject.SetActive(true);
        KongfuRobSweepLabel.gameObject.SetActive(false);
    }

    public void SetTitleInfoForKongfuRobSweep()
    {
        PveInstanceSweepLabel.gameObject.SetActive(false);
        KongfuRobSweepLabel.gameObject.SetActive(true);
    }

    public void SetSweepLevelName(string name)
    {
        LevelNameLabel.text = name;
    }

    public void SetSweepFinishedEffectVisible(bool isVisible)
    {
        SweepFinishedEffect.SetActive(isVisible);
    }

    #region sweep pve battle info processes
    public void StartSweepEffect()
    {
        // The scroll reset and the start of the coroutine both go through ExcuteNextUpdate instead
        // of running at once.
        ExcuteNextUpdate(() =>
        {
            ScrollView.ResetPosition();
            StartCoroutine(StartSweepBoxItemEffect());
        });
    }

    /// <summary>
    /// A PVE sweep's result: the title, one row per run, then the reveal.
    /// </summary>
    public void SetDropItemInfo(List<Quaterex.ProjectM.Protocol.ProFightDropInfo> fightInfoList, Dictionary<string, SpriteInfo> spriteDic)
    {
        SetTitleInfoForPveBattleSweep();
        UpdateSweepUIItemByPveBattleInfo(fightInfoList, spriteDic);
        StartSweepEffect();
    }

    public void SetDropItemInfo(Quaterex.ProjectM.Protocol.ProFightDropInfo fightInfo, Dictionary<string, SpriteInfo> spriteDic)
    {
        // A single result takes the list path as a one-element list.
        SetDropItemInfo(new List<Quaterex.ProjectM.Protocol.ProFightDropInfo> { fightInfo }, spriteDic);
    }

    public void UpdateSweepUIItemByPveBattleInfo(List<Quaterex.ProjectM.Protocol.ProFightDropInfo> fightInfoList, Dictionary<string, SpriteInfo> spriteDic)
    {
        // Old clones are removed first so that a rebuild leaves no rows from an earlier sweep.
        foreach (SweepMsgBoxItemController sweepMsgBoxItemController in sweepBoxItemList)
        {
            // 动态生成的item需要清除掉
            Destroy(sweepMsgBoxItemController.gameObject);
        }
        sweepBoxItemList.Clear();

        // Templates are switched on while cloning so the clones come out active; they are switched
        // off again once the list is built.
        ItemRootForExistDropItem.gameObject.SetActive(true);
        ItemRootForNoDropItem.gameObject.SetActive(true);

        SweepMsgBoxItemController prevControllerRef = null;

        for (int i = 0; i < fightInfoList.Count; i++)
        {
            List<Quaterex.ProjectM.Protocol.ProDropItemInfo> currDropInfo = fightInfoList[i].ItemDrop;
            
            // A run with no item drops uses the no-drop template.
            SweepMsgBoxItemController currPrefabRef = fightInfoList[i].ItemDrop.Count == 0 ? ItemRootForNoDropItem : ItemRootForExistDropItem;
            // Offset from the previous row by half of each height plus the gap: previous height
            // 200, current 160 and gap 10 give -(100 + 80 + 10) = -190, so the new row sits 190
            // units below; the first row takes the template's own position.
            float additionalOffset = prevControllerRef == null 
                                    ? 0 
                                    : -(prevControllerRef.GetItemHeight() / 2f + currPrefabRef.GetItemHeight() / 2f + distanceBetweenItems);
            GameObject currItem = Instantiate(currPrefabRef.gameObject) as GameObject;
            currItem.transform.parent = currPrefabRef.transform.parent;
            currItem.transform.localScale = Vector3.one;
            Vector3 oldLoaclPos = prevControllerRef == null ? currPrefabRef.transform.localPosition : prevControllerRef.transform.localPosition;
            currItem.transform.localPosition = oldLoaclPos + new Vector3() { y = additionalOffset };

            SweepMsgBoxItemController currController = currItem.GetComponent<SweepMsgBoxItemController>();
            // The index i is zero-based; the row's title shows i + 1.
            currController.SetSweepItemTitleByPveBattle(i);
            currController.SetSweepRewardLegacy(fightInfoList[i].LegacyPoint);
            currController.SetSweepRewardGameMoney(fightInfoList[i].GameMoney);
            currController.SetSweepRewardExp(fightInfoList[i].PlayerExp);

            prevControllerRef = currController;

            // Rows without drops skip the slot setup; rows with drops start their items at zero
            // scale for the later reveal.
            if (currDropInfo.Count != 0)
            {
                currController.SetDropItemInfo(currDropInfo, spriteDic, true);
            }

            sweepBoxItemList.Add(currController);
        }
        ItemRootForExistDropItem.gameObject.SetActive(false);
        ItemRootForNoDropItem.gameObject.SetActive(false);
        // 先将所有的item隐藏起来
        foreach (SweepMsgBoxItemController controller in sweepBoxItemList)
        {
            // Rows start transparent; the coroutine makes them visible one by one.
            controller.SetVisible(false);
        }

        float effectHeight = SweepFinishedEffect.GetComponent<UIWidget>().height;
        // The finish effect goes one gap below the last row, so this step relies on the list
        // holding at least one run.
        float additionalOffsetForEffect = -(prevControllerRef.GetItemHeight() / 2f + effectHeight / 2f + distanceBetweenItems);
        SweepFinishedEffect.transform.parent = prevControllerRef.transform.parent;
        SweepFinishedEffect.transform.localScale = Vector3.one;
        SweepFinishedEffect.transform.localPosition = prevControllerRef.transform.localPosition + new Vector3() { y = additionalOffsetForEffect };
        SweepOverSprite.SetActive(true);
        KongfuRobOverSprite.SetActive(false);
        _selectedOverSprite = SweepOverSprite;
        // The over sprite and the background are put back to their tweens' start values and the
        // background tweens are stopped, so nothing of the finish shows until the coroutine plays
        // it.
        _selectedOverSprite.transform.localScale = _selectedOverSprite.GetComponent<TweenScale>().from;
        SweepOverBGSprite.alpha = SweepOverBGSprite.gameObject.GetComponent<TweenAlpha>().from;
        SweepOverBGSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
        SweepOverBGSprite.gameObject.GetComponent<TweenRotation>().enabled = false;
        SetSweepFinishedEffectVisible(false);
    }

    #endregion

    #region sweep kongfu rob info processes
    public void UpdateSweepUIItemByKongfuRobInfo(List<Quaterex.ProjectM.Protocol.KognfuContinueRobPVPFightAck.RobResultInfo> robInfoList, Dictionary<string, SpriteInfo> spriteDic, List<string> fragmentNameList)
    {
        foreach (SweepMsgBoxItemController sweepMsgBoxItemController in sweepBoxItemList)
        {
            // 动态生成的item需要清除掉
            Destroy(sweepMsgBoxItemController.gameObject);
        }
        sweepBoxItemList.Clear();

        ItemRootForExistDropItem.gameObject.SetActive(true);
        ItemRootForNoDropItem.gameObject.SetActive(true);

        SweepMsgBoxItemController prevControllerRef = null;

        for (int i = 0; i < robInfoList.Count; i++)
        {
            // Rows with neither a fragment nor a random drop use the shorter template.
            SweepMsgBoxItemController currPrefabRef = (robInfoList[i].KongfuFragment.Num == 0 && (robInfoList[i].DropInfo.RandomDrop == null || robInfoList[i].DropInfo.RandomDrop.Count == 0)) ? ItemRootForNoDropItem : ItemRootForExistDropItem;
            float additionalOffset = prevControllerRef == null
                                    ? 0
                                    : -(prevControllerRef.GetItemHeight() / 2f + currPrefabRef.GetItemHeight() / 2f + distanceBetweenItems);
            GameObject currItem = Instantiate(currPrefabRef.gameObject) as GameObject;
            currItem.transform.parent = currPrefabRef.transform.parent;
            currItem.transform.localScale = Vector3.one;
            Vector3 oldLoaclPos = prevControllerRef == null ? currPrefabRef.transform.localPosition : prevControllerRef.transform.localPosition;
            currItem.transform.localPosition = oldLoaclPos + new Vector3() { y = additionalOffset };

            SweepMsgBoxItemController currController = currItem.GetComponent<SweepMsgBoxItemController>();
            // fragmentNameList is read by the same index, so it needs one entry per rob result; a
            // null entry gives the no-fragment title.
            currController.SetSweepItemTitleByKongfuRobInfo(i, fragmentNameList[i]);
            currController.SetSweepRewardLegacy(robInfoList[i].DropInfo.LegacyPoint);
            currController.SetSweepRewardGameMoney(robInfoList[i].DropInfo.GameMoney);
            currController.SetSweepRewardExp(robInfoList[i].DropInfo.PlayerExp);

            prevControllerRef = currController;

            List<Quaterex.ProjectM.Protocol.ProDropItemInfo> itemDropList = new List<Quaterex.ProjectM.Protocol.ProDropItemInfo>();
            // A row shows at most two items: the fragment when its Num is non-zero, and one random
            // drop.
            if (robInfoList[i].KongfuFragment.Num != 0)
            {
                // 获取到武功残章
                itemDropList.Add(robInfoList[i].KongfuFragment);
            }
            if (robInfoList[i].DropInfo.RandomDrop != null && robInfoList[i].DropInfo.RandomDrop.Count != 0)
            {
                // 获取到了随机道具
                itemDropList.Add(robInfoList[i].DropInfo.RandomDrop[robInfoList[i].RandomDropChooseIndex]);
            }
            if (itemDropList.Count != 0)
            {
                currController.SetDropItemInfo(itemDropList, spriteDic, true);
            }

            sweepBoxItemList.Add(currController);
        }
        ItemRootForExistDropItem.gameObject.SetActive(false);
        ItemRootForNoDropItem.gameObject.SetActive(false);
        // 先将所有的item隐藏起来
        foreach (SweepMsgBoxItemController controller in sweepBoxItemList)
        {
            controller.SetVisible(false);
        }

        float effectHeight = SweepFinishedEffect.GetComponent<UIWidget>().height;
        float additionalOffsetForEffect = -(prevControllerRef.GetItemHeight() / 2f + effectHeight / 2f + distanceBetweenItems);
        SweepFinishedEffect.transform.parent = prevControllerRef.transform.parent;
        SweepFinishedEffect.transform.localScale = Vector3.one;
        SweepFinishedEffect.transform.localPosition = prevControllerRef.transform.localPosition + new Vector3() { y = additionalOffsetForEffect };
        // Same finish setup as the PVE build, except that the kongfu rob over sprite is chosen.
        SweepOverSprite.SetActive(false);
        KongfuRobOverSprite.SetActive(true);
        _selectedOverSprite = KongfuRobOverSprite;
        _selectedOverSprite.transform.localScale = _selectedOverSprite.GetComponent<TweenScale>().from;
        SweepOverBGSprite.alpha = SweepOverBGSprite.gameObject.GetComponent<TweenAlpha>().from;
        SweepOverBGSprite.gameObject.GetComponent<TweenAlpha>().enabled = false;
        SweepOverBGSprite.gameObject.GetComponent<TweenRotation>().enabled = false;
        SetSweepFinishedEffectVisible(false);
    }
    #endregion

    private IEnumerator StartSweepBoxItemEffect()
    {
        // 播放动画的过程中将点击屏蔽掉
        UICamera camera = gameObject.transform.parent.parent.gameObject.GetComponent<UICamera>();
        // The UICamera is taken from this object's grandparent; turning off its mouse and touch
        // and swapping in the inactive confirm button blocks input for the whole reveal.
        camera.useMouse = false;
        camera.useTouch = false;
        UnvalidConfirmButton.SetActive(true);
        ConfirmButton.gameObject.SetActive(false);

        // currTotalDistance is the height of the rows shown so far plus the gaps between them;
        // previousTotalDistance holds its value at the last scroll and stays zero until the first
        // one.
        float currTotalDistance = 0;
        float previousTotalDistance = 0;
        float scrollViewPanelHeight = ScrollViewPanel.height;
        for (int i = 0; i < sweepBoxItemList.Count; i++)
        {
            SweepMsgBoxItemController item = sweepBoxItemList[i];
            item.SetVisible(true);
            int itemHeight = item.GetItemHeight();
            currTotalDistance += (i == 0 ? itemHeight : (itemHeight + distanceBetweenItems));
            // Example with panel 500, rows 200 and gap 10: the totals run 200, 410, 620; at 620
            // the first scroll moves 620 - 500 + 1 = 121, and the next row, at 830, moves 830 -
            // 620 + 1 = 211.
            if (currTotalDistance > scrollViewPanelHeight)
            {
                float remainMovement = previousTotalDistance == 0 ? (currTotalDistance - scrollViewPanelHeight)
                                                                  : (currTotalDistance - previousTotalDistance);
                remainMovement += 1;
                while (remainMovement != 0)
                {
                    // The movement is split into steps of at most scrollSpeed, one step per 0.01
                    // seconds; with scrollSpeed 50, a move of 121 goes as 50, 50, 21, and the last
                    // step brings the remainder to exactly zero.
                    float finalMovement = remainMovement <= scrollSpeed ? remainMovement : scrollSpeed;
                    ScrollView.MoveRelative(new Vector3() { y = finalMovement });
                    remainMovement -= finalMovement;
                    yield return new WaitForSeconds(0.01f);
                }
                previousTotalDistance = currTotalDistance;
            }
            
            // A single row gets no pop tween or sound of its own.
            if (sweepBoxItemList.Count > 1)
            {
                TweenScale itemEffect = item.gameObject.GetComponent<TweenScale>();
                itemEffect.ResetToBeginning();
                itemEffect.enabled = true;

                PMCommonUtility.PlaySoundWithID("SwepOnce");
            }
            yield return new WaitForSeconds(delay1);
            item.StartDropItemEffect();
            // Waits for this row's items before moving on.
            while (!item.AllTweensFinished)
            {
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(delay2);
        }
        float effectHeight = SweepFinishedEffect.GetComponent<UIWidget>().height;
        // Room for the finish effect is counted like one more row, so the view scrolls far enough
        // to show it.
        currTotalDistance += (effectHeight + distanceBetweenItems);
        if (currTotalDistance > scrollViewPanelHeight)
        {
            float remainMovement = previousTotalDistance == 0 ? (currTotalDistance - scrollViewPanelHeight)
                                                              : (currTotalDistance - previousTotalDistance);
            remainMovement += 1;
            while (remainMovement != 0)
            {
                float finalMovement = remainMovement <= scrollSpeed ? remainMovement : scrollSpeed;
                ScrollView.MoveRelative(new Vector3() { y = finalMovement });
                remainMovement -= finalMovement;
                yield return new WaitForSeconds(0.01f);
            }
        }
        SetSweepFinishedEffectVisible(true);
        // 进行块结束处理
        TweenScale sweepFinishedTweenScale = _selectedOverSprite.GetComponent<TweenScale>();
        TweenAlpha sweepFinishedTweenAlpha = SweepOverBGSprite.gameObject.GetComponent<TweenAlpha>();
        TweenRotation sweepFinishedTweenRotation = SweepOverBGSprite.gameObject.GetComponent<TweenRotation>();
        // When the over sprite's scale tween ends, input and the real confirm button come back,
        // and the background's alpha and rotation tweens start.
        sweepFinishedTweenScale.SetOnFinished(() =>
        {
            // 动画结束后恢复点击
            camera.useMouse = true;
            camera.useTouch = true;
            UnvalidConfirmButton.SetActive(false);
            ConfirmButton.gameObject.SetActive(true);

            sweepFinishedTweenAlpha.ResetToBeginning();
            sweepFinishedTweenAlpha.enabled = true;
            sweepFinishedTweenRotation.ResetToBeginning();
            sweepFinishedTweenRotation.enabled = true;
        });
        // An empty handler replaces whatever finish callback the background alpha tween carried.
        sweepFinishedTweenAlpha.SetOnFinished(() =>
        {
        });
        sweepFinishedTweenScale.ResetToBeginning();
        sweepFinishedTweenScale.enabled = true;
    }

    public void StopScrollViewMoveProcess()
    {
        // Stops every coroutine on this component, the reveal included, wherever it has reached.
        StopAllCoroutines();
    }

    private void OnConfirmButtonClick(GameObject go)
    {
        if (eventOnConfirmButtonClick != null)
        {
            eventOnConfirmButtonClick();
        }
    }
    #endregion
}
