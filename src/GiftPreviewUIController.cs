using System;
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// What a gift holds: the got-items list of GetItemUIController (its rows and effect) with a close
/// button.
/// </summary>
public class GiftPreviewUIController : UIControllerBase
{
    [AutoBind]
    public GetItemUIController ItemList;
    [AutoBind]
    public UIButton CloseButton;

    public event Action EventOnCloseButtonClik;

    private void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCloseButtonClik != null)
                EventOnCloseButtonClik();
        };
    }

    public void InitWithList(List<ProDropItemInfo> itemList, Dictionary<string, SpriteInfo> spriteDict)
    {
        ItemList.InitWithList(itemList, spriteDict);
    }

    public void SetGetItemUIEffect()
    {
        ItemList.SetGetItemUIEffect();
    }
}
