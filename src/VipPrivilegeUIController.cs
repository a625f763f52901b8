/*
 * Fills one VIP gift box panel from config and mall data: level, description, recharge amount,
 * prices, box icon, three content icons and the buy or bought button. InitWithInfo sets all of
 * these in one call, and UpdateWithMallInfo later refreshes only the purchase state. A buy tap
 * raises an event with the mall item id, current price and VIP level. A tap on any of the four
 * item sprites raises the content event with the list last stored. The click handlers read fields
 * that InitWithInfo sets, so it must run before any tap.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using UnityEngine;

/// <summary>
/// VIP礼包UI控制器
/// </summary>
public class VipPrivilegeUIController : UIControllerBase
{
    #region 事件

    /// <summary>
    /// Arguments are the mall item id, NewPrice and VipLevel, in that order.
    /// </summary>
    [HideInInspector]
    public event Action<int, int, int> EventOnVIPGiftBoxBuyButtonClick;
    /// <summary>
    /// Gets the StaticBoxList that SetGiftBoxItems last stored.
    /// </summary>
    [HideInInspector]
    public event Action<List<StaticBoxContent>> EventOnVIPGiftBoxItemSpriteClick;

    #endregion

    #region 绑定属性

    [AutoBind]
    public UIButton BuyButton;

    [AutoBind]
    public UIButton BuyedButton;

    [AutoBind]
    public UILabel VipValueLabel;

    [AutoBind]
    public UILabel NextVipValueLabel;

    [AutoBind]
    public UILabel GoldValueLabel;

    [AutoBind]
    public GameObject VipPrivilegeInfoLabelRoot;

    [AutoBind]
    public UILabel VipPrivilegeInfoLabel;


    [AutoBind]
    public UILabel OriginalPriceValueLabel;

    [AutoBind]
    public UILabel CurrentPriceValueLabel;

    [AutoBind]
    public UISprite ItemSprite1;

    [AutoBind]
    public UISprite ItemSprite2;

    [AutoBind]
    public UISprite ItemSprite3;

    [AutoBind]
    public UISprite ItemSprite4;

    #endregion

    #region 属性
    public int MallID;
    /// <summary>
    /// Set by SetVIPGiftBoxPriceValueLabel to the current price and passed on with a buy tap.
    /// </summary>
    public int NewPrice;
    public int VipLevel;
    public ConfVIPPrivilege VIPInfo;
    public ClientMallItemInfo VIPGiftBoxMallInfo;
    #endregion

    #region 私有字段

    /// <summary>
    /// Filled on first use in SetGiftBoxItems with ItemSprite2 to ItemSprite4; ClearContext empties
    /// it, so the next fill starts fresh.
    /// </summary>
    private List<UISprite> VIPPrivilegeItemList = new List<UISprite>();
    /// <summary>
    /// Holds the caller's list by reference, not a copy.
    /// </summary>
    private List<StaticBoxContent> StaticBoxList = new List<StaticBoxContent>();
    #endregion

    #region 生命周期

    /// <summary>
    /// ItemSprite1 has its own handler, but both handlers raise the same event with the same list.
    /// </summary>
    void Awake()
    {
        UIEventListener.Get(BuyButton.gameObject).onClick += OnVIPGiftBoxBuyButtonClick;
        UIEventListener.Get(ItemSprite1.gameObject).onClick += OnVIPGiftBoxItemSpriteClick;
        UIEventListener.Get(ItemSprite2.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;
        UIEventListener.Get(ItemSprite3.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;
        UIEventListener.Get(ItemSprite4.gameObject).onClick += OnVIPGiftBoxContentItemSpriteClick;
    }

    #endregion

    #region 覆盖方法

    /// <summary>
    /// Drops subscribers and the sprite list; StaticBoxList and the labels keep their last values.
    /// </summary>
    public override void ClearContext()
    {
        EventOnVIPGiftBoxBuyButtonClick = null;
        EventOnVIPGiftBoxItemSpriteClick = null;
        VIPPrivilegeItemList.Clear();
    }

    #endregion

    #region 公共方法


    /// <summary>
    /// spriteDict must contain the box icon key and every content sprite name, or the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public void InitWithInfo(ConfVIPPrivilege vipInfo, ClientMallItemInfo vipGiftBoxMallInfo, int rechargeNumToThisVIPLevel, System.Collections.Generic.Dictionary<string, SpriteInfo> spriteDict)
    {
        VIPInfo = vipInfo;
        VIPGiftBoxMallInfo = vipGiftBoxMallInfo;
        SetVipLevel(VIPInfo.VIPLevel);
        SetVipPrivilegeInfoString(VIPInfo.Des);
        SetLevelUpRechargeNum(rechargeNumToThisVIPLevel);
        SetGiftBoxIcon(spriteDict[vipGiftBoxMallInfo.confItemInfo.Icon]);
        SetVIPGiftBoxPriceValueLabel(VIPGiftBoxMallInfo.CurrentGoldPrice, VIPGiftBoxMallInfo.OriginalGoldPrice);
        SetGiftBoxItems(GameClient.instance.playerContext.GetVIPPrivilegeGiftBox(VIPInfo.VIPLevel).Content, spriteDict);
        // The buy button stays while TotalBuyCount is below TotalBuyCountMax; for example, 1 of 1
        // shows the bought button.
        SetBuyButtonActive(vipGiftBoxMallInfo.TotalBuyCount < vipGiftBoxMallInfo.TotalBuyCountMax);
    }

    public void UpdateWithMallInfo(ClientMallItemInfo vipGiftBoxMallInfo)
    {
        VIPGiftBoxMallInfo = vipGiftBoxMallInfo;
        SetBuyButtonActive(vipGiftBoxMallInfo.TotalBuyCount < vipGiftBoxMallInfo.TotalBuyCountMax);
    }

    public void SetVipLevel(int level)
    {
        VipLevel = level;
        VipValueLabel.text = level.ToString();
        NextVipValueLabel.text = level.ToString();
    }

    public void SetLevelUpRechargeNum(int goldNum)
    {
        GoldValueLabel.text = goldNum.ToString();
    }

    /// <summary>
    /// Only an empty string hides the root; any other value, null included, shows it and sets the
    /// text.
    /// </summary>
    public void SetVipPrivilegeInfoString(string info = "")
    {
        if (info == string.Empty)
        {
            VipPrivilegeInfoLabelRoot.SetActive(false);
        }
        else
        {
            VipPrivilegeInfoLabelRoot.SetActive(true);
            VipPrivilegeInfoLabel.text = info;
        }
    }

    public void SetGiftBoxIcon(SpriteInfo spriteInfo)
    {
        ItemSprite1.atlas = spriteInfo.atlas;
        ItemSprite1.spriteName = spriteInfo.spriteName;
    }

    public void SetVIPGiftBoxPriceValueLabel(int currentPrice, int OriginalPrice)
    {
        CurrentPriceValueLabel.text = currentPrice.ToString();
        OriginalPriceValueLabel.text = OriginalPrice.ToString();
        NewPrice = currentPrice;
    }

    /// <summary>
    /// Loops over the three content sprites, so staticBoxList needs at least three entries or
    /// indexing throws; entries past the third are ignored.
    /// </summary>
    public void SetGiftBoxItems(List<StaticBoxContent> staticBoxList, Dictionary<string, SpriteInfo> _spriteDict)
    {
        StaticBoxList = staticBoxList;
        if (VIPPrivilegeItemList.Count <= 0)
        {
            VIPPrivilegeItemList.Add(ItemSprite2);
            VIPPrivilegeItemList.Add(ItemSprite3);
            VIPPrivilegeItemList.Add(ItemSprite4);
        }
        for (int i = 0; i < VIPPrivilegeItemList.Count; i++)
        {
            string spriteName = null;
            string itemName = null;
            bool isFragment = false;
            // When the lookup fails, that sprite keeps its previous atlas and name.
            if (PlayerContext.GetDetailFromItemIdAndType(staticBoxList[i].Type, staticBoxList[i].Id, out spriteName, out itemName, ref isFragment))
            {
                SpriteInfo spriteInfo = _spriteDict[spriteName];
                VIPPrivilegeItemList[i].atlas = spriteInfo.atlas;
                VIPPrivilegeItemList[i].spriteName = spriteInfo.spriteName;
            }
        }
    }

    /// <summary>
    /// Exactly one of the two buttons is visible at a time.
    /// </summary>
    public void SetBuyButtonActive(bool isActive)
    {
        BuyButton.gameObject.SetActive(isActive);
        BuyedButton.gameObject.SetActive(!isActive);
    }

    #endregion

    #region 事件响应

    /// <summary>
    /// VIPGiftBoxMallInfo must already be set, since its MallItemID is read here.
    /// </summary>
    public void OnVIPGiftBoxBuyButtonClick(GameObject go)
    {
        if (EventOnVIPGiftBoxBuyButtonClick != null)
        {
            EventOnVIPGiftBoxBuyButtonClick(VIPGiftBoxMallInfo.MallItemID, NewPrice, VipLevel);
        }
    }

    public void OnVIPGiftBoxItemSpriteClick(GameObject go)
    {
        if (EventOnVIPGiftBoxItemSpriteClick != null)
        {
            EventOnVIPGiftBoxItemSpriteClick(StaticBoxList);
        }
    }

    public void OnVIPGiftBoxContentItemSpriteClick(GameObject go)
    {
        if (EventOnVIPGiftBoxItemSpriteClick != null)
        {
            EventOnVIPGiftBoxItemSpriteClick(StaticBoxList);
        }
    }

    #endregion
}
