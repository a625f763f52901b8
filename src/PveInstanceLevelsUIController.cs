/*
 * Drives the levels screen of one instance difficulty. It forwards button and tab taps as events,
 * fills labels from values its caller passes in, and builds the level list and star boxes by
 * cloning hidden templates. Level items are kept in the public LevelCtrlList so the caller can
 * subscribe to their taps. UpdateSingleLevel, SetLevelSelected and SetNewSignPveLevel find items
 * there by level id. Box taps pass through one private handler to whatever RegBoxItemClickEvent
 * last stored, and rebuilding either list destroys the old clones first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// The levels of one instance's difficulty: the level list (items cloned from LevelItem, named
/// "Level" + id), the selected level's panel (name, strength cost, today's attempts, stars, boss
/// drops), the difficulty tabs and the star boxes (cloned from BoxItem, named "Box" + index).
/// </summary>
public class PveInstanceLevelsUIController : UIControllerBase
{
    [AutoBind]
    public UISprite BackGround;
    [AutoBind]
    public UILabel InstanceNameLabel;
    [AutoBind]
    public UILabel StrengthLabel;
    [AutoBind]
    public UILabel DifficultLabel;
    [AutoBind]
    public UILabel StarCountLabel;
    [AutoBind]
    public UIScrollView LevelScrollView;
    [AutoBind("LevelScrollView/LevelItem")]
    public GameObject LevelItemSource;
    [AutoBind("BoxRoot/BoxItem")]
    public GameObject BoxItemSource;
    [AutoBind("SelectedLevel/NameLabel")]
    public UILabel SelectedLevelNameLabel;
    [AutoBind("SelectedLevel/StrengthCostLabel")]
    public UILabel StrengthCostLabel;
    [AutoBind("SelectedLevel/ChallengeCountLabel")]
    public UILabel ChallengeCountLabel;
    [AutoBind("SelectedLevel/StarLabel")]
    public UILabel SelectedLevelStarLabel;
    [AutoBind("SelectedLevel/DropItemRoot")]
    public GameObject DropItemRoot;
    [AutoBind]
    public UIButton ReturnButton;
    [AutoBind]
    public UIButton MainSceneButton;
    [AutoBind]
    public UIButton PlayButton;
    [AutoBind]
    public UIButton SweepButton;
    [AutoBind]
    public UIButton DifficultEasyTab;
    [AutoBind]
    public UIButton DifficultHardTab;
    [AutoBind]
    public UIButton DifficultHellTab;
    [AutoBind("DifficultHardTab/Lock")]
    public UISprite DifficultHardTabLock;
    [AutoBind("DifficultHellTab/Lock")]
    public UISprite DifficultHellTabLock;

    public event Action EventOnReturnButtonClick;
    public event Action EventOnMainSceneButtonClick;
    public event Action EventOnPlayButtonClick;
    public event Action EventOnSweepButtonClick;
    public event Action EventOnDifficultEasyTabClick;
    public event Action EventOnDifficultHardTabClick;
    public event Action EventOnDifficultHellTabClick;

    public List<PveInstanceLevelsLevelItemController> LevelCtrlList = new List<PveInstanceLevelsLevelItemController>();

    private List<PveInstanceLevelsBoxItemController> _boxCtrlList = new List<PveInstanceLevelsBoxItemController>();
    private Action<PveInstanceLevelsBoxItemController> _onBoxItemClick;

    void Awake()
    {
        UIEventListener.Get(ReturnButton.gameObject).onClick += go => Raise(EventOnReturnButtonClick);
        UIEventListener.Get(MainSceneButton.gameObject).onClick += go => Raise(EventOnMainSceneButtonClick);
        UIEventListener.Get(PlayButton.gameObject).onClick += go => Raise(EventOnPlayButtonClick);
        UIEventListener.Get(SweepButton.gameObject).onClick += go => Raise(EventOnSweepButtonClick);
        UIEventListener.Get(DifficultEasyTab.gameObject).onClick += go => Raise(EventOnDifficultEasyTabClick);
        UIEventListener.Get(DifficultHardTab.gameObject).onClick += go => Raise(EventOnDifficultHardTabClick);
        UIEventListener.Get(DifficultHellTab.gameObject).onClick += go => Raise(EventOnDifficultHellTabClick);
        // The templates are hidden so that only their clones appear on screen.
        LevelItemSource.SetActive(false);
        BoxItemSource.SetActive(false);
    }

    private static void Raise(Action evt)
    {
        if (evt != null)
        {
            evt();
        }
    }

    public override void ClearContext()
    {
        // Besides the events, the stored box handler is dropped, so box taps do nothing until
        // RegBoxItemClickEvent is called again.
        base.ClearContext();
        EventOnReturnButtonClick = null;
        EventOnMainSceneButtonClick = null;
        EventOnPlayButtonClick = null;
        EventOnSweepButtonClick = null;
        EventOnDifficultEasyTabClick = null;
        EventOnDifficultHardTabClick = null;
        EventOnDifficultHellTabClick = null;
        _onBoxItemClick = null;
    }

    public void StopScrollViewMoveProcess()
    {
        // This stops every coroutine running on this component, whichever method started it.
        StopAllCoroutines();
    }

    public void EnableAllScrollView()
    {
        LevelScrollView.enabled = true;
    }

    public void DisableAllScrollView()
    {
        LevelScrollView.enabled = false;
    }

    public void SetBackGround(SpriteInfo sprite)
    {
        BackGround.atlas = sprite.atlas;
        BackGround.spriteName = sprite.spriteName;
    }

    public void SetInstanceName(string name)
    {
        InstanceNameLabel.text = name;
    }

    public void SetStrength(int strength, int strengthMax)
    {
        StrengthLabel.text = string.Format("{0}/{1}", strength, strengthMax);
    }

    public void SetDiffcult(string difficult)
    {
        DifficultLabel.text = difficult;
    }

    public void SetStarCount(uint starCurr, uint starMax)
    {
        StarCountLabel.text = string.Format("{0}/{1}", starCurr, starMax);
    }

    public void SetDifficultHardTabLockState(bool isLock)
    {
        DifficultHardTabLock.gameObject.SetActive(isLock);
    }

    public void SetDifficultHellTabLockState(bool isLock)
    {
        DifficultHellTabLock.gameObject.SetActive(isLock);
    }

    /// <summary>
    /// Rebuilds the level list; the new items have no click handler yet.
    /// </summary>
    public void UpdateLevels(List<ClientPveLevelInfo> levelList, Dictionary<string, SpriteInfo> spriteDict)
    {
        foreach (PveInstanceLevelsLevelItemController ctrl in LevelCtrlList)
        {
            // Destroy takes effect at the end of the frame, but the list is emptied at once, so no
            // later call here reaches the old items.
            Destroy(ctrl.gameObject);
        }
        LevelCtrlList.Clear();
        foreach (ClientPveLevelInfo level in levelList)
        {
            // The clone goes under the template's parent, the scroll view, as a sibling of the
            // template.
            GameObject item = NGUITools.AddChild(LevelItemSource.transform.parent.gameObject, LevelItemSource);
            item.name = "Level" + level.LevelId;
            // The clone is inactive like its template. Activating it here runs the item's Awake,
            // which hides its selection and new marks, before SetLevel fills it.
            item.SetActive(true);
            PveInstanceLevelsLevelItemController ctrl = item.GetComponent<PveInstanceLevelsLevelItemController>();
            SpriteInfo picture;
            // A picture name not in spriteDict leaves picture null, and the item then keeps the
            // template's sprite.
            spriteDict.TryGetValue(level.ConfPveLevelInfo.Picture, out picture);
            ctrl.SetLevel(level, picture);
            LevelCtrlList.Add(ctrl);
        }
    }

    public void UpdateSingleLevel(ClientPveLevelInfo level)
    {
        // A level id not in the list is ignored. Passing null as the picture keeps the item's
        // current picture.
        PveInstanceLevelsLevelItemController ctrl = LevelCtrlList.Find(elem => elem.LevelId == level.LevelId);
        if (ctrl != null)
        {
            ctrl.SetLevel(level, null);
        }
    }

    /// <summary>
    /// Marks the level in the list and fills the panel. With playEffect the item plays its press
    /// effect, and onEffectFinished runs once when it ends (a later call without one keeps it).
    /// </summary>
    public void SetLevelSelected(ClientPveLevelInfo level, List<string> dropNames, List<SpriteInfo> dropIcons, List<bool> dropIsFragment,
        bool isFullRefresh, bool playEffect = false, Action onEffectFinished = null)
    {
        foreach (PveInstanceLevelsLevelItemController ctrl in LevelCtrlList)
        {
            // Every item is set, so any earlier selection is cleared.
            ctrl.SetSelected(ctrl.LevelId == level.LevelId);
            if (ctrl.LevelId == level.LevelId && playEffect)
            {
                ctrl.PlayClickEffect(onEffectFinished);
            }
        }
        SelectedLevelNameLabel.text = level.LevelName;
        StrengthCostLabel.text = level.ConfPveLevelInfo.StrengthCost.ToString();
        // Remaining attempts are the maximum minus those done today: a maximum of 3 with 1 done
        // shows "2".
        SetLevelRemainedChallengeCount((int)(level.MaxChallengeCount - level.CompletedCountToday));
        SelectedLevelStarLabel.text = level.StarNum.ToString();
        // Drop i is written into the child named "DropItem" + i, which must exist with NameLabel,
        // Fragment and Icon children. dropIcons and dropIsFragment are read at the same index, so
        // they need at least as many entries as dropNames. Slots past dropNames.Count keep what
        // they showed before.
        for (int i = 0; i < dropNames.Count; i++)
        {
            Transform drop = DropItemRoot.transform.Find("DropItem" + i);
            drop.Find("NameLabel").GetComponent<UILabel>().text = dropNames[i];
            drop.Find("Fragment").gameObject.SetActive(dropIsFragment[i]);
            // A null icon leaves the slot's previous icon in place.
            if (dropIcons[i] != null)
            {
                UISprite icon = drop.Find("Icon").GetComponent<UISprite>();
                icon.atlas = dropIcons[i].atlas;
                icon.spriteName = dropIcons[i].spriteName;
            }
        }
    }

    public void SetLevelRemainedChallengeCount(int count)
    {
        ChallengeCountLabel.text = count.ToString();
    }

    public void SetNewSignPveLevel(ClientPveLevelInfo level)
    {
        foreach (PveInstanceLevelsLevelItemController ctrl in LevelCtrlList)
        {
            // Only the item with the given id shows the new sign; all others are hidden.
            ctrl.SetNewSign(ctrl.LevelId == level.LevelId);
        }
    }

    /// <summary>
    /// One box per (box item id, stars needed), with its state.
    /// </summary>
    public void SetDifficultyBoxInfo(List<KeyValuePair<int, int>> boxItems, List<byte> boxState, uint starMax)
    {
        foreach (PveInstanceLevelsBoxItemController ctrl in _boxCtrlList)
        {
            Destroy(ctrl.gameObject);
        }
        _boxCtrlList.Clear();
        // boxItems and boxState are read at the same index, so boxState needs at least
        // boxItems.Count entries. For example, boxItems [(101, 10), (102, 20)] with states [2, 1]
        // gives Box0 for item 101 needing 10 stars, Taken, and Box1 for item 102 needing 20 stars,
        // CanTake.
        for (int i = 0; i < boxItems.Count; i++)
        {
            GameObject item = NGUITools.AddChild(BoxItemSource.transform.parent.gameObject, BoxItemSource);
            item.name = "Box" + i;
            item.SetActive(true);
            PveInstanceLevelsBoxItemController ctrl = item.GetComponent<PveInstanceLevelsBoxItemController>();
            // Each state byte is cast straight to BoxStateType, whose values 0, 1 and 2 are
            // Locked, CanTake and Taken.
            ctrl.SetBox(boxItems[i].Key, i, boxItems[i].Value, (PveInstanceLevelsBoxItemController.BoxStateType)boxState[i]);
            // Boxes are wired to OnBoxItemClick rather than to the caller's handler, so the
            // handler can be registered before or after the boxes are built.
            ctrl.EventOnClick += OnBoxItemClick;
            _boxCtrlList.Add(ctrl);
        }
    }

    /// <summary>
    /// Replaces the box click handler.
    /// </summary>
    public void RegBoxItemClickEvent(Action<PveInstanceLevelsBoxItemController> onClick)
    {
        _onBoxItemClick = onClick;
    }

    private void OnBoxItemClick(PveInstanceLevelsBoxItemController sender)
    {
        // The stored handler is read at tap time; with none registered, a tap does nothing.
        if (_onBoxItemClick != null)
        {
            _onBoxItemClick(sender);
        }
    }
}
