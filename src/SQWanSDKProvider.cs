/*
 * MonoBehaviour that implements ISDKProvider. Its request methods mostly only log, and results
 * arrive as colon-separated text messages handled by the private NCB methods. Each handler splits
 * its message on ':' and reads the first part as a status code. It then reports init, login and
 * recharge outcomes to SDKManager.instance, and sends the player back to login on an account
 * switch or an invalid session. The device id comes from Unity's SystemInfo, and the channel name
 * is a fixed label.
 */
using UnityEngine;
using System;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Core.UI;
using LitJson;


public class SQWanSDKProvider : MonoBehaviour, ISDKProvider
{

    void ISDKProvider.SwitchAccount()
    {
        Debug.Log("SQWanSDKProvider :: SwitchAccount    Java Call changeAccount");
    }

    void ISDKProvider.StartInit()
    {
        Debug.Log("SQWanSDKProvider :: StartInit    Java Call Init");
    }

    void ISDKProvider.StartSDKLogin()
    {
        Debug.Log("SQWanSDKProvider :: StartSDKLogin    Java Call Login");
    }

    void ISDKProvider.ShowUserCenter()
    {
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("SQWanSDKProvider::CreateGameRole");
        string goldMoney = GameClient.instance.playerContext.goldMoney.ToString();
        string partyName = "NoParty";
        string vipLevel = GameClient.instance.playerContext.VIPLevel.ToString();
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRMB, string gameOrderId)
    {
        Debug.Log("SQWanSDKProvider :: StartSDKRecharge    Java Call StartSDKRecharge");
        string serverId = GameClient.instance.playerContext.ServerDNName;
        string serverName = GameClient.instance.playerContext.ServerDNName;
        string roleId = GameClient.instance.playerContext.bjName;
        string roleName = GameClient.instance.playerContext.bjName;
        int roleLevel = GameClient.instance.playerContext.bjLevel;
        string orderId = gameOrderId.ToString();
        float amount = needPayRMB;
        string rechargeIdText = rechargeId.ToString();
    }

    string ISDKProvider.GetDeviceId()
    {
        // Unity's per-device identifier, the same source UCSDKProvider uses.
        return SystemInfo.deviceUniqueIdentifier;
    }

    void ISDKProvider.EnterGameForum()
    {
        // Logged as an error rather than info, so any request for the forum shows up in error
        // logs.
        Debug.LogError("SQWanSDKProvider Don't Need GameForum");
    }

    void ISDKProvider.ShowSDKToolbar(bool isShow)
    {
        Debug.Log("SQWanSDKProvider::ShowSDKToolbar " + isShow);
    }

    void ISDKProvider.AntiAddictionQuery()
    {
    }

    void ISDKProvider.RealNameRegister()
    {
    }

    void ISDKProvider.ExitGame()
    {
        Debug.Log("SQWanSDKProvider::ExitGame ");
    }

    string ISDKProvider.GetChannelName()
    {
        return "37Wan";
    }

    void ISDKProvider.SpecialiCloudProcess()
    {
    }

    #region MethodNSB

    void Awake()
    {
    }

    private void CallAPI(string apiName, params string[] args)
    {
    }

    #region UnityMethod

    private void ShowSDKToolbarImpl(bool isShow)
    {
        Debug.Log("SQWanSDKProvider::ShowSDKToolbarImpl");
    }

    private void ShowAdPage(bool isShow)
    {
        Debug.Log("SQWanSDKProvider::ShowAdPage " + isShow);
    }

    #endregion UnityMethod


    #region ICallbackinterface

