using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// Before the run: the start button.
/// </summary>
public class AdventureUIIncidentSubInitRootController : UIControllerBase
{
    public event Action eventOnStartAdventureButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("StartAdventureButton").gameObject, () => eventOnStartAdventureButtonClick);
    }
}

/// <summary>
/// The roads to choose (cloned from PathItem, named "Path" + index): each shows its event, with
/// an info button and the button that takes it.
/// </summary>
public class AdventureUIIncidentSubSelectingPathRootController : UIControllerBase
{
    [AutoBind]
    public UILabel NextSpecialPointLabel;
    [AutoBind]
    public GameObject PathItem;

    private readonly List<GameObject> _pathItems = new List<GameObject>();

    public void SetNextSpecialPointDistance(string pointName, int distance)
    {
        NextSpecialPointLabel.text = string.Format("{0} {1}", pointName, distance);
    }

    public void UpdateSelectingPathItems(List<KeyValuePair<int, AdventrueEventType>> roadEventList, Action<int> onInfoClick, Action<int> onPathClick)
    {
        _pathItems.ForEach(Destroy);
        _pathItems.Clear();
        PathItem.SetActive(false);
        foreach (KeyValuePair<int, AdventrueEventType> road in roadEventList)
        {
            int index = road.Key;
            GameObject go = NGUITools.AddChild(PathItem.transform.parent.gameObject, PathItem);
            go.name = "Path" + index;
            go.SetActive(true);
            go.transform.Find("EventLabel").GetComponent<UILabel>().text = road.Value.ToString();
            AdventureUIHelper.BindClick(go.transform.Find("InfoButton").gameObject, () => () => onInfoClick(index));
            AdventureUIHelper.BindClick(go.transform.Find("PathButton").gameObject, () => () => onPathClick(index));
            _pathItems.Add(go);
        }
    }
}

/// <summary>
/// Before a fight: its picture, its difficulty and the button that starts it.
/// </summary>
public class AdventureUIIncidentSubPreparingFightRootController : UIControllerBase
{
    [AutoBind]
    public UISprite FightSprite;
    [AutoBind]
    public UILabel DifficultyLabel;

    public event Action eventOnStartBattleButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("StartBattleButton").gameObject, () => eventOnStartBattleButtonClick);
    }

    public void SetPreparingFightSprite(SpriteInfo sprite)
    {
        AdventureUIIncidentSubSpriteSetter.Set(FightSprite, sprite);
    }

    public void SetBattleDifficultyLevel(PveDifficulty difficulty)
    {
        DifficultyLabel.text = difficulty.ToString();
    }
}

/// <summary>
/// A won fight (with stars) or a good event: its picture, text, the honour it gives and the way on.
/// </summary>
public class AdventureUIIncidentSubBattleWinRootController : UIControllerBase
{
    [AutoBind]
    public UISprite WinSprite;
    [AutoBind]
    public UILabel WinInfoLabel;
    [AutoBind]
    public GameObject FightWinRoot;
    [AutoBind]
    public GameObject EventWinRoot;
    [AutoBind("FightWinRoot/HonourLabel")]
    public UILabel HonourLabel;

    public event Action eventOnContinueAdventureButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("ContinueAdventureButton").gameObject, () => eventOnContinueAdventureButtonClick);
    }

    public void SetBattleWinType(bool isFight)
    {
        FightWinRoot.SetActive(isFight);
        EventWinRoot.SetActive(!isFight);
    }

    public void SetHonourValueInfo(int fightHonour, int fightStar, int rewardHonour, int starHonour)
    {
        HonourLabel.text = string.Format("{0} x {1} = {2}", fightHonour, fightStar, rewardHonour);
    }

    public void SetBattleWinInfo(string info)
    {
        WinInfoLabel.text = info;
    }

    public void SetBattleWinSprite(SpriteInfo sprite)
    {
        AdventureUIIncidentSubSpriteSetter.Set(WinSprite, sprite);
    }
}

