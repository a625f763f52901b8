/*
 * Resolves a drop item to an icon name and a display name through PlayerContext, then looks the
 * icon up in spriteDict by that name to fill the row.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;

/// <summary>
/// One got item: its icon, name and, when asked, its count.
/// </summary>
public class GetItemUIItemController : UIControllerBase
{
    [AutoBind]
    public UISprite Icon;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel NumLabel;

    public void SetDropItem(ProDropItemInfo dropItem, Dictionary<string, SpriteInfo> spriteDict, bool showNum)
    {
        string icon;
        string name;
        bool isFragment = false;
        PlayerContext.GetDetailFromDropItemInfo(dropItem, out icon, out name, ref isFragment);
        SpriteInfo sprite;
        // When the icon name is null or missing from spriteDict, the sprite keeps the atlas and
        // name it already had.
        if (icon != null && spriteDict.TryGetValue(icon, out sprite))
        {
            Icon.atlas = sprite.atlas;
            Icon.spriteName = sprite.spriteName;
        }
        NameLabel.text = name;
        NumLabel.gameObject.SetActive(showNum);
        // The count is written even when hidden.
        NumLabel.text = dropItem.Num.ToString();
    }
}
