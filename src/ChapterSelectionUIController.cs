/*
 * Builds the chapter selection screen. UpdateChapters destroys the previous tiles, clones the
 * template tile once per chapter into a two-column grid, and fills each clone from its
 * ClientPveInstanceInfo and the sprite dictionary. The screen keeps the clones in chapterItemList
 * and clears their subscribers in ClearContext. Clicks on the main scene and enter chapter buttons
 * are forwarded as parameterless events.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class ChapterSelectionUIController : UIControllerBase
{

    [AutoBind("Background")]
    public UISprite background;
    [AutoBind("MainSceneButton")]
    public UIButton mainSceneButton;
    
    [AutoBind("ChaptersScrollView")]
    public UIScrollView chaptersScrollView;
    
    
    [AutoBind("ChapterInfoLabel")]
    public UILabel chapterInfoLabel;

    [AutoBind("EnterChapterButton")]
    public UIButton enterChapterButton;

    [AutoBind("FirstChapterItem")]
    public GameObject chapterItemSource;

    [AutoBind("ChaptersScrollbar")]
    public GameObject chaptersScrollBar;

    [AutoBind("BottomLine")]
    public GameObject bottomLine;

    /// <summary>
    /// Offset of the right-hand column, in the parent's local units.
    /// </summary>
    public int horizontalDistance;
    /// <summary>
    /// Offset between rows; each row sits this far below the one above it.
    /// </summary>
    public int verticalDistance;
    /// <summary>
    /// Chapter count from which the scrollbar is shown and the bottom line is hidden.
    /// </summary>
    public int minScrollViewItemCount;

    /// <summary>
    /// Rebuilt on each UpdateChapters call, in the same order as the chapter list.
    /// </summary>
    [HideInInspector]
    public List<ChapterSelectionItemUIController> chapterItemList = new List<ChapterSelectionItemUIController>();

    [HideInInspector]
    public event System.Action eventOnMainSceneButtonClick;

    [HideInInspector]
    public event System.Action eventOnEnterChapterButtonClick;


    void Awake()
    {
        UIEventListener.Get(mainSceneButton.gameObject).onClick += OnMainSceneButtonClick;

        UIEventListener.Get(enterChapterButton.gameObject).onClick += OnEnterChapterButtonClick;
        
    }

    public override void ClearContext()
    {
        // Clears the tiles' subscribers too, so no tile can call back into a cleared screen.
        foreach (var ctlr in chapterItemList)
        {
            ctlr.ClearContext();
        }

        eventOnEnterChapterButtonClick = null;
        eventOnMainSceneButtonClick = null;
    }

    public void SetBackground(SpriteInfo sprite)
    {
        background.atlas = sprite.atlas;
        background.spriteName = sprite.spriteName;
    }

    public void SetChapterInfo(string info)
    {
        chapterInfoLabel.text = info;
    }

    /// <summary>
    /// 更新章节列表。
    /// </summary>
    /// <param name="chapterInfoList">章节列表</param>
    public void UpdateChapters(List<ClientPveInstanceInfo> chapterInfoList, Dictionary<string, SpriteInfo> spriteInfoList, int? unlockInstanceId, GameObject unlockEffectObj)
    {
        // 销毁之间创建的scrollView里的对象
        foreach (var ctrl in chapterItemList)
        {
            // Unity's Destroy takes effect at the end of the frame, so the old tiles still exist
            // until then.
            Destroy(ctrl.gameObject);
        }
        chapterItemList.Clear();

        // With fewer chapters than minScrollViewItemCount the scrollbar is hidden.
        if (chapterInfoList.Count < minScrollViewItemCount)
        {
            chaptersScrollBar.SetActive(false);
        }
        else
        {
            chaptersScrollBar.SetActive(true);
        }

        for (int i = 0; i < chapterInfoList.Count; i++)
        {
            // Clones the template tile, which is hidden after the first build, so each clone is
            // activated right after.
            var tmpItem = Instantiate(chapterItemSource) as GameObject;

            tmpItem.SetActive(true);
            tmpItem.transform.parent = this.chapterItemSource.transform.parent;

            // Even indices go to the left column and odd ones to the right, two per row: i=0 gives
            // (0,0), i=1 gives (horizontalDistance,0), i=2 gives (0,-verticalDistance), i=5 gives
            // (horizontalDistance,-2*verticalDistance).
            int xOffset = i % 2 == 0 ? 0 : horizontalDistance;
            int yOffset = -verticalDistance * (i / 2);

            tmpItem.transform.localPosition = new Vector3(this.chapterItemSource.transform.localPosition.x + xOffset, 
                this.chapterItemSource.transform.localPosition.y + yOffset, this.chapterItemSource.transform.localPosition.z);
            tmpItem.transform.localScale = Vector3.one;

            var tmpCtrl = tmpItem.GetComponent<ChapterSelectionItemUIController>();

            tmpCtrl.chapterId = chapterInfoList[i].InstanceId;
            tmpCtrl.SetSequenceCount(i);
            tmpCtrl.chapterDescription = chapterInfoList[i].ConfPveInstanceInfo.Describe;
            // Locked chapters use the LockPicture key and unlocked ones the Picture key; a key
            // missing from spriteInfoList throws KeyNotFoundException.
            tmpCtrl.SetChapterPic(chapterInfoList[i].IsLock ? spriteInfoList[chapterInfoList[i].ConfPveInstanceInfo.LockPicture] : spriteInfoList[chapterInfoList[i].ConfPveInstanceInfo.Picture]);

            tmpCtrl.SetChapterName(chapterInfoList[i].InstanceName);
            tmpCtrl.SetChapterStar(chapterInfoList[i].TotalStarNumCurr, chapterInfoList[i].TotalStarNumMax);
            tmpCtrl.SetLocked(chapterInfoList[i].IsLock);
            tmpCtrl.instanceInfo = chapterInfoList[i];
            tmpCtrl.isClickable = true;

            // Only the chapter whose id matches unlockInstanceId plays the unlock effect, which
            // reparents unlockEffectObj under that tile.
            if (unlockInstanceId.HasValue && chapterInfoList[i].InstanceId == unlockInstanceId.Value)
            {
                tmpCtrl.SetUnlockEffect(unlockEffectObj, spriteInfoList[chapterInfoList[i].ConfPveInstanceInfo.Picture]);
            }

            chapterItemList.Add(tmpCtrl);
        }

        // The bottom line is shown exactly when the scrollbar is hidden.
        bottomLine.SetActive(chapterInfoList.Count < minScrollViewItemCount);

        // Hides the template so it does not show as an extra tile; it stays a clone source for
        // later calls.
        NGUITools.SetActive(chapterItemSource, false);
    }

    public void SetDefaultScrollValue()
    {
        // Moves the scrollbar to the start of its range.
        chaptersScrollBar.GetComponent<UIScrollBar>().value = 0;
    }
    void OnMainSceneButtonClick(GameObject go)
    {
        if (eventOnMainSceneButtonClick != null)
        {
            eventOnMainSceneButtonClick();
        }
    }

    void OnEnterChapterButtonClick(GameObject go)
    {
        if (eventOnEnterChapterButtonClick != null)
        {
            eventOnEnterChapterButtonClick();
        }
    }
};
