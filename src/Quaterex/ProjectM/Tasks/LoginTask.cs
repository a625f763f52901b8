/*
 * Drives the game's startup login screen as a UI task. Once the login layer loads, it either
 * checks for and downloads data updates or fetches only the server list, then shows a
 * waiting-for-login view for one chosen server. OnTick polls the download manager and reacts to
 * each state change, and the button handlers switch the controller between named modes such as
 * "LoginMsg", "ServerList", "LoginInput" and "ReconnectMsg". Entering the game goes either through
 * the platform SDK login chain or straight to StartGameLogin, which initializes the client,
 * subscribes network events and sends an auth-token login. When the player's initialization notice
 * arrives, the task stops itself and starts the opening or main scene task; PlayerPrefs keep the
 * selected server, the last two login servers and the account name between runs.
 */
namespace Quaterex.ProjectM.Tasks
{
    using System;
    using System.Collections.Generic;
    using Quaterex.ProjectM.Core;
    using Quaterex.ProjectM.LogicData;
    using Quaterex.ProjectM.Protocol;
    using Quaterex.ProjectM.SDK;
    using UnityEngine;

    /// <summary>
    /// 游戏启动时的登陆界面
    /// </summary>
    internal class LoginTask : UITaskBase
    {
        /// <summary>
        /// Server the next login goes to. ShowWaitForLoginUI or a server list click sets it; the
        /// entry checks, the auth login and the last-login bookkeeping read it, and it is handed to
        /// GameClient once the player is initialized.
        /// </summary>
        private ServerListItem _loginServer;

        /// <summary>
        /// Account name for the login. It is loaded from PlayerPrefs, typed into the login input,
        /// or set to the uid the SDK returns; when it is empty, the enter-game button opens the
        /// login input mode instead of logging in.
        /// </summary>
        private string _userId;
        /// <summary>
        /// Used only to build a fake auth token when StartGameLogin gets no token.
        /// </summary>
        private string _passwd;

        /// <summary>
        /// While true, OnTick drives the download manager and reacts to its states. It is cleared
        /// on any download error and whenever the waiting-for-login view is shown.
        /// </summary>
        private bool _checkAndUpdating;
        /// <summary>
        /// Download state recorded at the previous tick, so OnTick can tell which phase the manager
        /// was in before the current Tick call; it starts at the enum's default value.
        /// </summary>
        private QuaterexDownloadManager.StateId _oldDownloadState;
        /// <summary>
        /// Result of the last config MD5 notice, read by OnPlayerInitEndNtf; it stays false until a
        /// successful notice arrives.
        /// </summary>
        private bool _configMd5CheckResult;

        /// <summary>
        /// PlayerPrefs keys. LastLoginServerId and LastLoginServerIdSecond hold the two most recent
        /// servers logged into, newest first, while SelectServerId is written whenever the waiting
        /// view is shown.
        /// </summary>
        static string strPrefKeyForSelectServerId = "SelectServerId";
        static string strPrefKeyForLastLoginServerId = "LastLoginServerId";
        static string strPrefKeyForLastLoginServerIdSecond = "LastLoginServerIdSecond";
        static string strPrefKeyForAccountName = "AccountName";
        static string strPrefKeyForPassword = "Password";
        #region 接口函数，供其他模块调用

        /// <summary>
        /// 返回到登陆界面
        /// </summary>
        public static void ReturnToLogin()
        {
            // Starts a fresh login task with no setup callback, then clears the client state left
            // from the game.
            UITaskManager.Instance.StartUITask<LoginTask>(typeof(LoginTask).Name, null);
            GameClient.instance.ClearForReturnToLogin();
        }
        #endregion

        public LoginTask() : base("LoginTask")
        {
        }

        #region 基础接口

        /// <summary>
        /// Subscribes to the three SDK login events for the task's lifetime; OnStop removes the
        /// same three handlers, so each start is balanced by a stop.
        /// </summary>
        protected override bool OnStart()
        {
            Debug.Log("LoginTask::OnStart");

            SDKManager.instance.EventOnSDKLoginEnd += OnSDKLoginEnd;
            SDKManager.instance.EventOnLoginAgentLoginEnd += OnLoginAgentLoginEnd;
            SDKManager.instance.EventOnLeavePlatform += OnSDKLeavePlatform;
            
            return base.OnStart();
        }

        /// <summary>
        /// Removes the network handlers, clears the controller context, takes the UI layer off the
        /// scene stack, destroys it and drops the SDK handlers. Since OnPlayerInitEndNtf calls
        /// Stop, the network and SDK handlers are gone before the next task starts.
        /// </summary>
        protected override void OnStop()
        {
            Debug.Log("LoginTask::OnStop");

            UnregisterNetEvent();
            _uiCtrl.ClearContext();

            // 清理资源
            SceneManager sceneMgr = SceneManager.instance;

            sceneMgr.RemoveFromStack(_uiLayer);
            SceneManager.instance.DestroyLayer(_uiLayer.name);

            // 关闭 SDK 事件监听
            SDKManager.instance.EventOnSDKLoginEnd -= OnSDKLoginEnd;
            SDKManager.instance.EventOnLoginAgentLoginEnd -= OnLoginAgentLoginEnd;
            SDKManager.instance.EventOnLeavePlatform -= OnSDKLeavePlatform;
        }

