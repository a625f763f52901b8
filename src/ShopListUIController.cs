/*
 * Controls a shop screen that runs in one of two modes, a PvP-credit shop or a card-soul shop, by
 * showing only the panel that matches the mode string. Awake places an instance of the shared
 * item-list prefab under a dummy anchor if the anchor has no children yet, then routes each
 * button's click to a matching public event. Callers subscribe to those events and push values in
 * through the Set methods: currency totals, refresh counts and the countdown to the next free
 * refresh. ClearContext removes all subscribers and also clears the nested item-list controller.
 */
using System;
using Quaterex;
using Quaterex.ProjectM.Core;
using UIEvent;
using UnityEngine;

public class ShopListUIController : UIControllerBase
{
    #region Params

    /// <summary>
    /// Set only in Awake when the prefab is instantiated; it stays null if the dummy already had a
    /// child or the instance lacks the component.
    /// </summary>
    [HideInInspector] public AnyItemListPrefabUIController anyItemListPrefabUIController;
    [AutoBind] public GameObject AnyItemListPrefabDummy;
    [UnbindDependence, AutoBind("Assets/ArtistAssets/Prefabs/UI/AnyItemListPrefab.prefab", BindRange.InProject)] public GameObject AnyItemListPrefabGameObject;
    /// <summary>
    /// Keeps the last string passed to SwitchMode, even one that matches neither mode.
    /// </summary>
    [HideInInspector] public string Mode { get; private set; }

    // ReSharper disable InconsistentNaming 页游风格命名
    [AutoBind]
    public GameObject ArenaBackGround;

    [AutoBind]
    public GameObject DefaultBackGround;

    [AutoBind]
    public UIButton MainUIButton;
    #region pvpCreditShopPart
    [AutoBind]
    public GameObject PvpCreditShopPart;
    [HideInInspector]
    public event Action EventOnMainUIButtonClick;
    [AutoBind]
    public UIButton ArenaButton;
    [HideInInspector]
    public event Action EventOnPvpArenaButtonClick;
    [AutoBind]
    public UIButton RankButton;
    [HideInInspector]
    public event Action EventOnPvpRankButtonClick;
    [AutoBind]
    public UILabel TotalPvpCreditValueLabel;
    #endregion pvpCreditShopPart

    #region cardSoulShopPart
    [AutoBind]
    public GameObject CardSoulShopPart;
    [AutoBind]
    public UIButton RefreshButton;
    [AutoBind("RefreshButton/NewEventTag")]
    public GameObject refreshNewEventTag;

    [AutoBind]
    public UIButton DecomposeButton;
    [HideInInspector]
    public event Action EventOnCardDecomposeButtonClick;
    [AutoBind]
    public UIButton RebirthButton;
    [HideInInspector]
    public event Action EventOnCardRebirthButtonClick;

    [AutoBind]
    public UILabel TotalCardSoulLabel;

    [AutoBind]
    public GameObject FreeRefreshCount;
    [AutoBind]
    public UILabel FreeRefreshCountLabel;
    [AutoBind]
    public GameObject FreeRefreshMaxLimited;
    [AutoBind]
    public GameObject FreeRefreshTime;
    [AutoBind]
    public UILabel FreeRefreshTimeValueLabel;

    [AutoBind]
    public GameObject RefreshTokenCount;
    [AutoBind]
    public UILabel RefreshTokenCountLabel;
    #endregion cardSoulShopPart
    // ReSharper restore InconsistentNaming

    private DateTime _cardSoulShopNextRefreshTime;
    [HideInInspector]
    public event Action EventOnCardSoulShopRefreshButtonClick;
    /// <summary>
    /// Last counts applied by SetCardSoulShopRefreshCount, compared against new calls to skip
    /// updates that would change nothing.
    /// </summary>
    private int _cardSoulShopRefreshFreeCount;
    private int _cardSoulShopRefreshTokenCount;
    #endregion Params
    private void Awake()
    {
        if (AnyItemListPrefabGameObject == null || AnyItemListPrefabGameObject.Equals(null))
        {
            Debug.LogError("AnyItemListPrefabGameObject is null");
        }
        else
        {
            // Instantiates only when the dummy is empty, so an instance already placed there is
            // reused as it is and anyItemListPrefabUIController is left unset.
            if (AnyItemListPrefabDummy.transform.GetChildCount() == 0)
            {
                var anyItemListPrefabGo = Instantiate(AnyItemListPrefabGameObject) as GameObject;
                // Parenting under the dummy and then resetting local position and scale makes the
                // instance sit exactly on the anchor at its own size.
                anyItemListPrefabGo.transform.parent = AnyItemListPrefabDummy.transform;
                anyItemListPrefabGo.transform.localPosition = Vector3.zero;
                anyItemListPrefabGo.transform.localScale = Vector3.one;
                anyItemListPrefabUIController = anyItemListPrefabGo.GetComponent<AnyItemListPrefabUIController>();
                if (anyItemListPrefabUIController == null)
                {
                    Debug.LogError("AnyItemListPrefab is null");
                }
            }
        }


        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainSceneButtonClick;
        
        UIEventListener.Get(ArenaButton.gameObject).onClick += OnPvpArenaButtonClick;
        UIEventListener.Get(RankButton.gameObject).onClick += OnPvpRankButtonClick;
        
        UIEventListener.Get(DecomposeButton.gameObject).onClick += OnDecomposeButtonClick;
        UIEventListener.Get(RebirthButton.gameObject).onClick += OnRebirthButtonClick;
        UIEventListener.Get(RefreshButton.gameObject).onClick += OnRefreshButtonClick;
    }

