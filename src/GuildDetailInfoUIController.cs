/*
 * Shows one guild's detail panel. UpdateGuildDetailInfo fills the labels from a detail record and
 * builds one member row per entry, and clicks on the panel's buttons or on a row's detail button
 * are re-raised as this class's events. Rows are pooled in two lists: AllocateListItem takes the
 * first free row or instantiates the prefab under the grid, and FreeAllItem moves every used row
 * back to the free list and hides it. Init runs before an update or member view; it shows the
 * panel and hides all five sub-panels. ClearContext frees the rows and then drops every
 * subscriber.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildDetailInfoUIController : UIControllerBase
{
    [AutoBind] public UIButton MainUIButton;
    [AutoBind] public UIButton ExplainButton;
    [AutoBind] public UILabel ProvideExpLabell;
    [AutoBind] public UILabel GuildNameLabel;
    [AutoBind] public UILabel GuildLevelLabel;
    [AutoBind] public UILabel GuildIDLabel;
    [AutoBind] public UILabel GuildMemberCountLabel;
    [AutoBind] public UILabel GuildFightPowerLabel;
    [AutoBind] public UILabel ContributeNumberLabel;
    [AutoBind] public GuildMemberDetailInfoUIController GuildMemberDetailInfoRoot;
    [AutoBind] public GuildMemberPromotionTipUIController GuildMemberPromotionTipRoot;
    [AutoBind] public GuildExplainUIController GuildExplainRoot;
    [AutoBind] public GuildAnnouncementChangeUIController GuildAnnouncementChangerUIRoot;
    [AutoBind] public GuildLogUIController GuildLogRoot;
    [AutoBind] public UILabel GuildAnnouncementLabel;
    [AutoBind] public UIButton GuildAnnouncementButton;
    [AutoBind] public UIButton GuildLogButton;
    [AutoBind] public UIButton GuildDismissButton;
    [AutoBind] public UIButton GuildResignButton;

    [AutoBind] public UIGrid GuildMemberItemListRoot;
    [AutoBind] public GuildMemberInfoUIController MemberInfoUIPrefab;
    
    /// <summary>
    /// Hidden rows ready for reuse; AllocateListItem always takes the one at index 0.
    /// </summary>
    private List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
    /// <summary>
    /// Rows currently shown; each stays active until FreeAllItem or FreeListItem hides it.
    /// </summary>
    private List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();
    private List<GuildMemberInfoUIController> GuildMemberInfoUIControllerCache = new List<GuildMemberInfoUIController>();


    [HideInInspector]
    public event System.Action EventOnMainUIButtonClick;
    [HideInInspector]
    public event System.Action EventOnExplainButtonClick;
    [HideInInspector]
    public event System.Action EventOnGuildAnnouncementButtonClick;
    [HideInInspector]
    public event System.Action EventOnGuildLogButtonClick;
    [HideInInspector]
    public event System.Action EventOnGuildDismissButtonClick;
    [HideInInspector]
    public event System.Action EventOnGuildResignButtonClick;
    /// <summary>
    /// Carries the clicked row, so a listener can read that row's member record from it.
    /// </summary>
    [HideInInspector]
    public event System.Action<GuildMemberInfoUIController> EventOnGuildMemberInfoUIButtonClick;


    /// <summary>
    /// Each button feeds a private handler that raises the matching event only when it has a
    /// subscriber; the clicked GameObject is not passed on.
    /// </summary>
    public void Awake() {
        UIEventListener.Get(MainUIButton.gameObject).onClick += OnMainUIButtonClick;
        UIEventListener.Get(ExplainButton.gameObject).onClick += OnExplainButtonClick;
        UIEventListener.Get(GuildAnnouncementButton.gameObject).onClick += OnGuildAnnouncementButtonClick;
        UIEventListener.Get(GuildLogButton.gameObject).onClick += OnGuildLogButtonClick;
        UIEventListener.Get(GuildDismissButton.gameObject).onClick += OnGuildDismissButtonClick;
        UIEventListener.Get(GuildResignButton.gameObject).onClick += OnGuildResignButtonClick;
    }
    /// <summary>
    /// The rows of the last update go back to the pool first, so a refresh shows each member once.
    /// </summary>
    internal void UpdateGuildDetailInfo(Quaterex.ProjectM.Protocol.ProGuildDetailInfo proGuildDetailInfo, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> spriteDict) {
        // Init must come first: it reactivates the panel, which HideAndClean may have hidden, and
        // closes any sub-panel left open.
        Init();
        FreeAllItem<GuildMemberInfoUIController>();
        int upgradeExpNeed = 0;
        ProvideExpLabell.text = string.Format("{0}/{1}",proGuildDetailInfo.Exp, upgradeExpNeed);
        GuildNameLabel.text = proGuildDetailInfo.Name;
        GuildLevelLabel.text = proGuildDetailInfo.Level.ToString();
        GuildIDLabel.text = proGuildDetailInfo.GuildId.ToString();
        GuildMemberCountLabel.text = string.Format("{0}/{1}", proGuildDetailInfo.MemberCount, proGuildDetailInfo.MemberMax);
        GuildFightPowerLabel.text = proGuildDetailInfo.TotalFightPower.ToString();
        GuildAnnouncementLabel.text = proGuildDetailInfo.Notice;
        // Rows follow MemberList order; an empty list leaves the grid with no active rows.
        for (int i = 0; i < proGuildDetailInfo.MemberList.Count; i++) {
            // A free row is reused before anything is created: after a first update with 20
            // members, a later update with 18 creates none and leaves 2 rows hidden in the free
            // list.
            GuildMemberInfoUIController item = AllocateListItem<GuildMemberInfoUIController>(MemberInfoUIPrefab.gameObject, GuildMemberItemListRoot.gameObject);
            item.SetGuildMemberInfo(proGuildDetailInfo.MemberList[i], spriteDict);
            // A reused row still holds this handler from its last allocation.
            item.EventOnDetailInfoButtonClick -= OnGuildMemberInfoUIButtonClick;
            item.EventOnDetailInfoButtonClick += OnGuildMemberInfoUIButtonClick;
        }
        // The NGUI grid lays out its children again on its next update, so reused and new rows get
        // their positions.
        GuildMemberItemListRoot.repositionNow = true;
    }
    private void Init() {
        gameObject.SetActive(true);
        GuildMemberDetailInfoRoot.gameObject.SetActive(false);
        GuildMemberPromotionTipRoot.gameObject.SetActive(false);
        GuildExplainRoot.gameObject.SetActive(false);
        GuildAnnouncementChangerUIRoot.gameObject.SetActive(false);
        GuildLogRoot.gameObject.SetActive(false);
    }

    /// <summary>
    /// UpdateGuildDetailInfo never touches this label, so the value stays until this is called
    /// again.
    /// </summary>
    internal void SetGuildMemberContributeInfo(int contribute) {
        ContributeNumberLabel.text = contribute.ToString();
    }

    public override void ClearContext() {
        // Rows are freed before the subscribers are dropped, and the base class's own clearing
        // runs last.
        HideAndClean();
        EventOnMainUIButtonClick = null;
        EventOnExplainButtonClick = null;
        EventOnGuildAnnouncementButtonClick = null;
        EventOnGuildLogButtonClick = null;
        EventOnGuildDismissButtonClick = null;
        EventOnGuildResignButtonClick = null;
        EventOnGuildMemberInfoUIButtonClick = null;
        base.ClearContext();
    }
    internal void HideAndClean() {
        FreeAllItem<GuildMemberInfoUIController>();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Init closes every sub-panel first, so opening member detail leaves no other sub-panel
    /// showing.
    /// </summary>
    internal void ShowMemberInfo(Quaterex.ProjectM.Protocol.ProGuildMemberInfo proGuildMemberInfo, Dictionary<string, Quaterex.ProjectM.Core.SpriteInfo> _spriteDict) {
        Init();
        GuildMemberDetailInfoRoot.gameObject.SetActive(true);
        GuildMemberDetailInfoRoot.SetGuildMemberDetailInfo(proGuildMemberInfo, _spriteDict);
    }
    /// <summary>
    /// With no record this only runs Init: the panel stays up and every sub-panel closes.
    /// </summary>
    internal void ShowMemberInfo() {
        Init();
    }


    #region AllocateItem & FreeItem
    public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent) where T_UICtrl : UIControllerBase {
        T_UICtrl item;
        //find from free list
        if (ItemFreeList.Count > 0) {
            // The as cast yields null if the pooled row is not a T_UICtrl; this class's own calls
            // only pool member rows, so the cast matches.
            item = ItemFreeList[0] as T_UICtrl;
            ItemUsedList.Add(ItemFreeList[0]);
            ItemFreeList.RemoveAt(0);
        }
        else {
            //create new
            GameObject go = NGUITools.AddChild(parent, prefab);
            // NGUITools.AddChild instantiates the prefab as a child of parent, and the controller
            // is read from the new object.
            item = go.GetComponent<T_UICtrl>();
            ItemUsedList.Add(item);
        }
        // Needed for reused rows, which FreeAllItem or FreeListItem left inactive.
        item.gameObject.SetActive(true);
        return item;
    }
    public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl) where T_UICtrl : UIControllerBase {
        // The row joins the free list even when Remove finds nothing in the used list.
        ItemUsedList.Remove(uiCtrl);
        ItemFreeList.Add(uiCtrl);
        uiCtrl.gameObject.SetActive(false);
    }
    public void FreeAllItem<T_UICtrl>() where T_UICtrl : UIControllerBase {
        // The used list is cleared only after the loop, since removing entries while enumerating
        // it would throw.
        foreach (var item in ItemUsedList) {
            // ClearContext runs on each row before it is pooled, and hiding the row takes it out
            // of the grid.
            item.ClearContext();
            ItemFreeList.Add(item);
            item.gameObject.SetActive(false);
        }
        ItemUsedList.Clear();
    }
    #endregion

    private void OnMainUIButtonClick(GameObject go) {
        if (EventOnMainUIButtonClick != null) {
            EventOnMainUIButtonClick();
        }
    }

    private void OnExplainButtonClick(GameObject go) {
        if (EventOnExplainButtonClick != null) {
            EventOnExplainButtonClick();
        }
    }

    private void OnGuildAnnouncementButtonClick(GameObject go) {
        if (EventOnGuildAnnouncementButtonClick != null) {
            EventOnGuildAnnouncementButtonClick();
        }
    }
    private void OnGuildLogButtonClick(GameObject go) {
        if (EventOnGuildLogButtonClick != null) {
            EventOnGuildLogButtonClick();
        }
    }

    private void OnGuildDismissButtonClick(GameObject go) {
        if (EventOnGuildDismissButtonClick != null) {
            EventOnGuildDismissButtonClick();
        }
    }
    private void OnGuildResignButtonClick(GameObject go) {
        if (EventOnGuildResignButtonClick != null) {
            EventOnGuildResignButtonClick();
        }
    }

    private void OnGuildMemberInfoUIButtonClick(GuildMemberInfoUIController ctrl) {
        if (EventOnGuildMemberInfoUIButtonClick != null) {
            EventOnGuildMemberInfoUIButtonClick(ctrl);
        }
    }

}
