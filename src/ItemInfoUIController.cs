using System;
using UnityEngine;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

/// <summary>
/// An item's icon, name, count and description, with close and, when asked, the drop-source search.
/// </summary>
public class ItemInfoUIController : UIControllerBase
{
    [AutoBind]
    public UISprite IconSprite;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel CountLabel;
    [AutoBind]
    public UILabel DescLabel;
    [AutoBind]
    public UIButton CloseButton;
    [AutoBind]
    public UIButton FindButton;

    public event Action EventOnCloseButtonClick;
    public event Action EventOnFindButtonClick;

    private void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnCloseButtonClick != null)
                EventOnCloseButtonClick();
        };
        UIEventListener.Get(FindButton.gameObject).onClick += delegate(GameObject go)
        {
            if (EventOnFindButtonClick != null)
                EventOnFindButtonClick();
        };
    }

    /// <summary>
    /// The find button shows only with showFindButton (the item came from a screen to go back to).
    /// </summary>
    public void InitWithItemConfig(ConfItem item, SpriteInfo sprite, int count, bool showFindButton = false)
    {
        if (sprite != null)
        {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        }
        NameLabel.text = item.Name;
        CountLabel.text = count.ToString();
        DescLabel.text = item.DetailDesc;
        FindButton.gameObject.SetActive(showFindButton);
    }
}
