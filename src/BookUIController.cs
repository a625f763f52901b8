/*
 * Drives the book screen: three category tabs, a main-menu button, a return button, a count label,
 * a page-dot row and a grid of item slots. Awake wires NGUI listeners to private handlers that
 * raise the public events, and ClearContext drops those events together with each slot's click
 * callback. UpdateBookCardItems fills the slots from a list of BookItemInfo. It also sends each
 * slot's press and drag into the same swipe detector the background uses, so a swipe that starts
 * on an item still turns the page. The detector tracks press, drag and release in a bit mask and
 * raises eventOnBookChangePage with +1 or -1.
 */
using UnityEngine;
using System.Collections.Generic;

using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;

using System;

public class BookUIController : UIControllerBase
{
    /// <summary>
    /// Plain data for one slot; BookIconPath is the key looked up in the sprite dictionary passed
    /// to UpdateBookCardItems.
    /// </summary>
    public class BookItemInfo
    {
        public ItemType ItemType { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string BookIconPath { get; set; }
        public bool IsLocked { get; set; }
    }

    [AutoBind]
    public UIButton MainUIButton;

    [AutoBind]
    public UIButton ReturnButton;

    [AutoBind]
    public UIButton UnselectedCardTab;

    [AutoBind]
    public UIButton UnselectedEquipTab;

    [AutoBind]
    public UIButton UnselectedKongfuTab;

    [AutoBind]
    public UIButton CardTab;

    [AutoBind]
    public UIButton EquipTab;

    [AutoBind]
    public UIButton KongfuTab;

    [AutoBind]
    public UILabel NumLabel;

    [AutoBind]
    public BookUIPageRootController PageRoot;

    [AutoBind]
    public UISprite BookBG;

    /// <summary>
    /// Slot controllers in display order; UpdateBookCardItems grows this list from child objects
    /// when a page has more items than the list holds.
    /// </summary>
    public List<BookItemUIController> BookItemControllerList = new List<BookItemUIController>();

    [HideInInspector]
    public event Action eventOnMainUIButtonClick;

    [HideInInspector]
    public event Action eventOnReturnButtonClick;

    [HideInInspector]
    public event Action eventOnCardTabClick;
    
    [HideInInspector]
    public event Action eventOnEquipTabClick;

    [HideInInspector]
    public event Action eventOnKongfuTabClick;

    [HideInInspector]
    public event Action<int> eventOnBookChangePage;

    /// <summary>
    /// Swipe mask: 0x01 is set on press, 0x02 on the first drag and 0x04 on release; a page turns
    /// only when all three are set (0x07).
    /// </summary>
    private int _bookChangePageBit;
    /// <summary>
    /// Drag delta taken from the first drag event of a gesture only, so the direction comes from
    /// how the swipe began.
    /// </summary>
    private Vector2 _bookChangePageDragVector;

    #region Init
    void Awake()
    {
        UIEventListener.Get(BookBG.gameObject).onDrag += OnBookBackgroundDrag;
        UIEventListener.Get(BookBG.gameObject).onPress += OnBookBackgroundPress;

        // Only the unselected tab buttons get click listeners here; SetTabSelectedMode shows them
        // for the two tabs not in use.
        UIEventListener.Get(UnselectedCardTab.gameObject).onClick += OnCardTabClick;
        UIEventListener.Get(UnselectedEquipTab.gameObject).onClick += OnEquipTabClick;
        UIEventListener.Get(UnselectedKongfuTab.gameObject).onClick += OnKongfuTabClick;

        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ReturnButton.gameObject).onClick += OnReturnButtonClick;
    }


    /// <summary>
    /// Clears every subscriber so a reused controller does not call a previous owner. Slot press
    /// and drag callbacks stay, since they point back at this controller.
    /// </summary>
    public override void ClearContext()
    {
        eventOnCardTabClick = null;
        eventOnEquipTabClick = null;
        eventOnKongfuTabClick = null;
        eventOnMainUIButtonClick = null;
        eventOnReturnButtonClick = null;
        eventOnBookChangePage = null;
        foreach (var bookItemController in BookItemControllerList)
        {
            bookItemController.ClearContext();
        }
    }

    /// <summary>
    /// Slots are reused: entries past the list's count are hidden rather than destroyed. For 5
    /// items and 8 slots, slots 0 to 4 are filled and shown and slots 5 to 7 are hidden. The page
    /// dot is selected first, so InitPagePointGroup must already have built the dots.
    /// </summary>
    public void UpdateBookCardItems(List<BookItemInfo> bookItemList, int pageIndex, Dictionary<string, SpriteInfo> spriteDic, Action<ItemType, int, bool> onBookItemClick)
    {
        PageRoot.SetSelectedPoint(pageIndex);
        // The slots are the prefab's inspector list; a blank placeholder prefab holds none, so its
        // slot children BookItem0, BookItem1, ... stand in for as many as the page needs.
        while (BookItemControllerList.Count < bookItemList.Count)
        {
            BookItemControllerList.Add(transform.Find("BookItem" + BookItemControllerList.Count).GetComponent<BookItemUIController>());
        }
        for (int index = 0; index < BookItemControllerList.Count; index++)
        {
            BookItemUIController controller = BookItemControllerList[index];

            if (index < bookItemList.Count)
            {
                controller.gameObject.SetActive(true);
                BookItemInfo info = bookItemList[index];

                controller.SetIconName(info.ItemName);
                controller.SetItemInfo(info.ItemType, info.ItemId);
                controller.SetLock(info.IsLocked);

                // Starts as null, so an empty path and a key missing from spriteDic both lead to
                // SetIconSprite(null), which clears the icon's atlas.
                SpriteInfo spriteInfo = null;
                if (!string.IsNullOrEmpty(info.BookIconPath))
                {
                    spriteDic.TryGetValue(info.BookIconPath, out spriteInfo);
                }
                controller.SetIconSprite(spriteInfo); 
            }
            else
            {
                controller.gameObject.SetActive(false);
            }

            // Registered on hidden slots as well; each Reg method replaces its previous callback,
            // so repeated page updates do not stack handlers.
            controller.RegSpriteClickEvent(onBookItemClick);
            controller.RegSpriteDragEvent(OnBookBackgroundDrag);
            controller.RegSpritePressEvent(OnBookBackgroundPress);
        }
    }