        /// <summary>
        /// Finds or creates the "LoginUI" screen layer and chains the callback passed in to the
        /// layer's events.
        /// </summary>
        protected override void StartLoadLayerRes(ScreenLayerDelegate OnLayerLoadFinished)
        {
            _uiLayer = SceneManager.instance.FindOrCreateLayer("LoginUI", ScreenLayerType.UI, ResourcePathHelper.GetResPath("LoginUI"));
            _uiLayer.events += OnLayerLoadFinished;
        }

        protected override void OnLoadResComplete()
        {
            // The layer goes onto the scene stack before the controller lookup; OnStop removes it
            // again.
            SceneManager.instance.PushStack(_uiLayer);

            // The search includes inactive children. If none is found, the method returns here
            // with no handlers wired and no update or server list started.
            LoginUIController[] uiControllerList = _uiLayer.GetComponentsInChildren<LoginUIController>(true);
            if (uiControllerList.Length == 0)
            {
                Debug.LogError("Can't find LoginUIController");
                return;
            }

            // Only the first controller found is used. Every login UI button event is routed to a
            // handler below, and all of them except the server item click ignore input while it is
            // blocked or while the task is not running.
            _loginUICtrl = uiControllerList[0];
            _loginUICtrl.EventOnReconnectButtonClick += OnReconnectButtonClick;
            _loginUICtrl.EventOnEnterGameButtonClick += OnEnterGameButtonClick;
            _loginUICtrl.EventOnRegisterButtonClick += OnRegisterButtonClick;
            _loginUICtrl.EventOnSelectServerButtonClick += OnSelectServerButtonClick;
            _loginUICtrl.EventOnServerItemButtonClick += OnServerItemButtonClick;
            _loginUICtrl.EventOnAccountNameButtonClick += OnAccountNameButtonClick;

            _loginUICtrl.EventOnSeverListCloseButtonClick += OnSeverListCloseButtonClick;

            _loginUICtrl.EventOnLoginInputCloseButtonClick += OnLoginInputCloseButtonClick;
            _loginUICtrl.EventOnLoginInputLoginButtonClick += OnLoginInputLoginButtonClick;
            _loginUICtrl.EventOnLoginInputRegisterButtonClick += OnLoginInputRegisterButtonClick;

            _loginUICtrl.EventOnRegisterCloseButtonClick += OnRegisterCloseButtonClick;
            _loginUICtrl.EventOnRegisterAndLoginButtonClick += OnRegisterAndLoginButtonClick;
            _loginUICtrl.EventOnUpdateMsgCancelButtonClick += OnUpdateMsgCancelButtonClick;
            _loginUICtrl.EventOnUpdateMsgConfirmButtonClick += OnUpdateMsgConfirmButtonClick;
            _loginUICtrl.EventOnRedownloadCorfirmButtonClick += OnRedownloadCorfirmButtonClick;

            _loginUICtrl.EventOnServerAnnoucementConfirmButtonClick += OnServerAnnoucementConfirmButtonClick;

            // 预置页面默认显示
            _loginUICtrl.ShowBaidu91EventButton(false);

            // Fills the view with empty dynamic data and lets input through before any mode is
            // chosen below.
            UpdateDynamicDataToView(string.Empty);
            UnblockUIInput();

            // Shows the client version from preferences, the same string OnTick compares with the
            // downloaded version.
            _loginUICtrl.SetVersion(GameClient.instance.preferences.ClientVersion);

            AudioManager.Instance.PlayBackGroundMusic(GameClient.instance.preferences.StrMainSceneBackground);
            
            // 使用本地Patch资源
            if (GameClient.instance.preferences.SkipUpdatePatchFiles)
            {               
                // 使用特定服务器地址
                if (GameClient.instance.preferences.UsePrefIPPort)
                {
                    // With local patch files and a preset server address, the download step is
                    // skipped and the fixed server from preferences is shown at once.
                    ShowWaitForLoginUIWithSetting();
                    return;
                }

                // Otherwise only the server list is downloaded. Setting the flag lets OnTick watch
                // the DownloadServerList state until the list is ready or fails.
                _checkAndUpdating = true;
                _loginUICtrl.SwitchMode("LoginMsg");
                _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                QuaterexDownloadManager.Instance.StartDownloadServerList();
            }
            else
            {
                // Without the skip flag, a full update check runs first, and the server list
                // follows only after the data is complete.
                StartCheckAndUpdate();
            }
        }

        /// <summary>
        /// Both overrides return false, so the base class neither reloads dynamic resources nor
        /// refreshes the dynamic data cache for this task.
        /// </summary>
        protected override bool IsNeedReloadDynamicRes()
        {
            return false;
        }

        protected override bool IsNeedUpdateDynamicDataCache()
        {
            return false;
        }

        /// <summary>
        /// Initializes the download manager with the root URL from preferences, starts the check
        /// and lets OnTick follow the states from there. The reconnect button also calls this, so a
        /// retry restarts the whole check.
        /// </summary>
        private void StartCheckAndUpdate()
        {
            _checkAndUpdating = true;
            QuaterexDownloadManager.Instance.Initlize(GameClient.instance.preferences.DownloadRootURL);
            QuaterexDownloadManager.Instance.StartDownload();
            DataEyeManger.instance.OnEvent("StartCheckAndUpdate");
            _loginUICtrl.SwitchMode("LoginMsg");
            _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrCheckingForUpdate);
        }

