/*
 * Drives one row of a login server list: it shows a server name, marks the row with one status
 * badge picked from the item's state, and forwards clicks on the row's button as an event that
 * carries this controller. Awake wires the button, SwitchMode stores the item and picks the badge,
 * and ClearContext drops every subscriber.
 */
using System;
using Quaterex.ProjectM.Core;
using UIEvent;
using UnityEngine;

public class LoginServerListItemUIController : UIControllerBase
{
    #region Params
    [AutoBind]
    public UILabel ServerNameLabel;
    [AutoBind]
    public UIButton RecentServer;
    /// <summary>
    /// Holds the last item given to SwitchMode, so click subscribers can read which server was
    /// chosen; it stays null until SwitchMode runs.
    /// </summary>
    public ServerListItem mServerListItem { get; private set; }
    [AutoBind]
    public UILabel EmptyMark;
    [AutoBind]
    public UILabel FullMark;
    [AutoBind]
    public UILabel NotOpenMark;
    [AutoBind]
    public UISprite NewSpriteMark;

    [HideInInspector]
    public event Action<LoginServerListItemUIController> EventOnSeverListItemButtonClick;
    #endregion Params

    public void Awake()
    {
        UIEventListener.Get(RecentServer.gameObject).onClick += OnServerItemButtonClick;
    }

    public override void ClearContext()
    {
        EventOnSeverListItemButtonClick = null;
    }

    public void SetServerName(string str)
    {
        ServerNameLabel.text = str;
    }

    public void SwitchMode(ServerListItem serverListItem)
    {
        var state = serverListItem.State;
        mServerListItem = serverListItem;
        // All four badges are hidden first, so a change from one state to another never leaves two
        // badges showing.
        FullMark.gameObject.SetActive(false);
        NewSpriteMark.gameObject.SetActive(false);
        EmptyMark.gameObject.SetActive(false);
        NotOpenMark.gameObject.SetActive(false);
        switch (state)
        {
            case ServerListItem.ServerListItemState.OpenedFull:
                FullMark.gameObject.SetActive(true);
                break;
            case ServerListItem.ServerListItemState.OpenedNew:
                NewSpriteMark.gameObject.SetActive(true);
                break;
            case ServerListItem.ServerListItemState.OpenedNormal:
                EmptyMark.gameObject.SetActive(true);
                break;
            // NotOpen, OpenForTest and any state not listed above all show the not-open badge.
            case ServerListItem.ServerListItemState.NotOpen:
            case ServerListItem.ServerListItemState.OpenForTest:
            default:
                NotOpenMark.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The clicked object is ignored, and the event is raised only when something is subscribed.
    /// </summary>
    private void OnServerItemButtonClick(GameObject go)
    {
        if (EventOnSeverListItemButtonClick != null)
        {
            EventOnSeverListItemButtonClick.Invoke(this);
        }
    }
}