    /// <summary>
    /// Caps the first number at max so the label never reads above full; for example, curr 12 with
    /// max 10 shows 10/10.
    /// </summary>
    public void SetItemNumInfo(int curr, int max)
    {
        if (curr > max)
        {
            curr = max;
        }
        NumLabel.text = string.Format("{0}/{1}", curr.ToString(), max.ToString());
    }

    /// <summary>
    /// Each known mode shows its own selected tab and the other two tabs' unselected buttons, and
    /// hides the remaining three; any other ItemType leaves all six as they were.
    /// </summary>
    public void SetTabSelectedMode(ItemType mode)
    {
        switch (mode)
        {
            case ItemType.Card:
                CardTab.gameObject.SetActive(true);
                KongfuTab.gameObject.SetActive(false);
                EquipTab.gameObject.SetActive(false);

                UnselectedCardTab.gameObject.SetActive(false);
                UnselectedKongfuTab.gameObject.SetActive(true);
                UnselectedEquipTab.gameObject.SetActive(true);
                break;

            case ItemType.Kongfu:
                CardTab.gameObject.SetActive(false);
                KongfuTab.gameObject.SetActive(true);
                EquipTab.gameObject.SetActive(false);

                UnselectedCardTab.gameObject.SetActive(true);
                UnselectedKongfuTab.gameObject.SetActive(false);
                UnselectedEquipTab.gameObject.SetActive(true);
                break;

            case ItemType.Equip:
                CardTab.gameObject.SetActive(false);
                KongfuTab.gameObject.SetActive(false);
                EquipTab.gameObject.SetActive(true);

                UnselectedCardTab.gameObject.SetActive(true);
                UnselectedKongfuTab.gameObject.SetActive(true);
                UnselectedEquipTab.gameObject.SetActive(false);
                break;

            default:
                break;
        }
    }
#endregion
    
    #region Event Handler
    
    /// <summary>
    /// Records only the first drag of a gesture; later drags find bit 0x02 already set and are
    /// ignored until release resets the mask.
    /// </summary>
    private void OnBookBackgroundDrag(GameObject go, Vector2 vec)
    {
        if ((_bookChangePageBit & 0x02) == 0)
        {
            _bookChangePageBit |= 0x02;
            _bookChangePageDragVector = vec;
        }
    }

    /// <summary>
    /// On release the mask must read 0x07. A press and release without a drag gives 0x05 and turns
    /// no page. A leftward drag (negative x) gives +1; any other x, including 0, gives -1. The mask
    /// resets on every release, so each gesture starts from zero.
    /// </summary>
    private void OnBookBackgroundPress(GameObject go, bool isDown)
    {   
        if (isDown)
        {
            _bookChangePageBit |= 0x01;
        }
        else
        {
            _bookChangePageBit |= 0x04;
            if (_bookChangePageBit == 0x07)
            {
                int result = _bookChangePageDragVector.x < 0 ? 1 : -1;
                if (eventOnBookChangePage != null)
                {
                    eventOnBookChangePage(result);
                }
                
            }

            _bookChangePageBit = 0;
        }
    }
    private void OnBookBackgroundScroll(GameObject go, float delta)
    {
        Debug.LogError(string.Format("Scroll {0}", delta.ToString()));
    } 
    
    /// <summary>
    /// Each button handler forwards to its event only when something is subscribed, so a click with
    /// no subscriber does nothing.
    /// </summary>
    private void OnMainUIButtonClick(GameObject go)
    {
        if (eventOnMainUIButtonClick != null)
        {
            eventOnMainUIButtonClick();
        }
    }
    
    private void OnReturnButtonClick(GameObject go)
    {
        if (eventOnReturnButtonClick != null)
        {
            eventOnReturnButtonClick();
        }
    }
    
    private void OnCardTabClick(GameObject go)
    {
        if (eventOnCardTabClick != null)
        {
            eventOnCardTabClick();
        }
    }
    
    private void OnEquipTabClick(GameObject go)
    {
        if (eventOnEquipTabClick != null)
        {
            eventOnEquipTabClick();
        }
    }
    
    private void OnKongfuTabClick(GameObject go)
    {
        if (eventOnKongfuTabClick != null)
        {
            eventOnKongfuTabClick();
        }
    }
    #endregion
}
