/*
 * MonoBehaviour that implements ISDKProvider on top of the UCGameSdk wrapper and is configured
 * from UCConfig. Requests call UCGameSdk directly, while results come back through the public
 * OnSDK callbacks, which forward to SDKManager.instance. OnSDKInitEnd creates the float button
 * that ShowSDKToolbar shows or hides and ExitGame destroys. The login callback turns the UC
 * session id into both the uid and a "?sid=" query string. Recharge and role submission pass
 * player data from GameClient to UCGameSdk.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Core.UI;
using LitJson;


public class UCSDKProvider : MonoBehaviour, ISDKProvider
{

    private const string staticNotifyUrl = null;

    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("UCSDKProvider::SwitchAccount");
    }

    void ISDKProvider.StartInit()
    {
        Debug.Log("UCSDKProvider::StartInit");
        // These three UCConfig settings are applied before initSDK is called.
        UCGameSdk.setLogLevel(UCConfig.logLevel);
        UCGameSdk.setOrientation(UCConfig.orientation);
        UCGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
        // With a login server, serverid becomes 0 and servername takes that server's name. Without
        // one, only an error is logged and UCConfig keeps its current server values, which initSDK
        // then receives.
        if (GameClient.instance.LoginServer != null)
        {
            UCConfig.serverid = 0;
            UCConfig.servername = GameClient.instance.LoginServer.ServerName;
        }
        else
        {
            Debug.LogError(
                "UCSDKProvider::StartInit    LoginServer is Null    use serverID=1   serverName=TestServer");
        }
        UCGameSdk.initSDK(
            UCConfig.debugMode,
            UCConfig.logLevel,
            UCConfig.cpid,
            UCConfig.gameid,
            UCConfig.serverid,
            UCConfig.servername,
            UCConfig.enablePayHistory,
            UCConfig.enableLogout
            );
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("UCSDKProvider::StartSDKLogin");
        UCGameSdk.login(false, string.Empty);
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("UCSDKProvider::StartSDKRecharge");
        bool isViewLogVisable = false;
        float amount = 0.0f;
        int ratio = 0;
        string roleid = string.Empty;
        string rolename = string.Empty;
        string grade = string.Empty;
        string notifyInfo = string.Empty;
        string callbackUrl = string.Empty;
        // needPayRMB converts to float unchanged, so 6 becomes 6.0. ratio stays 0 and callbackUrl
        // ends up null.
        amount = needPayRMB;
        ratio = 0;
        roleid = GameClient.instance.UserUID;
        rolename = GameClient.instance.playerContext.bjName;
        grade = GameClient.instance.playerContext.bjLevel.ToString();
        // The game order and recharge ids travel in notifyInfo. For example, order "A9" with
        // recharge 3 gives "orderId:A9;rechargeId:3".
        notifyInfo = string.Format("orderId:{0};rechargeId:{1}", gameOrderId, rechargeId);
        callbackUrl = null;
        UCGameSdk.pay(isViewLogVisable, amount, ratio, roleid, rolename, grade, notifyInfo, callbackUrl);
    }

    string ISDKProvider.GetDeviceId()
    {
        Debug.Log("UCSDKProvider::GetDeviceId");
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        Debug.LogError("UCSDK Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("UCSDKProvider::ShowSDKToolbar :  isShow:" + isShow + "  || next Run UCGameSdk.showFloatButton(0, 50, isShow)");
        UCGameSdk.showFloatButton(0, 50, isShow);
    }

    void ISDKProvider.AntiAddictionQuery()
    {
    }

    void ISDKProvider.RealNameRegister()
    {
    }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("UCSDKProvider::ExitGame");
        UCGameSdk.destroyFloatButton();
        UCGameSdk.exitSDK();
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("UCSDKProvider::CreateGameRole");
        // zoneId becomes a JSON number because serverId is an int, while the other four values
        // stay JSON strings. For example, serverId 5 serializes as "zoneId":5.
        JsonData data = new JsonData();
        data["roleId"] = roledId;
        data["roleName"] = roleName;
        data["roleLevel"] = roleLevel;
        data["zoneId"] = serverId;
        data["zoneName"] = serverName;
        string extendData = data.ToJson();
        MonoBehaviour.print("submit extend data: " + extendData);
        UCGameSdk.submitExtendData("loginGameRole", extendData);
    }

    void ISDKProvider.ShowUserCenter()
    {
    }

    string ISDKProvider.GetChannelName()
    {
        return "UC";
    }


    void ISDKProvider.SpecialiCloudProcess()
    {
    }

    #region MethodNSB

    #region ICallbackinterface

    public void OnSDKInitEnd(string msg)
    {
        Debug.Log("UCSDKProvider::OnSDKInitEnd");
        // The float button is created before success is reported, and the SDK's msg is passed on
        // to SDKManager.
        UCGameSdk.createFloatButton();

        SDKManager.instance.OnInitEnd((int)SDKManager.SDKInitRet.Success, msg);
    }

    public void OnSDKLoginEnd(int code, string msg)
    {
        Debug.Log("UCSDKProvider::OnSDKLoginEnd");
        // On success the session id from getSid is used both as the uid argument and in the query,
        // so sid "s1" gives uid "s1" and "?sid=s1". UCConfig.logined is set before the manager is
        // told.
        if (code == UCStatusCode.SUCCESS)
        {
            string token = UCGameSdk.getSid();
            UCConfig.logined = true;
            string querystring = string.Format("?sid={0}", token);
            Debug.Log("UCSDKProvider::OnSDKLoginEnd    Begin to loginAgentLoginString:" + querystring);
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Ok, token, querystring);
        }
        else if (code == UCStatusCode.LOGIN_EXIT)
        {
            Debug.Log("UCSDKProvider::OnSDKLoginEnd    code == UCStatusCode.LOGIN_EXIT");
            // LOGIN_EXIT reports Cancel with an empty uid and an empty query.
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Cancel, string.Empty, string.Empty);
        }
        else
        {
            // Other failure codes are reported to SDKManager as Cancel so the login flow can end.
            Debug.Log("UCSDKProvider::OnSDKLoginEnd    LoginFail");
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Cancel, string.Empty, string.Empty);
        }
    }

    public void OnPlayerLogoutPlatform(string msg)
    {
        Debug.Log("UCSDKProvider::OnPlayerLogoutPlatform:" + msg);

        // msg is only logged; SDKManager is told about the logout with no details.
        SDKManager.instance.OnPlayerLogoutPlatform();
    }

    public void OnSDKPaymentEnd(string msg, int ret)
    {
        Debug.Log("UCSDKProvider::OnSDKPaymentEnd:" + msg);
        // ret is cast straight to SDKRechargeRet, so the SDK's integer codes must match that
        // enum's values. A number with no matching member passes through as an unnamed enum value.
        SDKManager.instance.OnSDKRechargeEnd((SDKManager.SDKRechargeRet)ret);
    }

    #endregion ICallbackinterface

    public void OnMemoryLow()
    {
        // Forwards the low-memory notice to SDKManager unchanged.
        SDKManager.instance.OnMemoryLow();
    }

    #endregion MethodNSB
}
