/*
 * Lists guilds that can be joined. UpdateGuildList first returns every previous row to the pool,
 * then either shows NoneLabel for an empty list or builds one row per brief record under the grid.
 * Rows come from a free list and a used list, and FreeAllItem frees each row through FreeListItem.
 * The create and search buttons and each row's join button are re-raised as events, and the search
 * text is read separately through GetSearchUIInputValue.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuildInfoUIController : UIControllerBase
{
    
    [AutoBind] public UIButton MainUIButton;
    [AutoBind] public UIButton CreateGuildButton;
    [AutoBind] public UIButton SearchButton;
    [AutoBind] public UIInput SearchUIInput;
    [AutoBind] public UIGrid GuildItemUIRoot;
    [AutoBind] public GameObject GuildItemUIPrefab;
    [AutoBind] public UILabel NoneLabel;
    [AutoBind] public GuildExplainUIController GuildExplainRoot;
    private List<UIControllerBase> ItemFreeList = new List<UIControllerBase>();
    private List<UIControllerBase> ItemUsedList = new List<UIControllerBase>();

    [HideInInspector]
    public event System.Action EventOnMainUIButtonClick;
    [HideInInspector]
    public event System.Action EventOnCreateGuildButtonClick;
    [HideInInspector]
    public event System.Action EventOnSearchButtonClick;
    [HideInInspector]
    public event System.Action<string> EventOnJoinButtonClick;

    public void Awake() {
        UIEventListener.Get(CreateGuildButton.gameObject).onClick += OnCreateGuildButtonClick;
        UIEventListener.Get(SearchButton.gameObject).onClick += OnSearchButtonClick;
    }

    /// <summary>
    /// Drops every subscriber; the rows, and the handlers this class hooked onto them, stay as they
    /// are.
    /// </summary>
    public override void ClearContext() {
        EventOnMainUIButtonClick = null;
        EventOnCreateGuildButtonClick = null;
        EventOnSearchButtonClick = null;
        EventOnJoinButtonClick = null;
    }

    internal void UpdateGuildList(List<Quaterex.ProjectM.Protocol.ProGuildBriefInfo> proGuildBriefInfo) {
        // The rows of the last list go back to the pool first; with an empty list only the
        // placeholder label is shown.
        FreeAllItem<GuildItemUIController>();
        if (proGuildBriefInfo.Count <= 0) {
            NoneLabel.gameObject.SetActive(true);
            return;
        }
        // Hidden again once a non-empty list arrives after an empty one.
        NoneLabel.gameObject.SetActive(false);
        for (int i = 0; i < proGuildBriefInfo.Count; i++) {
            // Reuses a pooled row when one is free, otherwise instantiates GuildItemUIPrefab under
            // the grid.
            GuildItemUIController item = AllocateListItem<GuildItemUIController>(GuildItemUIPrefab.gameObject, GuildItemUIRoot.gameObject);
            item.SetGuildItemInfo(proGuildBriefInfo[i]);
            // Removing before adding keeps exactly one copy of this handler on a reused row, so
            // one click raises one join event.
            item.EventOnJoinButtonClick -= OnJoinButtonClick;
            item.EventOnJoinButtonClick += OnJoinButtonClick;
        }
    }
    internal void HideAndClean() {
        FreeAllItem<GuildItemUIController>();
        gameObject.SetActive(false);
    }
    /// <summary>
    /// The search event carries no text, so listeners read the query from the input here.
    /// </summary>
    public string GetSearchUIInputValue() {
        return SearchUIInput.value;
    }

    #region AllocateItem & FreeItem
    public T_UICtrl AllocateListItem<T_UICtrl>(GameObject prefab, GameObject parent) where T_UICtrl : UIControllerBase {
        T_UICtrl item;
        //find from free list
        if (ItemFreeList.Count > 0) {
            // The as cast yields null if the pooled row is not a T_UICtrl; this class only pools
            // guild rows.
            item = ItemFreeList[0] as T_UICtrl;
            ItemUsedList.Add(ItemFreeList[0]);
            ItemFreeList.RemoveAt(0);
        }
        else {
            //create new
            GameObject go = NGUITools.AddChild(parent, prefab);
            item = go.GetComponent<T_UICtrl>();
            ItemUsedList.Add(item);
        }
        item.gameObject.SetActive(true);
        return item;
    }
    public void FreeListItem<T_UICtrl>(T_UICtrl uiCtrl) where T_UICtrl : UIControllerBase {
        ItemUsedList.Remove(uiCtrl);
        ItemFreeList.Add(uiCtrl);
        uiCtrl.gameObject.SetActive(false);
    }
    public void FreeAllItem<T_UICtrl>() where T_UICtrl : UIControllerBase
    {
        // Loops over a copy because FreeListItem removes each row from ItemUsedList during the
        // loop. Every used row must be a T_UICtrl, since a failed cast would pass null to
        // FreeListItem.
        foreach (var item in ItemUsedList.ToArray()) {
            item.ClearContext();
            FreeListItem(item as T_UICtrl);
        }
    }
    #endregion

    private void OnMainUIButtonClick(GameObject go) {
        if (EventOnMainUIButtonClick != null) {
            EventOnMainUIButtonClick();
        }
    }

    private void OnCreateGuildButtonClick(GameObject go) {
        if (EventOnCreateGuildButtonClick != null) {
            EventOnCreateGuildButtonClick();
        }
    }

    private void OnSearchButtonClick(GameObject go) {
        if (EventOnSearchButtonClick != null) {
            EventOnSearchButtonClick();
        }
    }

    /// <summary>
    /// Passes on the guild id that the clicked row stored in SetGuildItemInfo.
    /// </summary>
    private void OnJoinButtonClick(string guildId) {
        if (EventOnJoinButtonClick != null) {
            EventOnJoinButtonClick(guildId);
        }
    }
}
