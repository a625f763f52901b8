using System;
using System.Collections;
using System.Net;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;

namespace Quaterex.ProjectM.SDK
{
    /// <summary>
    /// The one front to the platform SDK: it forwards to the provider that StartInit was given and
    /// raises its results as events. Without a provider (the settings' WorkWithPlatformSDK off)
    /// the calls to the SDK do nothing.
    /// </summary>
    public class SDKManager
    {
        public enum SDKInitRet
        {
            Success,
            Fail,
        }

        public enum SDKLoginRet
        {
            Ok,
            Cancel,
        }

        public enum SDKRechargeRet
        {
            Ok,
            CancelByPlayer,
            Submitted,
            NotLogin,
            OthersError,
        }

        private static SDKManager _instance;

        public static SDKManager instance
        {
            get { return _instance ?? (_instance = new SDKManager()); }
        }

        private ISDKProvider _provider;

        public event Action<int, string> EventOnInitEnd;

        /// <summary>
        /// (result, uid, the query the login agent takes)
        /// </summary>
        public event Action<int, string, string> EventOnSDKLoginEnd;

        /// <summary>
        /// (result, uid, the auth token for the game server)
        /// </summary>
        public event Action<int, string, string> EventOnLoginAgentLoginEnd;

        public event Action EventOnLeavePlatform;

        public event Action<SDKRechargeRet> EventOnSDKRechargeEnd;

        public bool Inited { get; private set; }

        /// <summary>
        /// The provider a channel's build places in its boot scene; without one, the platform's own: the App
        /// Store's on iOS, UC's on Android, the sample elsewhere (the editor and desktop players). Its channel
        /// becomes the client's.
        /// </summary>
        public ISDKProvider FindSDKProvider()
        {
            ISDKProvider provider = null;
            foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
            {
                if (behaviour is ISDKProvider)
                {
                    provider = (ISDKProvider)behaviour;
                    break;
                }
            }
            if (provider == null)
            {
                Type type = typeof(SampleSDKProvider);
                if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
                {
                    type = typeof(IOSAppStoreSDKProvider);
                }
                else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
                {
                    type = typeof(UCSDKProvider);
                }
                UnityEngine.GameObject go = new UnityEngine.GameObject(type.Name);
                UnityEngine.Object.DontDestroyOnLoad(go);
                provider = (ISDKProvider)go.AddComponent(type);
            }
            GameClient.instance.ChannelID = provider.GetChannelName();
            return provider;
        }

        public void StartInit(ISDKProvider provider)
        {
            this._provider = provider;
            provider.StartInit();
        }

        public void OnInitEnd(int ret, string msg)
        {
            Inited = ret == (int)SDKInitRet.Success;
            if (EventOnInitEnd != null)
            {
                EventOnInitEnd(ret, msg);
            }
        }

        public void StartSDKLogin()
        {
            if (this._provider != null)
            {
                this._provider.StartSDKLogin();
            }
        }

        public void SwitchAccount()
        {
            if (this._provider != null)
            {
                this._provider.SwitchAccount();
            }
        }

        public void StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRmb, string gameOrderId)
        {
            if (this._provider != null)
            {
                this._provider.StartSDKRecharge(rechargeId, gameCurrency, needPayRmb, gameOrderId);
            }
        }

        /// <summary>
        /// The platform's answer to a payment. What it credits comes from the game server, never from here.
        /// </summary>
        public void OnSDKRechargeEnd(SDKRechargeRet ret)
        {
            Debug.Log("SDKManager OnSDKRechargeEnd " + ret);
            if (EventOnSDKRechargeEnd != null)
            {
                EventOnSDKRechargeEnd(ret);
            }
        }

        /// <summary>
        /// The player logged out in the platform's own pages: the game goes back to its login.
        /// </summary>
        public void OnPlayerLogoutPlatform()
        {
            ReturnToLogin();
        }

        /// <summary>
        /// The player closed the platform's pages.
        /// </summary>
        public void OnPlayerLeavePlatform()
        {
            if (EventOnLeavePlatform != null)
            {
                EventOnLeavePlatform();
            }
        }

        public void OnAppReturn()
        {
            Debug.Log("SDKManager OnAppReturn");
        }

        public void OnMemoryLow()
        {
            Debug.LogWarning("SDKManager OnMemoryLow");
            GC.Collect();
        }

        /// <summary>
        /// The platform's account changed or its session ended: leaves the game for the login screen,
        /// unless it is already there.
        /// </summary>
        public void ReturnToLogin()
        {
            if (UITaskManager.Instance.GetUITask(typeof(LoginTask).Name) != null)
            {
                return;
            }
            UITaskManager.Instance.PauseUITask(typeof(MainSceneUITask).Name);
            LoginTask.ReturnToLogin();
        }

        public void OnSDKLoginEnd(int ret, string uid, string loginAgentLoginString)
        {
            if (EventOnSDKLoginEnd != null)
            {
                EventOnSDKLoginEnd(ret, uid, loginAgentLoginString);
            }
        }

        /// <summary>
        /// Exchanges the SDK's login for a game-server token: GET of the settings' LoginAgentUrl
        /// followed by the query; the answer's body is the token.
        /// </summary>
        public void StartLoginAgentLogin(string uid, string query)
        {
            Quaterex_CoroutineManager.instance.StartCoroutine(LoginAgentLogin(uid, query), null);
        }

        private IEnumerator LoginAgentLogin(string uid, string query)
        {
            WebClient client = new WebClient();
            System.Threading.Tasks.Task<string> download = client.DownloadStringTaskAsync(GameClient.instance.preferences.LoginAgentUrl + query);
            while (!download.IsCompleted)
            {
                yield return null;
            }
            client.Dispose();
            bool ok = download.Status == System.Threading.Tasks.TaskStatus.RanToCompletion && !string.IsNullOrEmpty(download.Result);
            if (EventOnLoginAgentLoginEnd != null)
            {
                EventOnLoginAgentLoginEnd(ok ? 0 : -1, uid, ok ? download.Result : null);
            }
        }

        public void CreateGameRole(string roleId, string roleName, string roleLevel, int serverId, string serverName)
        {
            if (this._provider != null)
            {
                this._provider.CreateGameRole(roleId, roleName, roleLevel, serverId, serverName);
            }
        }

        public void ShowSDKToolbar(bool show)
        {
            if (this._provider != null)
            {
                this._provider.ShowSDKToolbar(show);
            }
        }

        public void AntiAddictionQuery()
        {
            if (this._provider != null)
            {
                this._provider.AntiAddictionQuery();
            }
        }

        public void RealNameRegister()
        {
            if (this._provider != null)
            {
                this._provider.RealNameRegister();
            }
        }

        public void EnterGameForum()
        {
            if (this._provider != null)
            {
                this._provider.EnterGameForum();
            }
        }

        public void ShowUserCenter()
        {
            if (this._provider != null)
            {
                this._provider.ShowUserCenter();
            }
        }

        /// <summary>
        /// Sends the player to get the new package; true when the game should quit for it. The
        /// package page is the platform's, so without an SDK there is none and the game stays.
        /// </summary>
        public bool GotoRedownloadPackage()
        {
            return false;
        }
    }
}
