/*
 * Shows the guild log as one row per event in a grid, and keeps created rows in _itemList for
 * reuse across updates; the close button raises EventOnCloseButtonClick when it has a subscriber.
 */
using System.Collections.Generic;
using UnityEngine;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;

/// <summary>
/// Guild log panel: one row per guild event, and a close button.
/// </summary>
public class GuildLogUIController : UIControllerBase
{
    [AutoBind] public UIButton CloseButton;
    [AutoBind] public UIGrid GuildLogItemListRoot;
    [AutoBind] public GuildLogItemUIController GuildLogItemUIPrefab;
    private List<GuildLogItemUIController> _itemList = new List<GuildLogItemUIController>();

    [HideInInspector]
    public event System.Action EventOnCloseButtonClick;
    public void Awake()
    {
        UIEventListener.Get(CloseButton.gameObject).onClick += OnCloseButtonClick;
    }

    /// <summary>
    /// Rows are made as needed and kept; the ones beyond the list are hidden.
    /// </summary>
    internal void UpdateGuildLog(List<ProGuildEventInfo> eventList)
    {
        for (int i = 0; i < eventList.Count; i++)
        {
            // A row is created only when the index reaches the kept count: with 3 rows kept and 5
            // events, rows 3 and 4 are made here.
            if (i == _itemList.Count)
            {
                GameObject go = NGUITools.AddChild(GuildLogItemListRoot.gameObject, GuildLogItemUIPrefab.gameObject);
                _itemList.Add(go.GetComponent<GuildLogItemUIController>());
            }
            _itemList[i].gameObject.SetActive(true);
            _itemList[i].SetGuildLogInfo(eventList[i]);
        }
        // Hides leftover rows: 5 kept rows and 2 events hide rows 2 to 4.
        for (int i = eventList.Count; i < _itemList.Count; i++)
        {
            _itemList[i].gameObject.SetActive(false);
        }
        // The grid lays out its active children again on its next update.
        GuildLogItemListRoot.repositionNow = true;
    }
    private void OnCloseButtonClick(UnityEngine.GameObject go) {
        if (EventOnCloseButtonClick != null) {
            EventOnCloseButtonClick();
        }
    }

}
