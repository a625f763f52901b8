/*
 * Drives the adventure screen through four child controllers bound by AutoBind: the common bar,
 * the incident panels, the way and XiaoMan. Buttons are wired through AdventureUIHelper.BindClick,
 * which reads each event at tap time, so handlers added after Awake still run. The incident
 * controller keeps one panel visible for the run's state. The way controller clones its special
 * points once from the adventure level config and sends clicks to a stored handler. It later marks
 * each point by the rewards taken and the level reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.LogicData;

/// <summary>
/// The adventure screen: the common bar, the incident panels (one shown by the run's state),
/// the way with its special points, and XiaoMan.
/// </summary>
public class AdventureUIController : UIControllerBase
{
    [AutoBind]
    public AdventureUIBaseController CommonRoot;
    [AutoBind]
    public AdventureUIIncidentController IncidentRoot;
    [AutoBind]
    public AdventureUIWayRootController WayRoot;
    [AutoBind]
    public AdventureUIXiaoManRootController XiaoMan;
}

/// <summary>
/// Binds a tap to whatever handlers an event holds at the time of the tap.
/// </summary>
public static class AdventureUIHelper
{
    /// <summary>
    /// The event is passed as a getter because a delegate is immutable and += makes a new instance.
    /// Passing the field's value in Awake would freeze the handlers held then, often none, while
    /// the lambda reads the field again on every tap.
    /// </summary>
    public static void BindClick(GameObject go, Func<Action> getEvent)
    {
        go.GetComponent<UIButton>();
        UIEventListener.Get(go).onClick += g =>
        {
            // This is null when nothing is subscribed, and the tap is then ignored.
            Action evt = getEvent();
            if (evt != null)
            {
                evt();
            }
        };
    }
}

/// <summary>
/// The bar over every panel: honour, reborns left, the info panel and the way out.
/// </summary>
public class AdventureUIBaseController : UIControllerBase
{
    [AutoBind]
    public UILabel HonourNumLabel;
    [AutoBind]
    public UILabel RebirthNumLabel;
    [AutoBind]
    public GameObject AdventureInfo;

    public event Action eventOnInfoButtonClick;
    public event Action eventOnInquireHonourButtonClick;
    public event Action eventOnMainUIButtonClick;
    public event Action eventOnReturnButtonClick;
    public event Action eventOnAdventureInfoUICloseButtonClick;

    /// <summary>
    /// Each button path must exist under this transform, or Find returns null and .gameObject
    /// throws. The info panel starts hidden until ShowAdventureInfo.
    /// </summary>
    void Awake()
    {
        AdventureUIHelper.BindClick(transform.Find("InfoButton").gameObject, () => eventOnInfoButtonClick);
        AdventureUIHelper.BindClick(transform.Find("InquireHonourButton").gameObject, () => eventOnInquireHonourButtonClick);
        AdventureUIHelper.BindClick(transform.Find("MainUIButton").gameObject, () => eventOnMainUIButtonClick);
        AdventureUIHelper.BindClick(transform.Find("ReturnButton").gameObject, () => eventOnReturnButtonClick);
        // Transform.Find also finds children of inactive objects, so this binding works whatever
        // the panel's state.
        AdventureUIHelper.BindClick(transform.Find("AdventureInfo/CloseButton").gameObject, () => eventOnAdventureInfoUICloseButtonClick);
        AdventureInfo.SetActive(false);
    }

    public void SetHonourNum(int honour)
    {
        HonourNumLabel.text = honour.ToString();
    }

    public void SetRebirthNum(int rebirth)
    {
        RebirthNumLabel.text = rebirth.ToString();
    }

    public void ShowAdventureInfo()
    {
        AdventureInfo.SetActive(true);
    }

    public void HideAdventureInfo()
    {
        AdventureInfo.SetActive(false);
    }
}

/// <summary>
/// The incident panels; SetIncidentRoot shows one and hides the others.
/// </summary>
public class AdventureUIIncidentController : UIControllerBase
{
    public enum IncidentRootType
    {
        Init,
        SelectingPath,
        PreparingFight,
        BattleWin,
        BattleLost,
        SelectingHonourBuf,
        ActivityLost,
        ActivityWin,
        Scene,
    }

    [AutoBind]
    public AdventureUIIncidentSubInitRootController InitRoot;
    [AutoBind]
    public AdventureUIIncidentSubSelectingPathRootController SelectingPathRoot;
    [AutoBind]
    public AdventureUIIncidentSubPreparingFightRootController PreparingFightRoot;
    [AutoBind]
    public AdventureUIIncidentSubBattleWinRootController BattleWinRoot;
    [AutoBind]
    public AdventureUIIncidentSubBattleLostRootController BattleLostRoot;
    [AutoBind]
    public AdventureUIIncidentSubSelectingHonourBufRootController SelectingHonourBufRoot;
    [AutoBind]
    public AdventureUIIncidentSubActivityLostRootController ActivityLostRoot;
    [AutoBind]
    public AdventureUIIncidentSubActivityWinRootController ActivityWinRoot;
    [AutoBind]
    public AdventureUIIncidentSubSceneRootController SceneRoot;

    /// <summary>
    /// Each root is active only when its type matches, so for any listed value exactly one panel
    /// shows. An int cast to a value outside the enum hides all nine.
    /// </summary>
    public void SetIncidentRoot(IncidentRootType type)
    {
        InitRoot.gameObject.SetActive(type == IncidentRootType.Init);
        SelectingPathRoot.gameObject.SetActive(type == IncidentRootType.SelectingPath);
        PreparingFightRoot.gameObject.SetActive(type == IncidentRootType.PreparingFight);
        BattleWinRoot.gameObject.SetActive(type == IncidentRootType.BattleWin);
        BattleLostRoot.gameObject.SetActive(type == IncidentRootType.BattleLost);
        SelectingHonourBufRoot.gameObject.SetActive(type == IncidentRootType.SelectingHonourBuf);
        ActivityLostRoot.gameObject.SetActive(type == IncidentRootType.ActivityLost);
        ActivityWinRoot.gameObject.SetActive(type == IncidentRootType.ActivityWin);
        SceneRoot.gameObject.SetActive(type == IncidentRootType.Scene);
    }
}

/// <summary>
/// XiaoMan, whose picture follows the run's mood.
/// </summary>
public class AdventureUIXiaoManRootController : UIControllerBase
{
    public enum AdventureUIXiaoManType
    {
        Normal,
        Frightened,
        Happy,
        Depressed,
    }

    [AutoBind]
    public UISprite XiaoManSprite;

    public void SetXiaoManPicByType(AdventureUIXiaoManType type)
    {
        // The sprite name comes from the enum name, so Happy gives "XiaoMan_Happy", and the atlas
        // needs a sprite of that name for each value.
        XiaoManSprite.spriteName = "XiaoMan_" + type;
    }
}

/// <summary>
/// The way: the way point reached and the special points (the adventure levels with content),
/// cloned from SpecialPoint and named "Point" + level, each with its box's state.
/// </summary>
public class AdventureUIWayRootController : UIControllerBase
{
    [AutoBind]
    public UILabel ArrivedPointLabel;
    [AutoBind]
    public GameObject SpecialPoint;

    /// <summary>
    /// This stays null until the first SetSpecialPointClickEvent call. SetSpecialPointRewardState
    /// called before that would throw on the null list.
    /// </summary>
    private List<AdventureUISpecialWayPointController> _points;
    /// <summary>
    /// The handler is read at tap time, so a later SetSpecialPointClickEvent replaces it without
    /// rebuilding the points.
    /// </summary>
    private Action<AdventureUISpecialWayPointController> _onPointClick;

    public void SetArrivedPoint(int level)
    {
        ArrivedPointLabel.text = level.ToString();
    }

    /// <summary>
    /// Only the first call builds the points; later calls just swap the handler.
    /// </summary>
    public void SetSpecialPointClickEvent(Action<AdventureUISpecialWayPointController> onClick)
    {
        _onPointClick = onClick;
        if (_points != null)
        {
            return;
        }
        _points = new List<AdventureUISpecialWayPointController>();
        SpecialPoint.SetActive(false);
        // The `as` cast yields null if the loader is another type, and the loop below would then
        // throw.
        ClientConfigDataLoader loader = LogicDataHelper.ConfigDataLoader as ClientConfigDataLoader;
        // Levels are scanned from 1 upward and the scan stops at the first missing one. With
        // levels 1 to 5 and 7 defined, level 7 is never reached.
        for (int level = 1; loader.GetAdventrueLevelInfo(level) != null; level++)
        {
            // A level with no content gets no point. If levels 1 and 3 have content and 2 has
            // none, only Point1 and Point3 are made.
            if (loader.GetAdventrueLevelInfo(level).Content.Count == 0)
            {
                continue;
            }
            // The copy is made as a sibling of the template. Because the template was deactivated
            // above, the copy starts inactive, which is why it is activated next.
            GameObject go = NGUITools.AddChild(SpecialPoint.transform.parent.gameObject, SpecialPoint);
            go.name = "Point" + level;
            go.SetActive(true);
            // The template must carry this component, or point is null and the next line throws.
            AdventureUISpecialWayPointController point = go.GetComponent<AdventureUISpecialWayPointController>();
            point.Level = level;
            // `point` is declared inside the loop, so each closure keeps its own point.
            UIEventListener.Get(go).onClick += g =>
            {
                if (_onPointClick != null)
                {
                    _onPointClick(point);
                }
            };
            _points.Add(point);
        }
    }

    public void SetSpecialPointRewardState(List<int> bonusTaken, int currentLevel)
    {
        foreach (AdventureUISpecialWayPointController point in _points)
        {
            // Taken wins over level. For example, with bonusTaken {2} and currentLevel 3, points 1
            // and 3 are CanTake, 2 is Taken and 5 is Locked.
            point.SetState(bonusTaken.Contains(point.Level) ? "Taken" : point.Level <= currentLevel ? "CanTake" : "Locked");
        }
    }
}

/// <summary>
/// A special way point with a box.
/// </summary>
public class AdventureUISpecialWayPointController : UIControllerBase
{
    [AutoBind]
    public UILabel StateLabel;

    public int Level { get; set; }

    public void SetState(string state)
    {
        StateLabel.text = state;
    }
}
