/*
 * Shows one book slot: an icon sprite, a name label and a lock background, and holds the item
 * type, id and lock flag that a click reports. Awake hooks the button's click, press and drag to
 * private handlers. Each handler forwards to the single callback last set through the matching Reg
 * method. Callers fill a slot with SetItemInfo, SetIconName, SetLock and SetIconSprite, and
 * ClearContext drops only the click callback.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

public class BookItemUIController : UIControllerBase
{
    [AutoBind]
    public UISprite IconSprite;

    [AutoBind]
    public UILabel IconNameLabel;

    [HideInInspector]
    public ItemType ItemType;

    [HideInInspector]
    public int ItemId;

    [AutoBind]
    public GameObject LockBG;

    [HideInInspector]
    public bool IsLocked;

    [AutoBind]
    public UIButton Button;

    [HideInInspector]
    public event Action<ItemType, int, bool> eventOnItemSpriteClick;
    [HideInInspector]
    private Action<GameObject, bool> onSpriteButtonPress;
    [HideInInspector]
    private Action<GameObject, Vector2> onSpriteButtonDrag;
    
    void Awake()
    {
        UIEventListener.Get(Button.gameObject).onClick += OnSpriteButtonClick;
        UIEventListener.Get(Button.gameObject).onPress += OnSpriteButtonPress;
        UIEventListener.Get(Button.gameObject).onDrag += OnSpriteButtonDrag;
    }

    public override void ClearContext()
    {
        eventOnItemSpriteClick = null;
    }

    public void SetItemInfo(ItemType type, int itemId)
    {
        ItemType = type;
        ItemId = itemId;
    }

    /// <summary>
    /// With a null sprite only the atlas is cleared, and spriteName keeps its previous value.
    /// </summary>
    public void SetIconSprite(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            IconSprite.atlas = sprite.atlas;
            IconSprite.spriteName = sprite.spriteName;
        }
        else
        {
            IconSprite.atlas = null;
        }
    }

    public void SetIconName(string name)
    {
        IconNameLabel.text = name;
    }

    /// <summary>
    /// Turns the name label on whether or not the slot is locked; the lock background follows the
    /// flag.
    /// </summary>
    public void SetLock(bool isLocked)
    {
        IconNameLabel.gameObject.SetActive(true);
        LockBG.SetActive(isLocked);
        IsLocked = isLocked;
    }

    /// <summary>
    /// Setting the event to null before adding makes this a replace rather than an append, so
    /// refreshing a page many times leaves only the given handler.
    /// </summary>
    public void RegSpriteClickEvent(Action<ItemType, int, bool> onClick)
    {
        eventOnItemSpriteClick = null;
        eventOnItemSpriteClick += onClick;
    }

    public void RegSpriteDragEvent(Action<GameObject, Vector2> onDrag)
    {
        onSpriteButtonDrag = null;
        onSpriteButtonDrag += onDrag;
    }

    public void RegSpritePressEvent(Action<GameObject, bool> onPress)
    {
        onSpriteButtonPress = null;
        onSpriteButtonPress += onPress;
    }

    /// <summary>
    /// Reports the values held at click time, set by the latest SetItemInfo and SetLock, not the
    /// values held when the handler was registered.
    /// </summary>
    private void OnSpriteButtonClick(GameObject go)
    {
        if (eventOnItemSpriteClick != null)
        {
            eventOnItemSpriteClick(ItemType, ItemId, IsLocked);
        }
    }

    private void OnSpriteButtonPress(GameObject go, bool isDown)
    {
        if (onSpriteButtonPress != null)
        {
            onSpriteButtonPress(go, isDown);
        }
    }

    private void OnSpriteButtonDrag(GameObject go, Vector2 vec)
    {
        if (onSpriteButtonDrag != null)
        {
            onSpriteButtonDrag(go, vec);
        }
    }
}
