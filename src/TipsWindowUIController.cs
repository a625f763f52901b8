/*
 * Turns the tips dialog into a small view with two outgoing events. Awake forwards the confirm and
 * cancel button clicks to EventOnConfirmButtonClick and EventOnCancelButtonClick, which calling
 * code subscribes to. ShowBody activates a body only when its GameObject name equals the given
 * string. SetTipsInfoForPveLevelsRefresh fills the two labels of the level-refresh body.
 * ClearContext removes every subscriber and the base class's queued actions.
 */
using System;
using UnityEngine;

/// <summary>
/// The tips window: one of its bodies (strength for gold, strength from an item, a level's
/// attempts for gold, DaoChang challenges) with confirm and cancel.
/// </summary>
public class TipsWindowUIController : UIControllerBase
{
    [AutoBind]
    public TipsWindowEnergySupplementItemController EnergySupplement;
    [AutoBind]
    public TipsWindowEnergySupplyByItemItemController EnergySupplyByItem;
    [AutoBind]
    public TipsWindowDaoChangChallengeCountRefreshItemController DaoChangChallengeCountRefresh;
    [AutoBind]
    public GameObject PveLevelsRefresh;
    [AutoBind("PveLevelsRefresh/GoldNumLabel")]
    public UILabel PveLevelsRefreshGoldNumLabel;
    [AutoBind("PveLevelsRefresh/ReleaseCountLabel")]
    public UILabel PveLevelsRefreshReleaseCountLabel;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UIButton CancelButton;

    public event Action EventOnConfirmButtonClick;
    public event Action EventOnCancelButtonClick;

    void Awake()
    {
        // The null check is needed because an event with no subscribers is null, and invoking it
        // would throw.
        UIEventListener.Get(ConfirmButton.gameObject).onClick += go =>
        {
            if (EventOnConfirmButtonClick != null)
            {
                EventOnConfirmButtonClick();
            }
        };
        UIEventListener.Get(CancelButton.gameObject).onClick += go =>
        {
            if (EventOnCancelButtonClick != null)
            {
                EventOnCancelButtonClick();
            }
        };
    }

    /// <summary>
    /// Shows only the named body.
    /// </summary>
    public void ShowBody(string bodyName)
    {
        // Component.name is the GameObject's name, so callers must pass the scene object's name;
        // an unknown name hides all four bodies.
        EnergySupplement.gameObject.SetActive(bodyName == EnergySupplement.name);
        EnergySupplyByItem.gameObject.SetActive(bodyName == EnergySupplyByItem.name);
        DaoChangChallengeCountRefresh.gameObject.SetActive(bodyName == DaoChangChallengeCountRefresh.name);
        PveLevelsRefresh.SetActive(bodyName == PveLevelsRefresh.name);
    }

    public void SetTipsInfoForPveLevelsRefresh(int goldCost, int releaseRefreshCount)
    {
        PveLevelsRefreshGoldNumLabel.text = goldCost.ToString();
        PveLevelsRefreshReleaseCountLabel.text = releaseRefreshCount.ToString();
    }

    public override void ClearContext()
    {
        base.ClearContext();
        // This drops all handlers at once, so clicks after ClearContext do nothing until new ones
        // are added.
        EventOnConfirmButtonClick = null;
        EventOnCancelButtonClick = null;
    }
}
