using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// The got-items popup: a row per item got (cloned from the row template), or a message, with its
/// effect; the confirm button and the background close it.
/// </summary>
public class GetItemUIController : UIControllerBase
{
    [AutoBind]
    public UIGrid ItemGrid;
    [AutoBind]
    public GetItemUIItemController ItemTemplate;
    [AutoBind]
    public UILabel ItemMsgLabel;
    [AutoBind]
    public UIButton ConfirmButton;
    [AutoBind]
    public UISprite Background;
    [AutoBind]
    public GameObject GetItemEffect;

    public event Action EventOnConfirmButtonClick;
    public event Action EventOnBackgroundClick;

    private readonly List<GetItemUIItemController> _items = new List<GetItemUIItemController>();

    private void Awake()
    {
        ItemTemplate.gameObject.SetActive(false);
        UIEventListener.Get(ConfirmButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnConfirmButtonClick != null)
                EventOnConfirmButtonClick();
        };
        UIEventListener.Get(Background.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnBackgroundClick != null)
                EventOnBackgroundClick();
        };
    }

    public override void ClearContext()
    {
        base.ClearContext();
        EventOnConfirmButtonClick = null;
        EventOnBackgroundClick = null;
    }

    /// <summary>
    /// One row per item, named Item0, Item1, ..., with its icon, name and count.
    /// </summary>
    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        ClearItems();
        ItemMsgLabel.gameObject.SetActive(false);
        foreach (ProDropItemInfo dropItem in itemList)
        {
            GameObject go = Instantiate(ItemTemplate.gameObject) as GameObject;
            go.name = "Item" + _items.Count;
            go.transform.parent = ItemGrid.transform;
            go.SetActive(true);
            GetItemUIItemController item = go.GetComponent<GetItemUIItemController>();
            item.SetDropItem(dropItem, spriteDict, true);
            _items.Add(item);
        }
        ItemGrid.Reposition();
    }

    public void InitWithItemMsg(string msg)
    {
        ClearItems();
        ItemMsgLabel.gameObject.SetActive(true);
        ItemMsgLabel.text = msg;
    }

    /// <summary>
    /// Plays the popup's effect again from its start.
    /// </summary>
    public void SetGetItemUIEffect()
    {
        GetItemEffect.SetActive(false);
        GetItemEffect.SetActive(true);
    }

    private void ClearItems()
    {
        foreach (GetItemUIItemController item in _items)
        {
            item.transform.parent = null;
            Destroy(item.gameObject);
        }
        _items.Clear();
    }
}
