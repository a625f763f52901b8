/*
 * Drives the login screen for the code that owns it. The owner calls SwitchMode to pick a panel,
 * calls the setters to fill it, and subscribes to one event per button. Awake gathers the panels
 * into _modePanels and wires every button through OnClick and Raise, so Awake must run before
 * SwitchMode. Both recent-server slots and the cloned list rows report a click through
 * EventOnServerItemButtonClick with the row's controller.
 */
using System;
using System.Collections.Generic;
using Quaterex.ProjectM.Core;
using UnityEngine;

/// <summary>
/// The login screen. Each mode of SwitchMode is a panel named after it; exactly one is shown.
/// </summary>
public class LoginUIController : UIControllerBase
{
    #region auto bind components
    [AutoBind]
    public UILabel VersionLabel;

    [AutoBind]
    public GameObject LoginMsg;
    [AutoBind("LoginMsg/LoginMsgLabel")]
    public UILabel LoginMsgLabel;

    [AutoBind]
    public GameObject ReconnectMsg;
    [AutoBind("ReconnectMsg/ReconnectMsgLabel")]
    public UILabel ReconnectMsgLabel;
    [AutoBind("ReconnectMsg/ReconnectButton")]
    public UIButton ReconnectButton;

    [AutoBind]
    public GameObject UpdateConfirmMsg;
    [AutoBind("UpdateConfirmMsg/UpdateSizeLabel")]
    public UILabel UpdateSizeLabel;
    [AutoBind("UpdateConfirmMsg/UpdateMsgConfirmButton")]
    public UIButton UpdateMsgConfirmButton;
    [AutoBind("UpdateConfirmMsg/UpdateMsgCancelButton")]
    public UIButton UpdateMsgCancelButton;

    [AutoBind]
    public GameObject RedownloadMsg;
    [AutoBind("RedownloadMsg/RedownloadCorfirmButton")]
    public UIButton RedownloadCorfirmButton;

    [AutoBind]
    public GameObject Updateing;
    [AutoBind("Updateing/UpdateMsgLabel")]
    public UILabel UpdateMsgLabel;
    [AutoBind("Updateing/UpdateProgressBar")]
    public UIProgressBar UpdateProgressBar;
    [AutoBind("Updateing/UpdateSpeedLabel")]
    public UILabel UpdateSpeedLabel;

    [AutoBind]
    public GameObject WaitForLogin;
    [AutoBind("WaitForLogin/LoginServerNameLabel")]
    public UILabel LoginServerNameLabel;
    [AutoBind("WaitForLogin/SelectServerButton")]
    public UIButton SelectServerButton;
    [AutoBind("WaitForLogin/EnterGameButton")]
    public UIButton EnterGameButton;
    [AutoBind("WaitForLogin/AccountNameButton")]
    public UIButton AccountNameButton;
    [AutoBind("WaitForLogin/AccountNameButton/AccountNameLabel")]
    public UILabel AccountNameLabel;
    [AutoBind("WaitForLogin/RegisterButton")]
    public UIButton RegisterButton;
    [AutoBind("WaitForLogin/Baidu91EventButton")]
    public UIButton Baidu91EventButton;

    [AutoBind]
    public GameObject ServerAnnouncement;
    [AutoBind("ServerAnnouncement/ServerAnnouncementLabel")]
    public UILabel ServerAnnouncementLabel;
    [AutoBind("ServerAnnouncement/ServerAnnoucementConfirmButton")]
    public UIButton ServerAnnoucementConfirmButton;

    [AutoBind]
    public GameObject LoginInput;
    [AutoBind("LoginInput/AccountInput")]
    public UIInput AccountInput;
    [AutoBind("LoginInput/PasswardInput")]
    public UIInput PasswardInput;
    [AutoBind("LoginInput/LoginInputLoginButton")]
    public UIButton LoginInputLoginButton;
    [AutoBind("LoginInput/LoginInputRegisterButton")]
    public UIButton LoginInputRegisterButton;
    [AutoBind("LoginInput/LoginInputCloseButton")]
    public UIButton LoginInputCloseButton;

