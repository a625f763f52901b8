/*
 * Runs the first-card pick over three fixed card objects. InitCardSelectUI fills each card's
 * picture and name. Awake ties each card's tap to its index 0, 1 or 2, and the index is passed to
 * EventOnCardSelectConfirm.
 */
using System;
using UnityEngine;
using Quaterex.ProjectM.Core;

/// <summary>
/// The new player's first-card pick: three cards with their pictures and names. A click on a card
/// confirms it, by its index 0-2.
/// </summary>
public class CardSelectUIController : UIControllerBase
{
    #region auto bind components
    [AutoBind("Card1")]
    public GameObject Card1;

    [AutoBind("Card1/PictureSprite")]
    public UISprite Card1PictureSprite;

    [AutoBind("Card1/NameLabel")]
    public UILabel Card1NameLabel;

    [AutoBind("Card2")]
    public GameObject Card2;

    [AutoBind("Card2/PictureSprite")]
    public UISprite Card2PictureSprite;

    [AutoBind("Card2/NameLabel")]
    public UILabel Card2NameLabel;

    [AutoBind("Card3")]
    public GameObject Card3;

    [AutoBind("Card3/PictureSprite")]
    public UISprite Card3PictureSprite;

    [AutoBind("Card3/NameLabel")]
    public UILabel Card3NameLabel;
    #endregion

    public event Action<int> EventOnCardSelectConfirm;

    void Awake()
    {
        // The index is fixed per card object, so Card1 always confirms 0, whatever it shows.
        UIEventListener.Get(Card1).onClick += go => OnCardClick(0);
        UIEventListener.Get(Card2).onClick += go => OnCardClick(1);
        UIEventListener.Get(Card3).onClick += go => OnCardClick(2);
    }

    public void InitCardSelectUI(SpriteInfo picture1, string name1, int cardId1,
                                 SpriteInfo picture2, string name2, int cardId2,
                                 SpriteInfo picture3, string name3, int cardId3)
    {
        SetCard(Card1PictureSprite, Card1NameLabel, picture1, name1);
        SetCard(Card2PictureSprite, Card2NameLabel, picture2, name2);
        SetCard(Card3PictureSprite, Card3NameLabel, picture3, name3);
    }

    private void SetCard(UISprite pictureSprite, UILabel nameLabel, SpriteInfo picture, string name)
    {
        // The picture must not be null here, since its atlas is read without a check.
        pictureSprite.atlas = picture.atlas;
        pictureSprite.spriteName = picture.spriteName;
        nameLabel.text = name;
    }

    private void OnCardClick(int index)
    {
        // With no subscriber, a tap does nothing.
        if (EventOnCardSelectConfirm != null)
        {
            EventOnCardSelectConfirm(index);
        }
    }
}
