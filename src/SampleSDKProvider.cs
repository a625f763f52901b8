/*
 * Test ISDKProvider that answers each request at once without any platform. Init and recharge
 * report success, and login and account switch report a fixed user with a matching query string.
 * The device id and channel name are both the fixed text "SampleSDKProvider", and the remaining
 * calls do nothing.
 */
using UnityEngine;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using Quaterex.ProjectM.UI;
using Quaterex.ProjectM.Core.UI;

class SampleSDKProvider : MonoBehaviour, ISDKProvider
{

    void ISDKProvider.StartInit()
    {
        SDKManager.instance.OnInitEnd((int)SDKManager.SDKInitRet.Success, string.Empty);
    }

    void ISDKProvider.StartSDKLogin()
    {
        // Reports uid "test001" with the query "?userid=test001". The other providers send a token
        // or sid query in this position instead.
        SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Ok, "test001", "?userid=test001");
    }

    void ISDKProvider.CreateGameRole(string roledId, string roleName, string roleLevel, int serverId, string serverName)
    {
        Debug.Log("SampleSDKProvider::CreateGameRole   Do without");
    }

    void ISDKProvider.SwitchAccount()
    {
        // Switching account re-reports the same fixed login, so the player stays the same test
        // user.
        SDKManager.instance.OnSDKLoginEnd((int)SDKManager.SDKLoginRet.Ok, "test001", "?userid=test001");
    }

    void ISDKProvider.StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRmb, string gameOrderId)
    {
        SDKManager.instance.OnSDKRechargeEnd(SDKManager.SDKRechargeRet.Ok);
    }

    string ISDKProvider.GetDeviceId()
    {
        return "SampleSDKProvider";
    }

    void ISDKProvider.EnterGameForum()
    {
    }

    void ISDKProvider.ShowSDKToolbar(bool show)
    {
    }

    void ISDKProvider.AntiAddictionQuery()
    {
    }

    void ISDKProvider.RealNameRegister()
    {
    }

    void ISDKProvider.ExitGame()
    {
    }

    void ISDKProvider.ShowUserCenter()
    {
    }

    void ISDKProvider.SpecialiCloudProcess()
    {
    }

    string ISDKProvider.GetChannelName()
    {
        return "SampleSDKProvider";
    }

    void Awake()
    {
    }

    public void OnMemoryLow()
    {
        SDKManager.instance.OnMemoryLow();
    }
}