    [AutoBind]
    public GameObject Register;
    [AutoBind("Register/RegisterAndLoginButton")]
    public UIButton RegisterAndLoginButton;
    [AutoBind("Register/RegisterCloseButton")]
    public UIButton RegisterCloseButton;

    [AutoBind]
    public GameObject ServerList;
    [AutoBind("ServerList/SeverListCloseButton")]
    public UIButton SeverListCloseButton;
    [AutoBind("ServerList/RecentServer1")]
    public LoginServerListItemUIController RecentServer1;
    [AutoBind("ServerList/RecentServer2")]
    public LoginServerListItemUIController RecentServer2;
    [AutoBind("ServerList/ServerGrid")]
    public UIGrid ServerGrid;
    /// <summary>
    /// Template for the list rows: Awake hides it and UpdateServerList clones it once per server.
    /// </summary>
    [AutoBind("ServerList/ServerGrid/ServerItem")]
    public LoginServerListItemUIController ServerItem;
    #endregion

    #region events
    [HideInInspector]
    public event Action EventOnReconnectButtonClick;
    [HideInInspector]
    public event Action EventOnEnterGameButtonClick;
    [HideInInspector]
    public event Action EventOnRegisterButtonClick;
    [HideInInspector]
    public event Action EventOnSelectServerButtonClick;
    /// <summary>
    /// Raised with the clicked row's controller, whether the row is a recent slot or a list row.
    /// </summary>
    [HideInInspector]
    public event Action<LoginServerListItemUIController> EventOnServerItemButtonClick;
    [HideInInspector]
    public event Action EventOnAccountNameButtonClick;
    [HideInInspector]
    public event Action EventOnSeverListCloseButtonClick;
    [HideInInspector]
    public event Action EventOnLoginInputCloseButtonClick;
    [HideInInspector]
    public event Action EventOnLoginInputLoginButtonClick;
    [HideInInspector]
    public event Action EventOnLoginInputRegisterButtonClick;
    [HideInInspector]
    public event Action EventOnRegisterCloseButtonClick;
    [HideInInspector]
    public event Action EventOnRegisterAndLoginButtonClick;
    [HideInInspector]
    public event Action EventOnUpdateMsgCancelButtonClick;
    [HideInInspector]
    public event Action EventOnUpdateMsgConfirmButtonClick;
    [HideInInspector]
    public event Action EventOnRedownloadCorfirmButtonClick;
    [HideInInspector]
    public event Action EventOnServerAnnoucementConfirmButtonClick;
    #endregion

    /// <summary>
    /// Holds the ten mode panels. SwitchMode compares their GameObject names with the mode string,
    /// so renaming a panel in the scene changes which mode shows it.
    /// </summary>
    private GameObject[] _modePanels;
    /// <summary>
    /// Rows cloned by the last UpdateServerList call, destroyed on the next one.
    /// </summary>
    private readonly List<GameObject> _serverItems = new List<GameObject>();