        /// <summary>
        /// Each tick advances the download manager once, switches on the state it had before this
        /// tick and inspects the state it has now, so each case handles moves out of one phase. For
        /// example, if the state was DownloadMD5ListFile and this Tick moves it to
        /// WaitForStartDownLoadDataFiles, the first group shows the update size and asks for
        /// confirmation. On the next tick the previous state is WaitForStartDownLoadDataFiles, and
        /// only a move to DownLoadDataFiles or DataUpdateComplete changes the view.
        /// </summary>
        protected override bool OnTick()
        {
            if (_checkAndUpdating)
            {
                QuaterexDownloadManager.Instance.Tick();

                // The old value must be read before it is overwritten; swapping these two lines
                // would make the previous and current states equal on every tick.
                QuaterexDownloadManager.StateId preState = _oldDownloadState;
                _oldDownloadState = QuaterexDownloadManager.Instance.State;

                switch (preState)
                {
                    case QuaterexDownloadManager.StateId.None:
                    case QuaterexDownloadManager.StateId.Inited:
                    case QuaterexDownloadManager.StateId.DownloadMD5ForMD5File:
                    case QuaterexDownloadManager.StateId.DownloadMD5ListFile:
                        {
                            // Any error in the check phase ends polling and offers a reconnect;
                            // the break leaves the whole switch, not only the block.
                            if (QuaterexDownloadManager.Instance.ErrCode != QuaterexDownloadManager.ErrorId.None)
                            {
                                Debug.LogError("QuaterexDownloadManager.Instance.ErrCode = " + QuaterexDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrCheckingForUpdateFail);
                                _checkAndUpdating = false;
                                break;
                            }

                            // Data files are pending, so their total byte size is shown and the
                            // task waits for the confirm or cancel button instead of downloading
                            // straight away.
                            if (QuaterexDownloadManager.Instance.State == QuaterexDownloadManager.StateId.WaitForStartDownLoadDataFiles)
                            {
                                _loginUICtrl.SwitchMode("UpdateConfirmMsg");
                                _loginUICtrl.SetUpdateSize(QuaterexDownloadManager.Instance.ByteWaitForDownload);
                                DataEyeManger.instance.OnEvent("WaitForStartDownLoadDataFiles");
                            }
                            else if (QuaterexDownloadManager.Instance.State == QuaterexDownloadManager.StateId.DataUpdateComplete)
                            {
                                // A downloaded client version that differs from the installed one
                                // shows the redownload prompt. Polling stays on, but the next tick
                                // starts in DataUpdateComplete, which does nothing.
                                if (string.Compare(QuaterexDownloadManager.Instance.GetDownloadClientVersion(), GameClient.instance.preferences.ClientVersion) != 0)
                                {
                                    _loginUICtrl.SwitchMode("RedownloadMsg");
                                }
                                else
                                {
                                    // 使用特定服务器地址
                                    if (GameClient.instance.preferences.UsePrefIPPort)
                                    {
                                        // A preset server skips the server list, and the early
                                        // return skips only the final return of the tick.
                                        ShowWaitForLoginUIWithSetting();
                                        return true;
                                    }

                                    // Versions match, so the server list download starts; its
                                    // result is handled in the DownloadServerList case on later
                                    // ticks.
                                    DataEyeManger.instance.OnEvent("StartDownloadServerListAfterUpdate");
                                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                                    QuaterexDownloadManager.Instance.StartDownloadServerList();
                            }
                        }
                    }
                        break;
                    // Covers both waiting for the user's confirmation and the running download.
                    // Once data is complete, the same error, version and preset-server handling as
                    // the check phase applies.
                    case QuaterexDownloadManager.StateId.WaitForStartDownLoadDataFiles:
                    case QuaterexDownloadManager.StateId.DownLoadDataFiles:
                        {
                            if (QuaterexDownloadManager.Instance.ErrCode != QuaterexDownloadManager.ErrorId.None)
                            {
                                Debug.LogError("QuaterexDownloadManager.Instance.ErrCode = " + QuaterexDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingDataFilesFail);
                                _checkAndUpdating = false;
                                break;
                            }

                            if (QuaterexDownloadManager.Instance.State == QuaterexDownloadManager.StateId.DataUpdateComplete)
                            {
                                if (string.Compare(QuaterexDownloadManager.Instance.GetDownloadClientVersion(), GameClient.instance.preferences.ClientVersion) != 0)
                                {
                                    _loginUICtrl.SwitchMode("RedownloadMsg");
                                }
                                else
                                {
                                    // 使用特定服务器地址
                                    if (GameClient.instance.preferences.UsePrefIPPort)
                                    {
                                        ShowWaitForLoginUIWithSetting();
                                        return true;
                                    }

                                    DataEyeManger.instance.OnEvent("StartDownloadServerListAfterUpdate");
                                    _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                                    QuaterexDownloadManager.Instance.StartDownloadServerList();
                            }
                        }
                            else if (QuaterexDownloadManager.Instance.State == QuaterexDownloadManager.StateId.DownLoadDataFiles)
                        {
                            _loginUICtrl.SwitchMode("Updateing");
                            _loginUICtrl.SetUpdateMsg(GameClient.instance.preferences.StrDownloadingDataFiles);
                            // Progress is finished bytes plus those in flight over the total
                            // pending; for example, 3,000,000 done and 500,000 in flight out of
                            // 7,000,000 gives 0.5. Multiplying by 1.0f forces floating-point
                            // division.
                            float process = (QuaterexDownloadManager.Instance.ByteDownloaded + QuaterexDownloadManager.Instance.ByteDownloading) * 1.0f / QuaterexDownloadManager.Instance.ByteWaitForDownload;
                            _loginUICtrl.SetUpdateProcess(process);

                            _loginUICtrl.SetUpdateSpeed(QuaterexDownloadManager.Instance.GetDataFilesDownLoadSpeed());
                        }
                    }
                        break;
                    // DataUpdateComplete and DownloadServerListOk act as end states here; a tick
                    // that starts in either changes nothing.
                    case QuaterexDownloadManager.StateId.DataUpdateComplete:
                        break;
                    case QuaterexDownloadManager.StateId.DownloadServerList:
                        {
                            if (QuaterexDownloadManager.Instance.ErrCode != QuaterexDownloadManager.ErrorId.None)
                            {
                                Debug.LogError("QuaterexDownloadManager.Instance.ErrCode = " + QuaterexDownloadManager.Instance.ErrCode);
                                _loginUICtrl.SwitchMode("ReconnectMsg");
                                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingServerListFail);
                                _checkAndUpdating = false;
                                break;
                            }

                            if (QuaterexDownloadManager.Instance.State == QuaterexDownloadManager.StateId.DownloadServerListOk)
                            {
                                // GetInt without a default returns 0 when the key is missing, so a
                                // first run looks up server id 0 and falls back to the recommended
                                // server when no item comes back.
                                int lastLoginServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId);

                                ServerListItem firstServer = QuaterexDownloadManager.Instance.GetServerListItem(lastLoginServerId);
                                if (firstServer == null)
                                {
                                    firstServer = QuaterexDownloadManager.Instance.GetRecommendServerListItem();
                                }

                                // With neither a last nor a recommended server there is nothing to
                                // log into, so the failure is reported the same way as a failed
                                // list download.
                                if (firstServer == null)
                                {
                                    Debug.LogError("GetFirstServerListItem = null");
                                    _loginUICtrl.SwitchMode("ReconnectMsg");
                                    _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrDownloadingServerListFail);
                                    _checkAndUpdating = false;
                                    break;
                                }

                                // Showing the waiting view also clears the polling flag, which
                                // ends OnTick's work.
                                ShowWaitForLoginUI(firstServer);
                            }
                        }
                        break;
                    case QuaterexDownloadManager.StateId.DownloadServerListOk:
                        break;

