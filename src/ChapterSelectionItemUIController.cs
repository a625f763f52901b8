/*
 * Drives one chapter tile in the chapter selection list. The list controller fills it through the
 * setters and the public fields, then listens on eventOnSpriteClick. A click on the chapter sprite
 * raises that event with the tile itself as sender. SetClickedEffect replays a scale tween on the
 * sprite, and SetUnlockEffect places an effect at the lock icon before switching the tile to its
 * unlocked look.
 */
using UnityEngine;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;

public class ChapterSelectionItemUIController : UIControllerBase
{
    /// <summary>
    /// Subscribers get the tile itself, so one handler can serve every tile in the list.
    /// </summary>
    [HideInInspector]
    public delegate void ClickEventHandler(ChapterSelectionItemUIController sender);
    //关卡ID
    [HideInInspector]
    public int chapterId = 0;
    //关卡说明
    [HideInInspector]
    public string chapterDescription;
    //关卡是否锁定
    [HideInInspector]
    public bool isLocked = false;
    [HideInInspector]
    public bool isClickable = false;
    [AutoBind("ChapterSprite")]
    public UISprite chapterSprite;

    [AutoBind("NameLabel")]
    public UILabel nameLabel;

    [AutoBind("StarSprite")]
    public UISprite starSprite;

    [AutoBind("StarNumLabel")]
    public UILabel starNumLabel;

    [AutoBind("Lock")]
    public UISprite lockSprite;

    [AutoBind("SelectedShade")]
    public UISprite selectedShade;

    [AutoBind("UnSelectedShade")]
    public UISprite unSelectedShade;

    /// <summary>
    /// Binds the same "ChapterSprite" object as chapterSprite, so the click tween scales the
    /// chapter picture itself.
    /// </summary>
    [AutoBind("ChapterSprite")]
    public TweenScale contentRoot;

    //属性发生变化事件：PVE关卡章节点击
    [HideInInspector]
    public event ClickEventHandler eventOnSpriteClick;

    [HideInInspector]
    public ClientPveInstanceInfo instanceInfo;

    /// <summary>
    /// Starts false, so SetSelectedState(false) on a fresh tile does nothing and both shades keep
    /// their prefab state until the tile is first selected.
    /// </summary>
    private bool _selectedState = false;

    /// <summary>
    /// Holds the tile's index in the list, which the list controller passes in when it builds the
    /// tile.
    /// </summary>
    private int _sequenceCount;

    void Awake()
    {
        // Registered in Awake so a freshly instantiated tile reacts to clicks at once.
        UIEventListener.Get(chapterSprite.gameObject).onClick += OnChapterSpriteClick;

        // Kept disabled so the tween does not play when the tile spawns; SetClickedEffect turns it
        // on.
        contentRoot.enabled = false;
    }
    
    public override void ClearContext()
    {
        // Removes every subscriber so the tile no longer calls handlers of a screen that has been
        // cleared.
        eventOnSpriteClick = null;
    }

    public void SetChapterPic(SpriteInfo sprite)
    {
        if (sprite != null)
        {
            chapterSprite.atlas = sprite.atlas;
            chapterSprite.spriteName = sprite.spriteName;
        }
        else
        {
            // A null sprite only clears the atlas and leaves the old sprite name; without an atlas
            // nothing is drawn.
            chapterSprite.atlas = null;
        }
    }

    public void SetChapterName(string name)
    {
        nameLabel.text = name;
    }

    public void SetSequenceCount(int count)
    {
        _sequenceCount = count;
    }

    public void SetChapterStar(uint cur, uint max)
    {
        // Shows earned over maximum stars, e.g. cur 3 and max 9 give "3/9".
        starNumLabel.text = string.Format("{0}/{1}", cur, max);
    }

    public void SetLocked(bool locked)
    {
        isLocked = locked;

        // A locked tile shows the lock icon and hides both the star icon and the star count.
        lockSprite.gameObject.SetActive(locked);
        starSprite.gameObject.SetActive(!locked);
        starNumLabel.gameObject.SetActive(!locked);
    }

    public void SetSelectedState(bool selected)
    {
        // Acts only on a real change, so repeated calls with the same value leave the shades
        // alone.
        if (_selectedState != selected)
        {
            UISprite active = selected ? selectedShade : unSelectedShade;
            UISprite inActive = selected ? unSelectedShade : selectedShade;

            active.gameObject.SetActive(true);
            inActive.gameObject.SetActive(false);


            _selectedState = selected;
        }
    }

   
    public void SetClickedEffect(EventDelegate.Callback onEffectFinished = null)
    {

        // Resets before enabling so each click replays the tween from its start.
        contentRoot.ResetToBeginning();
        contentRoot.enabled = true;

        if (onEffectFinished != null)
        {
            contentRoot.AddOnFinished(
                () => 
                {
                    onEffectFinished();
                    // Clearing onFinished after the callback makes it fire once and keeps
                    // callbacks from piling up over repeated clicks; this also drops any other
                    // finished callbacks on the tween.
                    contentRoot.onFinished.Clear();
                }
            );
        }
    }

    public void SetUnlockEffect(GameObject effectObj, SpriteInfo unlockPic)
    {
        // The effect takes the lock icon's parent and position, so it appears where the lock was.
        effectObj.transform.parent = lockSprite.gameObject.transform.parent;
        effectObj.transform.localPosition = lockSprite.gameObject.transform.localPosition;
        effectObj.transform.localScale = Vector3.one;
        effectObj.SetActive(true);

        TweenPosition tp = effectObj.GetComponent<TweenPosition>();
        TweenScale ts = effectObj.GetComponent<TweenScale>();
        TweenAlpha ta = effectObj.GetComponent<TweenAlpha>();

        // Must follow the position change above: the tween moves one unit on each axis around the
        // lock, e.g. a lock at (10,20,0) gives from (9,19,-1) to (11,21,1).
        tp.from = effectObj.transform.localPosition - Vector3.one;
        tp.to = effectObj.transform.localPosition + Vector3.one;

        tp.enabled = true;
        tp.ResetToBeginning();
        ts.enabled = true;
        ts.ResetToBeginning();
        ta.enabled = true;
        ta.ResetToBeginning();

        // Shows the unlocked picture and hides the lock, which also brings the stars back.
        SetChapterPic(unlockPic);
        SetLocked(false);
    }

    void OnChapterSpriteClick(GameObject go)
    {
        if (eventOnSpriteClick != null)
        {
            eventOnSpriteClick(this);
        }
    }
};
