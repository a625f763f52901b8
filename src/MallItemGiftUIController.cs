using System;
using UnityEngine;

/// <summary>
/// The mall's item and gift lists: the Item and Gift tabs (the shown one disabled), the gold, the
/// recharge and gacha buttons and the main-screen button; the list is an AnyItemListPrefabUIController.
/// </summary>
public class MallItemGiftUIController : UIControllerBase
{
    [AutoBind]
    public AnyItemListPrefabUIController anyItemListPrefabUIController;
    [AutoBind]
    public UIButton ItemButton;
    [AutoBind]
    public UIButton GiftButton;
    [AutoBind]
    public UIButton RechargeButton;
    [AutoBind]
    public UIButton GachaButton;
    [AutoBind]
    public UIButton MainUIButton;
    [AutoBind]
    public UILabel GoldMoneyLabel;

    public event Action EventOnMainUIButtonClick;
    public event Action EventOnRechargeButtonClick;
    public event Action EventOnGachaButtonClick;
    public event Action EventOnGiftButtonClick;
    public event Action EventOnItemButtonClick;

    public string Mode { get; private set; }

    private void Awake()
    {
        UIEventListener.Get(MainUIButton.gameObject).onClick += go => Raise(EventOnMainUIButtonClick);
        UIEventListener.Get(RechargeButton.gameObject).onClick += go => Raise(EventOnRechargeButtonClick);
        UIEventListener.Get(GachaButton.gameObject).onClick += go => Raise(EventOnGachaButtonClick);
        UIEventListener.Get(GiftButton.gameObject).onClick += go => Raise(EventOnGiftButtonClick);
        UIEventListener.Get(ItemButton.gameObject).onClick += go => Raise(EventOnItemButtonClick);
    }

    /// <summary>
    /// "Item" or "Gift": that tab is the one shown.
    /// </summary>
    public void SwitchMode(string mode)
    {
        Mode = mode;
        ItemButton.isEnabled = mode != "Item";
        GiftButton.isEnabled = mode != "Gift";
    }

    public void SetGoldMoney(int goldMoney)
    {
        GoldMoneyLabel.text = goldMoney.ToString();
    }

    private static void Raise(Action evt)
    {
        if (evt != null)
        {
            evt();
        }
    }
}
