namespace Quaterex.ProjectM.SDK
{
    /// <summary>
    /// A platform SDK (sign-in, billing, toolbar...) behind SDKManager. Each provider reports back
    /// through SDKManager's On* methods.
    /// </summary>
    public interface ISDKProvider
    {
        void StartInit();
        void StartSDKLogin();
        void SwitchAccount();
        void CreateGameRole(string roleId, string roleName, string roleLevel, int serverId, string serverName);
        void StartSDKRecharge(int rechargeId, int gameCurrency, int needPayRmb, string gameOrderId);
        string GetDeviceId();
        void EnterGameForum();
        void ShowSDKToolbar(bool show);
        void AntiAddictionQuery();
        void RealNameRegister();
        void ExitGame();
        void ShowUserCenter();
        void SpecialiCloudProcess();
        string GetChannelName();
    }
}