    void Awake()
    {
        // The array copies the panel references as they stand at Awake; a panel left out of it is
        // never touched by SwitchMode.
        _modePanels = new GameObject[] { LoginMsg, ReconnectMsg, UpdateConfirmMsg, RedownloadMsg, Updateing, WaitForLogin, ServerAnnouncement, LoginInput, Register, ServerList };
        // Only the clones that carry a server should show, so the template is hidden; the two
        // recent slots are separate objects.
        ServerItem.gameObject.SetActive(false);

        // Each lambda reads its event when clicked, so subscribers added or cleared after Awake
        // take effect without rewiring the buttons.
        OnClick(ReconnectButton, () => Raise(EventOnReconnectButtonClick));
        OnClick(EnterGameButton, () => Raise(EventOnEnterGameButtonClick));
        OnClick(RegisterButton, () => Raise(EventOnRegisterButtonClick));
        OnClick(SelectServerButton, () => Raise(EventOnSelectServerButtonClick));
        OnClick(AccountNameButton, () => Raise(EventOnAccountNameButtonClick));
        OnClick(SeverListCloseButton, () => Raise(EventOnSeverListCloseButtonClick));
        OnClick(LoginInputCloseButton, () => Raise(EventOnLoginInputCloseButtonClick));
        OnClick(LoginInputLoginButton, () => Raise(EventOnLoginInputLoginButtonClick));
        OnClick(LoginInputRegisterButton, () => Raise(EventOnLoginInputRegisterButtonClick));
        OnClick(RegisterCloseButton, () => Raise(EventOnRegisterCloseButtonClick));
        OnClick(RegisterAndLoginButton, () => Raise(EventOnRegisterAndLoginButtonClick));
        OnClick(UpdateMsgCancelButton, () => Raise(EventOnUpdateMsgCancelButtonClick));
        OnClick(UpdateMsgConfirmButton, () => Raise(EventOnUpdateMsgConfirmButtonClick));
        OnClick(RedownloadCorfirmButton, () => Raise(EventOnRedownloadCorfirmButtonClick));
        OnClick(ServerAnnoucementConfirmButton, () => Raise(EventOnServerAnnoucementConfirmButtonClick));
    }

    public override void ClearContext()
    {
        // Only the events are reset; the listeners from Awake stay, and with every event null a
        // click does nothing.
        EventOnReconnectButtonClick = null;
        EventOnEnterGameButtonClick = null;
        EventOnRegisterButtonClick = null;
        EventOnSelectServerButtonClick = null;
        EventOnServerItemButtonClick = null;
        EventOnAccountNameButtonClick = null;
        EventOnSeverListCloseButtonClick = null;
        EventOnLoginInputCloseButtonClick = null;
        EventOnLoginInputLoginButtonClick = null;
        EventOnLoginInputRegisterButtonClick = null;
        EventOnRegisterCloseButtonClick = null;
        EventOnRegisterAndLoginButtonClick = null;
        EventOnUpdateMsgCancelButtonClick = null;
        EventOnUpdateMsgConfirmButtonClick = null;
        EventOnRedownloadCorfirmButtonClick = null;
        EventOnServerAnnoucementConfirmButtonClick = null;
    }

    /// <summary>
    /// Shows the panel named mode and hides the others.
    /// </summary>
    public void SwitchMode(string mode)
    {
        foreach (GameObject panel in _modePanels)
        {
            // A mode that matches no panel's name hides every panel.
            panel.SetActive(panel.name == mode);
        }
    }

    public void SetVersion(string version)
    {
        VersionLabel.text = version;
    }

    public void SetLoginMsg(string msg)
    {
        LoginMsgLabel.text = msg;
    }

    public void SetReconnectMsg(string msg)
    {
        ReconnectMsgLabel.text = msg;
    }

    public void SetUpdateSize(long byteCount)
    {
        // Shown in kilobytes with one decimal: 1536 bytes gives "1.5 KB".
        UpdateSizeLabel.text = string.Format("{0:F1} KB", byteCount / 1024.0);
    }

    public void SetUpdateMsg(string msg)
    {
        UpdateMsgLabel.text = msg;
    }

    public void SetUpdateProcess(float process)
    {
        // NGUI's progress bar takes a fraction from 0 to 1.
        UpdateProgressBar.value = process;
    }

    public void SetUpdateSpeed(float kiloBytesPerSecond)
    {
        // The speed is shown with one decimal: 12.34 gives "12.3 KB/s".
        UpdateSpeedLabel.text = string.Format("{0:F1} KB/s", kiloBytesPerSecond);
    }

    public void SetLoginServerName(string serverName)
    {
        LoginServerNameLabel.text = serverName;
    }

    /// <summary>
    /// No account yet: the register button stands where the account name would.
    /// </summary>
    public void SetRegisterButtonActive()
    {
        AccountNameButton.gameObject.SetActive(false);
        RegisterButton.gameObject.SetActive(true);
    }

