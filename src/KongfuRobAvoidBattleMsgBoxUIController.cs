/*
 * Offers one of two ways to pay, by item or by gold, and forwards the confirm and cancel clicks to
 * events.
 */
using System;
using UnityEngine;

/// <summary>
/// The box that buys kongfu-rob protection: what the player has of the item or the gold it costs,
/// and the confirm and cancel buttons.
/// </summary>
public class KongfuRobAvoidBattleMsgBoxUIController : UIControllerBase
{
    #region auto bind components
    [AutoBind("ByItem")]
    public GameObject ByItemGroup;

    [AutoBind("ByItem/ItemCountLabel")]
    public UILabel ItemCountLabel;

    [AutoBind("ByGold")]
    public GameObject ByGoldGroup;

    [AutoBind("ByGold/GoldCountLabel")]
    public UILabel GoldCountLabel;

    [AutoBind("ConfirmButton")]
    public GameObject ConfirmButton;

    [AutoBind("CancelButton")]
    public GameObject CancelButton;
    #endregion

    public event Action eventOnCancelButtonClick;
    public event Action eventOnConfirmButtonClick;

    void Awake()
    {
        // The buttons are bound as GameObjects, so the listener attaches to them directly. Each
        // lambda reads its event at click time and does nothing without a subscriber.
        UIEventListener.Get(ConfirmButton).onClick += go => { if (eventOnConfirmButtonClick != null) eventOnConfirmButtonClick(); };
        UIEventListener.Get(CancelButton).onClick += go => { if (eventOnCancelButtonClick != null) eventOnCancelButtonClick(); };
    }

    public void SetMsgBoxInfoByItem(int itemCount)
    {
        // Each setter shows its own group and hides the other, so the setter called last decides
        // what the box offers.
        ByItemGroup.SetActive(true);
        ByGoldGroup.SetActive(false);
        ItemCountLabel.text = itemCount.ToString();
    }

    public void SetMsgBoxInfoByGold(int goldMoney)
    {
        ByItemGroup.SetActive(false);
        ByGoldGroup.SetActive(true);
        GoldCountLabel.text = goldMoney.ToString();
    }
}
