/*
 * Builds a shop's goods list under a grid. Each call to InitWithList destroys the previous rows,
 * clones the hidden template for each entry it keeps, and fills the row from whichever of the two
 * entry kinds it gets. Clicks on a row's icon or buy button are passed on through the two events,
 * with that row. ClearContext drops every subscriber to both events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// A shop's list of goods: a row per entry (cloned from the row template) whose icon and buy button
/// report the row.
/// </summary>
public class AnyItemListPrefabUIController : UIControllerBase
{
    [AutoBind]
    public UIGrid ItemGrid;
    [AutoBind]
    public MallListItemUIController ItemTemplate;

    public event Action<MallListItemUIController> EventOnMallItemIconSpriteClick;
    public event Action<MallListItemUIController> EventOnMallItemBuyButtonClick;

    private readonly List<MallListItemUIController> _items = new List<MallListItemUIController>();

    private void Awake()
    {
        // The template stays hidden so it never shows as a row of its own; only its clones are
        // switched on at 328.
        ItemTemplate.gameObject.SetActive(false);
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnMallItemIconSpriteClick = null;
        EventOnMallItemBuyButtonClick = null;
    }

    /// <summary>
    /// One row per entry (mall entries or card soul shop goods), named Item0, Item1, ..., prices in
    /// currencySprite ("" for gold). An entry the filter refuses is left out, or with showSoldOut
    /// shown with its buy button off.
    /// </summary>
    public void InitWithList<T>(List<T> list, Dictionary<string, SpriteInfo> spriteDict, string currencySprite, bool showSoldOut, Func<T, bool> filter)
    {
        foreach (MallListItemUIController old in _items)
        {
            // Destroy only takes effect at the end of the frame, so old rows are detached first;
            // otherwise they would still be children of the grid when Reposition runs below.
            old.transform.parent = null;
            Destroy(old.gameObject);
        }
        _items.Clear();
        foreach (T info in list)
        {
            // A null filter puts every entry on sale. An entry the filter refuses still gets a row
            // when showSoldOut is true, with its buy button disabled.
            bool onSale = filter == null || filter(info);
            if (!onSale && !showSoldOut)
            {
                continue;
            }
            GameObject go = Instantiate(ItemTemplate.gameObject) as GameObject;
            // Naming by _items.Count leaves no gaps for skipped entries: keeping only the first
            // and third entries gives Item0 and Item1.
            go.name = "Item" + _items.Count;
            go.transform.parent = ItemGrid.transform;
            go.SetActive(true);
            MallListItemUIController item = go.GetComponent<MallListItemUIController>();
            // T is unconstrained, so both casts go through object. An entry of neither type keeps
            // the template's contents and a null MallItemInfo.
            ClientMallItemInfo mallItem = (object)info as ClientMallItemInfo;
            ConfMysteryShop shopItem = (object)info as ConfMysteryShop;
            item.MallItemInfo = mallItem;
            if (mallItem != null)
            {
                item.SetItem(mallItem.IconRes, mallItem.Name, mallItem.ItemCount, mallItem.CurrentGoldPrice, currencySprite, spriteDict);
            }
            else if (shopItem != null)
            {
                string icon;
                string itemName;
                bool isFragment = false;
                PlayerContext.GetDetailFromItemIdAndType(shopItem.ItemType, shopItem.ItemId, out icon, out itemName, ref isFragment);
                item.SetItem(icon, itemName, shopItem.ItemNum, shopItem.CurrencyPrice, currencySprite, spriteDict);
            }
            item.BuyButton.isEnabled = onSale;
            // Raise is given the event's value when the click happens, so handlers added after
            // this call still get clicks.
            UIEventListener.Get(item.IconSprite.gameObject).onClick += g => Raise(EventOnMallItemIconSpriteClick, item);
            UIEventListener.Get(item.BuyButton.gameObject).onClick += g => Raise(EventOnMallItemBuyButtonClick, item);
            _items.Add(item);
        }
        ItemGrid.Reposition();
    }

    private static void Raise(Action<MallListItemUIController> evt, MallListItemUIController item)
    {
        if (evt != null)
        {
            evt(item);
        }
    }
}