    public void SetLoginAccountName(string accountName)
    {
        AccountNameLabel.text = accountName;
        // Showing an account name hides the register button, the reverse of
        // SetRegisterButtonActive.
        AccountNameButton.gameObject.SetActive(true);
        RegisterButton.gameObject.SetActive(false);
    }

    public void HideAccountNameButton()
    {
        // The register button is left as it is.
        AccountNameButton.gameObject.SetActive(false);
    }

    public void ShowBaidu91EventButton(bool show)
    {
        Baidu91EventButton.gameObject.SetActive(show);
    }

    /// <summary>
    /// The list's common announcement first, then the server's own.
    /// </summary>
    public void SetServerAnnouncement(ServerListItem server, string commonAnnouncement)
    {
        List<string> lines = new List<string>();
        // Empty parts are skipped, so no blank line appears. With both parts set the label holds
        // them joined by one newline; with only the server's own it holds that text alone.
        if (!string.IsNullOrEmpty(commonAnnouncement))
        {
            lines.Add(commonAnnouncement);
        }
        // server is read without a null check, so it must not be null.
        if (!string.IsNullOrEmpty(server.Announcement))
        {
            lines.Add(server.Announcement);
        }
        ServerAnnouncementLabel.text = string.Join("\n", lines.ToArray());
    }

    public void SetAccountInput(string account)
    {
        AccountInput.value = account;
    }

    public void SetPasswardInput(string password)
    {
        PasswardInput.value = password;
    }

    public string GetAccountInput()
    {
        return AccountInput.value;
    }

    public string GetPasswardInput()
    {
        return PasswardInput.value;
    }

    /// <summary>
    /// The two servers last logged in to (either may be null, and is then hidden), and one item per
    /// server of the list, made from the ServerItem template.
    /// </summary>
    public void UpdateServerList(ServerListItem recentServer1, ServerListItem recentServer2, List<ServerListItem> serverList)
    {
        // The recent slots are fixed objects, not clones, so they are only refilled and shown or
        // hidden.
        SetServerItem(RecentServer1, recentServer1);
        SetServerItem(RecentServer2, recentServer2);

        foreach (GameObject item in _serverItems)
        {
            // Each call rebuilds the list from scratch and forgets the previous rows.
            Destroy(item);
        }
        _serverItems.Clear();
        for (int i = 0; i < serverList.Count; ++i)
        {
            GameObject item = (GameObject)Instantiate(ServerItem.gameObject);
            // Rows are named by server id: ServerId 7 gives "Server7".
            item.name = "Server" + serverList[i].ServerId;
            item.transform.parent = ServerGrid.transform;
            // Reparenting keeps the clone's world scale, which can leave an odd local scale under
            // the grid. Setting it to one sizes the row by the grid.
            item.transform.localScale = Vector3.one;
            SetServerItem(item.GetComponent<LoginServerListItemUIController>(), serverList[i]);
            _serverItems.Add(item);
        }
        ServerGrid.Reposition();
    }

    private void SetServerItem(LoginServerListItemUIController itemCtrl, ServerListItem server)
    {
        // A null server hides its slot and returns early, leaving the slot's old name and handler
        // in place.
        itemCtrl.gameObject.SetActive(server != null);
        if (server == null)
        {
            return;
        }
        itemCtrl.SetServerName(server.ServerName);
        itemCtrl.SwitchMode(server);
        // The recent slots are refilled on every UpdateServerList call, so their context is
        // cleared before the new handler is added.
        itemCtrl.ClearContext();
        // The row's controller is passed on unchanged, so the subscriber learns from it which
        // server was picked.
        itemCtrl.EventOnSeverListItemButtonClick += ctrl =>
        {
            if (EventOnServerItemButtonClick != null)
            {
                EventOnServerItemButtonClick(ctrl);
            }
        };
    }

    private static void OnClick(UIButton button, Action action)
    {
        // The clicked GameObject is dropped; each action already knows its button.
        UIEventListener.Get(button.gameObject).onClick += go => action();
    }

    private static void Raise(Action evt)
    {
        // A click with no subscriber does nothing.
        if (evt != null)
        {
            evt();
        }
    }
}