/// <summary>
/// A lost fight: its picture and the way back to the roads.
/// </summary>
public class AdventureUIIncidentSubBattleLostRootController : UIControllerBase
{
    [AutoBind]
    public UISprite LoseSprite;

    public event Action eventOnReselectPathButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("ReselectPathButton").gameObject, () => eventOnReselectPathButtonClick);
    }

    public void SetBattleLoseSprite(SpriteInfo sprite)
    {
        AdventureUIIncidentSubSpriteSetter.Set(LoseSprite, sprite);
    }
}

/// <summary>
/// The honour buffs offered at a special way point (cloned from BufItem, named "Buf" + index),
/// and the button that takes none.
/// </summary>
public class AdventureUIIncidentSubSelectingHonourBufRootController : UIControllerBase
{
    [AutoBind]
    public UILabel ArrivedPointLabel;
    [AutoBind]
    public GameObject BufItem;

    private readonly List<GameObject> _bufItems = new List<GameObject>();

    public event Action eventOnUnselectingHonourBufButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("UnselectingHonourBufButton").gameObject, () => eventOnUnselectingHonourBufButtonClick);
    }

    public void SetChallengeArrivedPointInfo(string pointName)
    {
        ArrivedPointLabel.text = pointName;
    }

    public void UpdateHonourBufItems(List<ConfAdventrueHonourBufInfo> bufList, Action<int> onBufClick)
    {
        _bufItems.ForEach(Destroy);
        _bufItems.Clear();
        BufItem.SetActive(false);
        for (int i = 0; i < bufList.Count; i++)
        {
            int index = i;
            GameObject go = NGUITools.AddChild(BufItem.transform.parent.gameObject, BufItem);
            go.name = "Buf" + index;
            go.SetActive(true);
            go.transform.Find("NameLabel").GetComponent<UILabel>().text = bufList[i].Name;
            go.transform.Find("NeedHonourLabel").GetComponent<UILabel>().text = bufList[i].NeedHonour.ToString();
            AdventureUIHelper.BindClick(go, () => () => onBufClick(index));
            _bufItems.Add(go);
        }
    }
}

/// <summary>
/// The run over, lost or won: refreshes left and the restart.
/// </summary>
public class AdventureUIIncidentSubActivityEndRootController : UIControllerBase
{
    [AutoBind]
    public UILabel ResidueNumberLabel;

    public event Action eventOnRestartAdventureButtonClick;

    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("RestartAdventureButton").gameObject, () => eventOnRestartAdventureButtonClick);
    }

    public void SetResidueNumber(int num)
    {
        ResidueNumberLabel.text = num.ToString();
    }
}

/// <summary>
/// The run lost.
/// </summary>
public class AdventureUIIncidentSubActivityLostRootController : AdventureUIIncidentSubActivityEndRootController
{
}

/// <summary>
/// The run won.
/// </summary>
public class AdventureUIIncidentSubActivityWinRootController : AdventureUIIncidentSubActivityEndRootController
{
}

/// <summary>
/// The walk along the way after a road is taken: its tween runs one second, and a fight's walk
/// (given a seed) that many seconds more; then the callback runs.
/// </summary>
public class AdventureUIIncidentSubSceneRootController : UIControllerBase
{
    [AutoBind("Walker")]
    public TweenPosition WalkTween;

    public void StartAdventureAnimation(float? seed, Action onFinished)
    {
        WalkTween.duration = 1f + (seed ?? 0f);
        WalkTween.onFinished.Clear();
        WalkTween.AddOnFinished(() =>
        {
            WalkTween.onFinished.Clear();
            onFinished();
        });
        WalkTween.ResetToBeginning();
        WalkTween.PlayForward();
    }
}

/// <summary>
/// Shows a sprite, or leaves the widget as it is when there is none.
/// </summary>
public static class AdventureUIIncidentSubSpriteSetter
{
    public static void Set(UISprite widget, SpriteInfo sprite)
    {
        if (sprite != null)
        {
            widget.atlas = sprite.atlas;
            widget.spriteName = sprite.spriteName;
        }
    }
}