    private void OnInitEndNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnInitEndNCB");
        // Only the first part is read, and every status except "0" counts as success. For example,
        // "1:ok" reports Success with empty text, while "0:err" reports Fail and passes the whole
        // "0:err" as the message.
        string[] paraments = msg.Split(':');
        if (paraments[0] != "0")
        {
            SDKManager.instance.OnInitEnd((int)SDKManager.SDKInitRet.Success, string.Empty);
        }
        else
        {
            Debug.Log("SQWanSDKProvider::OnInitEndNCB  SDK Login Fail");
            SDKManager.instance.OnInitEnd((int)SDKManager.SDKInitRet.Fail, msg);
        }
    }

    private void OnSDKLoginEndNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnSDKLoginEndNCB " + msg);

        string uid = null;
        string token = null;
        // A successful message is expected as "1:<token>:<uid>". For example, "1:abc:42" gives uid
        // "42", token "abc" and the query string "?token=abc". A "1" message with fewer than three
        // parts makes the index reads throw.
        string[] paraments = msg.Split(':');
        // "0" is reported to SDKManager as Cancel so the login flow can end. On any unlisted code,
        // SDKManager is never told the login ended.
        if (paraments[0] == "0")
        {
            Debug.LogError("SQWanSDKProvider::OnSDKLoginEndNCB    LoginFail " + msg);
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Cancel, string.Empty, string.Empty);
        }
        else if (paraments[0] == "1")
        {
            uid = paraments[2];
            token = paraments[1];
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Ok, uid,
                                              string.Format("?token={0}", token));
            Debug.Log(string.Format("Login To Game Server :  uId:{0}    token:{1}", uid, token));
        }
        else if (paraments[0] == "-1")
        {
            // uid and token are still null here. string.Format renders the null token as empty
            // text, so the manager receives a null uid and the query "?token=".
            SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Cancel, uid,
                                              string.Format("?token={0}", token));
            Debug.Log("SQWanSDKProvider::OnSDKLoginEndNCB  User Cancel");
        }
    }

    private void OnSDKRechargeEndNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnSDKRechargeEndNCB " + msg);

        // Codes "1", "-1" and "-2" map directly to Ok, CancelByPlayer and Submitted. Code "0" is
        // split further by its text, and any other code becomes OthersError.
        string[] paraments = msg.Split(':');
        switch (paraments[0])
        {
            case "1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
                Debug.Log(string.Format("OnSDKRechargeEndNCB SUCCESS "));
                break;
            case "-1":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.CancelByPlayer);
                Debug.Log(string.Format("OnSDKRechargeEndNCB CancelByPlayer "));
                break;
            case "-2":
                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Submitted);
                Debug.Log(string.Format("OnSDKRechargeEndNCB Submitted "));
                break;
            case "0":
                Debug.LogError("SQWanSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");
                // Case "0" needs a second ':' part. If that text contains the preferences'
                // NotLogin string the result is NotLogin, otherwise OthersError. For example, if
                // NotLogin is "not logged in", then "0:user not logged in" yields NotLogin.
                if (paraments[1].Contains(GameClient.instance.preferences.NotLogin))
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.NotLogin);
                }
                else
                {
                    SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                }
                break;
            default:
                Debug.LogError("SQWanSDKProvider::OnSDKRechargeEndNCB    RechargeFail ");

                SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.OthersError);
                Debug.Log(string.Format("OnSDKRechargeEndNCB OthersError "));
                break;
        }
    }

    private void OnSDKSwitchAccountNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnSDKChangeAccountNCB ");

        string[] paraments = msg.Split(':');
        // The message content is ignored; an account switch and an invalid session both return the
        // player to login through SDKManager.
        SDKManager.instance.ReturnToLogin();
    }

    private void OnSDKSessionInvalidNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnSDKSessionInvalidNCB");
        SDKManager.instance.ReturnToLogin();
    }

    private void OnSDKAdPageBackNCB(string msg)
    {
        Debug.Log("SQWanSDKProvider::OnSDKAdPageBack");
        SDKManager.instance.OnAppReturn();
    }

    #endregion ICallbackinterface

    /// <summary>
    /// Public, unlike the callback handlers; it forwards the low-memory notice to SDKManager
    /// unchanged.
    /// </summary>
    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }

    #endregion MethodNSB
}