    public void SwitchMode(string mode)
    {
        Mode = mode;
        // Both panels are hidden first, so an unknown mode leaves neither one visible.
        PvpCreditShopPart.SetActive(false);
        CardSoulShopPart.SetActive(false);
        switch (mode)
        {
            case "PvpCreditShop":
                PvpCreditShopPart.SetActive(true);
                break;
            case "CardSoulShop":
                CardSoulShopPart.SetActive(true);

                // The refresh badge shows only while the player has at least one free refresh
                // left; for example, a count of 0 hides it.
                ShowRefreshNewEventTag(GameClient.instance.playerContext.CardSoulShopFreeRefreshCount > 0);
                break;
            default:
                break;
        }
    }

    public void SetPvpCredit(int value)
    {
        TotalPvpCreditValueLabel.text = value.ToString();
    }

    public void SetCardSoul(int value)
    {
        TotalCardSoulLabel.text = value.ToString();
    }

    public void SetCardSoulShopRefreshCount(int freeCount, int tokenCount)
    {
        // Returns early only when both counts are nonzero and unchanged; for example, a second
        // call with (2, 5) does nothing, but a repeated (0, 5) still runs, so a zero count always
        // reapplies the visuals.
        if (freeCount != 0 && tokenCount != 0 && _cardSoulShopRefreshFreeCount == freeCount && _cardSoulShopRefreshTokenCount == tokenCount)
        {
            return;
        }

        _cardSoulShopRefreshFreeCount = freeCount;
        _cardSoulShopRefreshTokenCount = tokenCount;
        // Only one of the two groups is visible: a freeCount of 3 shows the free group, and a
        // freeCount of 0 shows the token group even when tokenCount is also 0.
        FreeRefreshCount.SetActive(freeCount != 0);
        RefreshTokenCount.SetActive(freeCount == 0);
        FreeRefreshCountLabel.text = freeCount.ToString();
        RefreshTokenCountLabel.text = tokenCount.ToString();
    }

    public void SetCardSoulShopFreeRefreshTime(DateTime nextRefreshTime, DateTime currTime)
    {
        // DateTime.MaxValue marks that no next free refresh is scheduled, so the countdown is
        // swapped for the max-limit marker.
        if (nextRefreshTime == DateTime.MaxValue)
        {
            FreeRefreshTime.SetActive(false);
            FreeRefreshMaxLimited.SetActive(true);
        }
        else
        {
            // Active states change only when they differ, so repeated calls do not keep calling
            // SetActive.
            if (FreeRefreshTime.activeSelf == false)
            {
                FreeRefreshTime.SetActive(true);
            }
            if (FreeRefreshMaxLimited.activeSelf)
            {
                FreeRefreshMaxLimited.SetActive(false);
            }
            _cardSoulShopNextRefreshTime = nextRefreshTime;
            var remain = _cardSoulShopNextRefreshTime - currTime;
            // Hours are summed across days so long waits do not wrap; for example, 1 day 2 h 5 m 9
            // s left shows 26:05:09, and a time already passed shows 00:00:00.
            FreeRefreshTimeValueLabel.text = remain > TimeSpan.Zero ? string.Format("{0}:{1}:{2}", (remain.Days*24 + remain.Hours).ToString("00"), remain.Minutes.ToString("00"), remain.Seconds.ToString("00")) : "00:00:00";
        }
    }

    public void ShowRefreshNewEventTag(bool show = false)
    {
        NGUITools.SetActive(refreshNewEventTag, show);
        if (show)
        {
            // Restarts the scale tween from its first frame each time the tag is shown, so the
            // animation replays; the tag must carry a TweenScale.
            var tweenScale = refreshNewEventTag.GetComponent<TweenScale>();
            tweenScale.ResetToBeginning();
            tweenScale.enabled = true;
        }
    }

    public override void ClearContext()
    {
        EventOnMainUIButtonClick = null;
        EventOnPvpArenaButtonClick = null;
        EventOnPvpRankButtonClick = null;
        EventOnCardDecomposeButtonClick = null;
        EventOnCardRebirthButtonClick = null;
        EventOnCardSoulShopRefreshButtonClick = null;
        // Relies on anyItemListPrefabUIController having been set in Awake.
        anyItemListPrefabUIController.ClearContext();
    }

    /// <summary>
    /// Each click handler ignores the clicked object and raises its event only when something is
    /// subscribed.
    /// </summary>
    private void OnMainSceneButtonClick(GameObject go)
    {
        if (EventOnMainUIButtonClick != null)
        {
            EventOnMainUIButtonClick.Invoke();
        }
    }

    private void OnPvpArenaButtonClick(GameObject go)
    {
        if (EventOnPvpArenaButtonClick != null)
        {
            EventOnPvpArenaButtonClick.Invoke();
        }
    }

    private void OnPvpRankButtonClick(GameObject go)
    {
        if (EventOnPvpRankButtonClick != null)
        {
            EventOnPvpRankButtonClick.Invoke();
        }
    }

    private void OnDecomposeButtonClick(GameObject go)
    {
        if (EventOnCardDecomposeButtonClick != null)
        {
            EventOnCardDecomposeButtonClick.Invoke();
        }
    }
    private void OnRebirthButtonClick(GameObject go)
    {
        if (EventOnCardRebirthButtonClick != null)
        {
            EventOnCardRebirthButtonClick.Invoke();
        }
    }
    private void OnRefreshButtonClick(GameObject go)
    {
        if (EventOnCardSoulShopRefreshButtonClick != null)
        {
            EventOnCardSoulShopRefreshButtonClick.Invoke();
        }
    }
}
