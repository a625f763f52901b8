using System.Collections.Generic;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

/// <summary>
/// One entry of a shop's list: its icon, name, count and price, and its buy button.
/// </summary>
public class MallListItemUIController : UIControllerBase
{
    [AutoBind]
    public UISprite IconSprite;
    [AutoBind]
    public UILabel NameLabel;
    [AutoBind]
    public UILabel CountLabel;
    [AutoBind]
    public UILabel PriceLabel;
    [AutoBind]
    public UISprite PriceIcon;
    [AutoBind]
    public UIButton BuyButton;

    /// <summary>
    /// The mall entry shown; null for a row of another shop.
    /// </summary>
    public ClientMallItemInfo MallItemInfo { get; set; }

    /// <summary>
    /// currencySprite names the price's currency; empty keeps the row's own (gold).
    /// </summary>
    public void SetItem(string icon, string itemName, int count, int price, string currencySprite, Dictionary<string, SpriteInfo> spriteDict)
    {
        SpriteInfo sprite;
        if (icon != null && spriteDict.TryGetValue(icon, out sprite))
        {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        }
        NameLabel.text = itemName;
        CountLabel.text = count.ToString();
        PriceLabel.text = price.ToString();
        if (!string.IsNullOrEmpty(currencySprite))
        {
            PriceIcon.spriteName = currencySprite;
        }
    }
}