                    default:
                        break;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Stops polling, makes the given server the login target and saves its id as the selected
        /// server. It then loads the stored account name and password; since StartGameLogin always
        /// stores an empty password, the password read here is empty after any login through it.
        /// With no stored account the register button is shown, otherwise the account name, and the
        /// account name button is hidden when a platform SDK handles login.
        /// </summary>
        private void ShowWaitForLoginUI(ServerListItem server)
        {
            _checkAndUpdating = false;
            _loginServer = server;

            PlayerPrefs.SetInt(strPrefKeyForSelectServerId, _loginServer.ServerId);
            PlayerPrefs.Save();

            _userId = PlayerPrefs.GetString(strPrefKeyForAccountName);
            _passwd = PlayerPrefs.GetString(strPrefKeyForPassword);

            _loginUICtrl.SwitchMode("WaitForLogin");
            _loginUICtrl.SetLoginServerName(_loginServer.ServerName);

            if (string.IsNullOrEmpty(_userId))
            {
                _loginUICtrl.SetRegisterButtonActive();
            }
            else
            {
                _loginUICtrl.SetLoginAccountName(_userId);
            }

            // 如果是在 91 上需要隐藏账户选项
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                _loginUICtrl.HideAccountNameButton();
            }
        }

        /// <summary>
        /// Builds a server entry from the IP and port in preferences, with id 1 and state
        /// OpenedNew. The enter-game check accepts that state, and id 1 is what gets saved as the
        /// selected server and, after a successful login, in the last-login history.
        /// </summary>
        private void ShowWaitForLoginUIWithSetting()
        {
            ServerListItem settingServer = new ServerListItem();
            settingServer.ServerId = 1;
            settingServer.IP = GameClient.instance.preferences.ServerIP;
            settingServer.Port = GameClient.instance.preferences.ServerPort;
            settingServer.ServerName = "TestServer";
            settingServer.State = ServerListItem.ServerListItemState.OpenedNew;

            ShowWaitForLoginUI(settingServer);
        }

        #region 按钮时间处理
        /// <summary>
        /// Retries the same way OnLoadResComplete starts: preset server, server list only, or full
        /// update check, chosen by the same two preference flags.
        /// </summary>
        private void OnReconnectButtonClick()
        {
            Debug.Log("LoginTask::OnReconnectButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // 使用本地Patch资源
            if (GameClient.instance.preferences.SkipUpdatePatchFiles)
            {
                // 使用特定服务器地址
                if (GameClient.instance.preferences.UsePrefIPPort)
                {
                    ShowWaitForLoginUIWithSetting();
                    return;
                }

                DataEyeManger.instance.OnEvent("StartDownloadServerList");
                _checkAndUpdating = true;
                _loginUICtrl.SwitchMode("LoginMsg");
                _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrDownloadingServerList);
                QuaterexDownloadManager.Instance.StartDownloadServerList();
            }
            else
            {
                StartCheckAndUpdate();
            }
        }

        private void OnEnterGameButtonClick()
        {
            Debug.Log("LoginTask::OnEnterGameButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // The login target stays null until ShowWaitForLoginUI or a server click sets it, so a
            // click before then does nothing beyond the sound.
            if (_loginServer == null)
            {
                return;
            }

            string strConmmonAnnoncement = QuaterexDownloadManager.Instance.GetCommonServerListAnnouncement();
            // If either the common announcement or the server's own announcement has text, the
            // announcement mode is shown first, and its confirm button continues into
            // OnEnterGameButtonClickImpl.
            if (string.IsNullOrEmpty(strConmmonAnnoncement) && string.IsNullOrEmpty(_loginServer.Announcement))
            {
                OnEnterGameButtonClickImpl();
                return;
            }

            _loginUICtrl.SwitchMode("ServerAnnouncement");
            _loginUICtrl.SetServerAnnouncement(_loginServer, strConmmonAnnoncement);
        }

        /// <summary>
        /// Shared by a direct click and the announcement confirm button. Only the three Opened
        /// states pass; NotOpen, OpenForTest and any other value return the view to WaitForLogin
        /// without logging in.
        /// </summary>
        private void OnEnterGameButtonClickImpl()
        {
            if (_loginServer == null)
            {
                return;
            }

            switch (_loginServer.State)
            {
                case ServerListItem.ServerListItemState.OpenedNew:
                case ServerListItem.ServerListItemState.OpenedNormal:
                case ServerListItem.ServerListItemState.OpenedFull:
                    break;

                case ServerListItem.ServerListItemState.NotOpen:
                case ServerListItem.ServerListItemState.OpenForTest:
                default:
                    _loginUICtrl.SwitchMode("WaitForLogin");
                    return;
            }

            // 是否使用91行为数据统计
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                // With a platform SDK, input is blocked and the SDK login starts; the chain
                // continues in OnSDKLoginEnd and then OnLoginAgentLoginEnd. If the SDK is not
                // initialized, only an error is logged and the click has no effect.
                if (SDKManager.instance.Inited)
                {
                    Debug.Log(string.Format("LoginTask:StartSDKLogin {0}", DateTime.Now));
                    BlockUIInput();
                    SDKManager.instance.StartSDKLogin();
                }
                else
                {
                    Debug.LogError("LoginTask::OnEnterGameButtonClick !SDKManager.instance.Inited");
                }
            }
            else
            {
                // Without an SDK, an empty account opens the input form, whose login button then
                // calls StartGameLogin with the typed values.
                if (string.IsNullOrEmpty(_userId))
                {
                    _loginUICtrl.SwitchMode("LoginInput");
                    return;
                }

                StartGameLogin();
            }
        }

        private void OnRegisterButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // With a platform SDK, registering makes the same SDK login call as entering the game
            // but does not block input first; without one, the register form is shown.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                if (SDKManager.instance.Inited)
                {
                    SDKManager.instance.StartSDKLogin();
                }
                else
                {
                    Debug.LogError("LoginTask::OnRegisterButtonClick !SDKManager.instance.Inited");
                }
            }
            else
            {
                _loginUICtrl.SwitchMode("Register");
            }
        }

        private void OnSelectServerButtonClick()
        {
            Debug.Log("LoginTask::OnSelectServerButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            // Ignored when a preset server address is in use, since the server list was never
            // downloaded on that path.
            if (GameClient.instance.preferences.UsePrefIPPort)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Missing history keys default to -1 here, while OnTick uses 0. The two recent servers
            // and the full downloaded list go to the controller.
            int recommendServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId, -1);
            int recommendServerIdSecond = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerIdSecond, -1);

            ServerListItem recommendServer = QuaterexDownloadManager.Instance.GetServerListItem(recommendServerId);
            ServerListItem recommendServerSecond = QuaterexDownloadManager.Instance.GetServerListItem(recommendServerIdSecond);
            List<ServerListItem> serverList = QuaterexDownloadManager.Instance.DownloadedServerListInfo.ServerItemList;

            _loginUICtrl.SwitchMode("ServerList");
            _loginUICtrl.UpdateServerList(recommendServer, recommendServerSecond, serverList);
        }

        private void OnServerItemButtonClick(LoginServerListItemUIController loginServerUIController)
        {
            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);
            Debug.Log("LoginTask :: OnServerButtonClick");

            // The chosen entry becomes the login target, but it reaches PlayerPrefs only through
            // the last-login history after a successful login. Both log branches print the same
            // field.
            ServerListItem serverItem = loginServerUIController.mServerListItem;
            if (string.IsNullOrEmpty(serverItem.Announcement))
            {
                Debug.Log("LoginTask :: OnServerButtonClick : ConmmenAnnoncement: " + serverItem.Announcement);
            }
            else
            {
                Debug.Log("LoginTask :: OnServerButtonClick : ServerAnnoncement: " + serverItem.Announcement);
            }

            _loginServer = serverItem;
            _loginUICtrl.SetLoginServerName(_loginServer.ServerName);
            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnAccountNameButtonClick()
        {
            Debug.Log("LoginTask::OnAccountNameLabelClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // With an SDK, the account switch is left to the SDK and input stays blocked until one
            // of the SDK callbacks here unblocks it.
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                if (SDKManager.instance.Inited)
                {
                    BlockUIInput();
                    SDKManager.instance.SwitchAccount();
                }
                else
                {
                    Debug.LogError("LoginTask::OnAccountNameButtonClick !SDKManager.instance.Inited");
                }
            }
            else
            {
                // Without an SDK, the login form opens prefilled with the current account and
                // password.
                _loginUICtrl.SwitchMode("LoginInput");
                _loginUICtrl.SetAccountInput(_userId);
                _loginUICtrl.SetPasswardInput(_passwd);
            }
        }

        private void OnSeverListCloseButtonClick()
        {
            Debug.Log("LoginTask::OnSeverListCloseButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnLoginInputCloseButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputCloseButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnLoginInputLoginButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputLoginButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            // Takes the typed account and password as they are, empty values included, and starts
            // the login.
            _userId = _loginUICtrl.GetAccountInput();
            _passwd = _loginUICtrl.GetPasswardInput();
            StartGameLogin();
        }

        private void OnLoginInputRegisterButtonClick()
        {
            Debug.Log("LoginTask::OnLoginInputRegisterButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);

            _loginUICtrl.SwitchMode("Register");
        }

        private void OnRegisterCloseButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterCloseButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            _loginUICtrl.SwitchMode("WaitForLogin");
        }

        private void OnRegisterAndLoginButtonClick()
        {
            Debug.Log("LoginTask::OnRegisterAndLoginButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
               return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrFunctionButtonSound);
        }

        private void OnUpdateMsgCancelButtonClick()
        {
            Debug.Log("LoginTask::OnUpdateMsgCancelButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCancelButtonSound);

            // 已经确定目前游戏运行中，弃用更新
            Debug.LogError("UnityEngine.Application.Quit");
            // Declining the data update quits the application.
            Application.Quit();
        }

        private void OnUpdateMsgConfirmButtonClick()
        {
            Debug.Log("LoginTask::OnUpdateMsgConfirmButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Shows the progress view at zero before starting the data file download. OnTick then
            // sees the move to DownLoadDataFiles and keeps the progress and speed current.
            _loginUICtrl.SwitchMode("Updateing");
            _loginUICtrl.SetUpdateMsg(GameClient.instance.preferences.StrDownloadingDataFiles);
            _loginUICtrl.SetUpdateProcess(0.0f);
            _loginUICtrl.SetUpdateSpeed(QuaterexDownloadManager.Instance.GetDataFilesDownLoadSpeed());
            DataEyeManger.instance.OnEvent("StartDownloadDataFiles");
            QuaterexDownloadManager.Instance.StartDownloadDataFiles();
        }

        private void OnRedownloadCorfirmButtonClick()
        {
            Debug.Log("LoginTask::OnRedownloadCorfirmButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // 原来重新下载安装包不正常退出
            if (SDKManager.instance.GotoRedownloadPackage())
            {
                // Quits only when the SDK reports that it went to the package download; on false,
                // the app stays on the redownload prompt.
                Application.Quit();            
            }
        }

        private void OnServerAnnoucementConfirmButtonClick()
        {
            Debug.Log("LoginTask::OnServerAnnoucementConfirmButtonClick");

            if (_blockUIInput || state != TaskState.Running)
            {
                return;
            }

            AudioManager.Instance.PlaySound(GameClient.instance.preferences.StrCommonButtonSound);

            // Continues the entry that OnEnterGameButtonClick paused to show the announcement.
            OnEnterGameButtonClickImpl();
        }

        private void OnBaidu91EventButtonClick()
        {
            Application.OpenURL("http://m.18183.com/ppjh/?=18183");
        }
        #endregion

        /// <summary>
        /// Blocks input, saves the account name, clears any stored password and shows the
        /// initializing message, then runs the rest 30 ticks later through ExecAfterTicks. The
        /// deferred step captures authToken, so the value passed here is the one used when it runs.
        /// </summary>
        protected void StartGameLogin(string authToken = null)
        {
            Debug.Log(string.Format("LoginTask.StartGameLogin t={0}", DateTime.Now));
            BlockUIInput();

            // 记录这个玩家的id
            PlayerPrefs.SetString(strPrefKeyForAccountName, _userId);
            // The password is not kept; one kept before is cleared.
            PlayerPrefs.SetString(strPrefKeyForPassword, string.Empty);
            PlayerPrefs.Save();

            _loginUICtrl.SwitchMode("LoginMsg");
            _loginUICtrl.SetLoginMsg(GameClient.instance.preferences.StrInitlizeForGameStart);
            ExecAfterTicks(() =>
                {
                    // If client initialization fails, the reconnect mode is shown and input
                    // unblocked; no network handlers have been added at that point.
                    if (GameClient.instance.InitlizeForGameStart() == false)
                    {
                        Debug.LogError("InitlizeForGameStart fail");
                        _loginUICtrl.SwitchMode("ReconnectMsg");
                        _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrInitlizeForGameStartFail);
                        UnblockUIInput();
                        return;
                    }
                    
                    // Network handlers are added only after initialization succeeds, and OnStop
                    // removes them.
                    RegisterNetEvent();
                    Debug.Log(string.Format("LoginTask.StartGameLogin InitlizeForGameStart end t={0}", DateTime.Now));

                    _loginUICtrl.SetLoginMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("LoginUI_Connecting", string.Empty).Value);
                    // The SDK path passes the token from OnLoginAgentLoginEnd; the direct path
                    // passes none, so a fake token is built from the account and password.
                    if (string.IsNullOrEmpty(authToken))
                    {
                        authToken = GameClient.instance.playerContext.CreateFakeAuthToken(_userId, _passwd);
                    }
                    // Connects to the chosen server's IP and port; the outcome arrives through
                    // OnLoginByAuthTokenAck or one of the connection failure handlers.
                    GameClient.instance.playerContext.StartGameAuthLogin(_loginServer.IP, _loginServer.Port, authToken);
                }, 30);
        }

        private void RegisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected += OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail += OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail += OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail += OnSendDataFail;

            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck += OnLoginByAuthTokenAck;
            GameClient.instance.playerContext.EventOnConfigDataMD5Ntf += OnConfigDataMD5Ntf;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf += OnPlayerInitEndNtf;
        }

        private void UnregisterNetEvent()
        {
            GameClient.instance.playerContext.EventOnDisconnected -= OnDisconnected;
            GameClient.instance.playerContext.EventOnConnectFail -= OnConnectFail;
            GameClient.instance.playerContext.EventOnRecvDataFail -= OnRecvDataFail;
            GameClient.instance.playerContext.EventOnSendDataFail -= OnSendDataFail;

            GameClient.instance.playerContext.EventOnLoginByAuthTokenAck -= OnLoginByAuthTokenAck;
            GameClient.instance.playerContext.EventOnConfigDataMD5Ntf -= OnConfigDataMD5Ntf;
            GameClient.instance.playerContext.EventOnPlayerInitEndNtf -= OnPlayerInitEndNtf;
        }

        /// <summary>
        /// On a zero result, player info is requested, and input stays blocked while waiting for
        /// OnPlayerInitEndNtf; if the send fails, the reconnect mode is shown and input unblocked.
        /// Any other result unblocks input and shows a reconnect message matched to the code.
        /// </summary>
        private void OnLoginByAuthTokenAck(int result)
        {
            Debug.Log(string.Format("LoginTask.OnLoginByAuthTokenAck t={0}", DateTime.Now));
            if (result == 0)
            {
                _loginUICtrl.SwitchMode("LoginMsg");
                _loginUICtrl.SetLoginMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("AuthLoginOk", string.Empty).Value);

                PlayerInfoReq msgPlayerInfoReq = new PlayerInfoReq();
                if (!GameClient.instance.serverConnection.SendMessage(msgPlayerInfoReq))
                {
                    _loginUICtrl.SwitchMode("ReconnectMsg");
                    _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("SendMessageFail", string.Empty).Value);
                    UnblockUIInput();
                    Debug.LogError("SendMessage PlayerInfoReq fail");
                    return;
                }

                // Keeps the last two distinct servers. With last 3 and a login to 5, last becomes
                // 5 and second becomes 3; logging into 3 again with last 3 changes nothing; with
                // no history, only the last slot is set.
                int lastLoginServerId = PlayerPrefs.GetInt(strPrefKeyForLastLoginServerId, -1);
                if (lastLoginServerId != -1)
                {
                    if (lastLoginServerId != _loginServer.ServerId)
                    {
                        PlayerPrefs.SetInt(strPrefKeyForLastLoginServerId, _loginServer.ServerId);
                        PlayerPrefs.SetInt(strPrefKeyForLastLoginServerIdSecond, lastLoginServerId);
                    }
                    else
                    {
                        Debug.Log("Select Server is Last Server");
                    }
                }
                else
                {
                    PlayerPrefs.SetInt(strPrefKeyForLastLoginServerId, _loginServer.ServerId);
                }
                PlayerPrefs.Save();
            }
            else
            {
                UnblockUIInput();
                _loginUICtrl.SwitchMode("ReconnectMsg");
                // Negative codes map to string table messages, and -2 and -3 share one message.
                // Unlisted codes show the generic text, a colon and the code, such as -5.
                switch (result)
                {
                    case -1:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_Unknown", string.Empty).Value);
                        break;
                    case -2:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_WrongServer", string.Empty).Value);
                        break;
                    case -3:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult_WrongServer", string.Empty).Value);
                        break;
                    case -4:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckClientVersionError", string.Empty).Value);
                        break;
                    case -8:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckTestAccountError", string.Empty).Value);
                        break;
                    case -9:
                        _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckBanAccount", string.Empty).Value);
                        break;
                    default:
                        _loginUICtrl.SetReconnectMsg(string.Format("{0}:{1}", LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnLoginByAuthTokenAckResult", string.Empty).Value, result));
                        break;
                }
            }
        }

        /// <summary>
        /// Stores the result for OnPlayerInitEndNtf. A failed check stops the login only when
        /// preferences force MD5 validation; otherwise it is just recorded and logged as success.
        /// </summary>
        private void OnConfigDataMD5Ntf(bool isSuccess)
        {
            _configMd5CheckResult = isSuccess;
            if (GameClient.instance.preferences.ForceValidateConfigMD5 && !_configMd5CheckResult)
            {
                Debug.LogError("OnConfigDataMD5Ntf fail");
                UnblockUIInput();
                _loginUICtrl.SwitchMode("ReconnectMsg");
                _loginUICtrl.SetReconnectMsg(GameClient.instance.preferences.StrConfigMD5CheckFail);
                return;
            }

            Debug.Log("OnConfigDataMD5Ntf success");
        }

        void OnPlayerInitEndNtf()
        {
            Debug.Log("LoginTask OnPlayerInitEndNtf");
            // When validation is forced, entry goes ahead only if a successful MD5 notice arrived
            // before this one; a failed or missing notice leaves the flag false and the task waits
            // with input in whatever state the failure left it.
            if (GameClient.instance.preferences.ForceValidateConfigMD5 && _configMd5CheckResult == false)
            {
                return;
            }
            
            // Stop runs first, which unsubscribes this task's network and SDK handlers and
            // destroys its layer before the next task is started.
            Stop();

            // 数据统计
            DataEyeManger.instance.OnLoginSuccess();
            GameClient.instance.LoginServer = _loginServer;
            // 91 登录服务器
            if (GameClient.instance.preferences.WorkWithPlatformSDK)
            {
                // The role is reported to the SDK with the client UID, bjName, bjLevel as text and
                // the server's id and name.
                SDKManager.instance.CreateGameRole(GameClient.instance.UserUID, GameClient.instance.playerContext.bjName, GameClient.instance.playerContext.bjLevel.ToString(), _loginServer.ServerId, _loginServer.ServerName);
            }

            // A player at guide step 0 and level 1 stops the background music. If ReturnToLoginNow
            // is set, the flag is cleared and a new login task starts; otherwise the opening task
            // plays once per account name, tracked by the PlayerPrefs key "<account>:IsOPPlayed",
            // and later logins go to the main scene.
            if (GameClient.instance.playerContext.UserGuideCurrStep == 0 && GameClient.instance.playerContext.bjLevel == 1)
            {
                AudioManager.Instance.StopBackGroundMusic();
                if (MainSceneUITask.ReturnToLoginNow)
                {
                    Debug.Log("UserGuideUiTaskBase::OnStart    ReturnToLoginNow");
                    MainSceneUITask.ReturnToLoginNow = false;
                    ReturnToLogin();
                }
                else
                {
                    string OPPlayedKey = string.Format("{0}:{1}", _userId, "IsOPPlayed");
                    if (PlayerPrefs.GetInt(OPPlayedKey) == 0)
                    {
                        PlayerPrefs.SetInt(OPPlayedKey, 1);
                        PlayerPrefs.Save();
                        UITaskManager.Instance.StartUITask<OpeningUITask>(typeof(OpeningUITask).Name, null);
                    }
                    else
                    {
                        UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, delegate(MainSceneUITask mainTask) { mainTask.SetupForStart(true); }); ;
                    }
                    
                }
            }
            else
            {
                // All other players go straight to the main scene task, set up for start.
                UITaskManager.Instance.StartUITask<MainSceneUITask>(typeof(MainSceneUITask).Name, delegate(MainSceneUITask mainTask) { mainTask.SetupForStart(true); }); ;
            }
        }

        /// <summary>
        /// Connect, disconnect, send and receive failures all end the same way: reconnect mode with
        /// a string table message, and input unblocked so the reconnect button responds.
        /// </summary>
        void OnConnectFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnConnectFail", string.Empty).Value);
            UnblockUIInput();
        }

        void OnDisconnected()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnDisconnected", string.Empty).Value);
            UnblockUIInput();
        }

        protected void OnSendDataFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnSendDataFail", string.Empty).Value);
            UnblockUIInput();
        }

        protected void OnRecvDataFail()
        {
            _loginUICtrl.SwitchMode("ReconnectMsg");
            _loginUICtrl.SetReconnectMsg(LogicDataHelper.ConfigDataLoader.GetStringTableInfo("OnRecvDataFail", string.Empty).Value);
            UnblockUIInput();
        }

        /// <summary>
        /// Last SDK step. Input is unblocked; on success the uid becomes both the account and the
        /// client UID, and StartGameLogin blocks input again and uses the SDK token before the SDK
        /// toolbar is shown. Failure shows an error tips box.
        /// </summary>
        void OnLoginAgentLoginEnd(int ret, string uid, string authToken)
        {
            Debug.Log(string.Format("LoginTask:OnLoginAgentLoginEnd ret={0} uid={1} t={2}", ret, uid, DateTime.Now));
            UnblockUIInput();
            if (ret == 0)
            {
                _userId = uid;
                GameClient.instance.UserUID = uid;
                StartGameLogin(authToken);
                SDKManager.instance.ShowSDKToolbar(true);
            }
            else
            {
                Debug.LogError("OnLoginAgentLoginEnd fail ret=" + ret);
                TipsBoxTask.Show(GameClient.instance.preferences.StrSDKLoginAgentFail, TipsType.Error);
            }
        }

        /// <summary>
        /// First SDK step. Success hands the uid and login string to the login agent, whose result
        /// arrives in OnLoginAgentLoginEnd; failure only unblocks input and logs the code.
        /// </summary>
        void OnSDKLoginEnd(int ret, string uid, string loginAgentLoginString)
        {
            Debug.Log(string.Format("LoginTask:OnSDKLoginEnd ret={0} uid={1} loginAgentLoginString={2} t={3}",ret,uid,loginAgentLoginString, DateTime.Now));
            if (ret == 0)
            {
                SDKManager.instance.StartLoginAgentLogin(uid, loginAgentLoginString);
            }
            else
            {
                UnblockUIInput();
                Debug.LogError("OnSDKLoginEnd fail ret="+ret);
            }
        }

        /// <summary>
        /// Leaving the platform UI unblocks input that an SDK login or account switch had blocked.
        /// </summary>
        void OnSDKLeavePlatform()
        {
            UnblockUIInput();
        }

        /// <summary>
        /// Typed view of the base _uiCtrl. The as cast yields null when the stored controller is
        /// not a LoginUIController, and the setter writes straight to the base field.
        /// </summary>
        private LoginUIController _loginUICtrl
        {
            get
            {
                return _uiCtrl as LoginUIController;
            }

            set
            {
                _uiCtrl = value;
            }
        }
    }
}
