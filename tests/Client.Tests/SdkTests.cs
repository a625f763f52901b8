/*
 * Tests the platform SDK login path and how each provider reads its native callbacks.
 * StartSdkClient starts the server with a prepared player, switches Application.platform to
 * Android and turns on WorkWithPlatformSDK in the loaded ClientPref before starting the client.
 * Login then goes through the SDK's own login screen and a login agent URL derived from the server
 * list URL. Dispose puts the platform back to LinuxPlayer. The theory needs no login: it builds
 * one provider on a fresh object, sends it a native-style message and records what SDKManager
 * raises.
 */
using System;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.SDK;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The platform SDK: an Android build (the UC provider and the UC SDK stand-in) with the settings'
    /// WorkWithPlatformSDK on, against LoginTests' server; and the providers' native callbacks.
    /// </summary>
    public class SdkTests : IDisposable
    {
        private readonly LoginTests _login = new LoginTests();

        public void Dispose()
        {
            // The platform is reset before disposal so later tests do not run as Android.
            Application.platform = RuntimePlatform.LinuxPlayer;
            _login.Dispose();
        }

        private LoginUIController StartSdkClient()
        {
            _login.StartServer("1.0.0");
            Player player = Player.Create("erin", _login._server.Data);
            player.UserGuideStep = 1;
            _login._server.Player = player;
            Application.platform = RuntimePlatform.Android;
            // The flag is set on the asset Resources.Load returns, before the client starts and
            // reads it.
            Resources.Load<ClientPref>("ClientPref").WorkWithPlatformSDK = true;
            // An empty account leaves the choice to the SDK's login screen; the agent URL is the
            // server list URL with /serverlist swapped for /login.
            return _login.StartClient(string.Empty, p => p.LoginAgentUrl = p.ServerListUrl.Replace("/serverlist", "/login"));
        }

        private static void Click(string root, string button)
        {
            // Finds the control by path under the layer root and sends OnClick; a missing root or
            // control throws.
            UICamera.Notify(LoginTests.Root(root).transform.Find(button).gameObject, "OnClick", null);
        }

        [Fact]
        public void TheAccountTypedInTheSdkSignsInThroughTheLoginAgentAPaymentIsNotMadeAndLogoutReturnsToLogin()
        {
            LoginUIController ui = StartSdkClient();
            Assert.True(SDKManager.instance.Inited);
            LoginTests.Click(ui.EnterGameButton);
            // The account is typed into the SDK's own login screen, and the client takes it as its
            // user id with the provider's channel.
            LoginTests.Root("UCLogin").transform.Find("Account").GetComponent<UIInput>().value = "erin";
            Click("UCLogin", "Login");
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("MainSceneUITask") != null);
            Assert.Equal("erin", GameClient.instance.UserUID);
            Assert.Equal("UC", GameClient.instance.ChannelID);

            int gold = _login._server.Player.GoldMoney;
            SDKManager.SDKRechargeRet? answer = null;
            SDKManager.instance.EventOnSDKRechargeEnd += ret => answer = ret;
            // The recharge ends within this call with OthersError, and neither the server's nor
            // the client's gold changes.
            SDKManager.instance.StartSDKRecharge(1, 60, 6, "order1");
            Assert.Equal(SDKManager.SDKRechargeRet.OthersError, answer);
            Assert.Equal(gold, _login._server.Player.GoldMoney);
            Assert.Equal(gold, GameClient.instance.playerContext.goldMoney);

            // Logging out from the floating button returns to the login task and clears the player
            // context.
            Click("UCFloatButton", "Logout");
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") != null);
            Assert.Null(GameClient.instance.playerContext);
        }

        [Fact]
        public void CancellingTheSdkLoginLeavesTheLoginScreenReadyToTryAgain()
        {
            LoginUIController ui = StartSdkClient();
            LoginTests.Click(ui.EnterGameButton);
            Click("UCLogin", "Cancel");
            LoginTests.RunUntil(() => LoginTests.Root("UCLogin") == null);
            // After cancelling, the login screen is still waiting, and a second click on enter
            // opens the SDK login again.
            Assert.True(ui.WaitForLogin.activeSelf);
            Assert.Null(GameClient.instance.playerContext);
            LoginTests.Click(ui.EnterGameButton);
            Assert.NotNull(LoginTests.Root("UCLogin"));
        }

        /// <summary>
        /// A platform's message to its provider, as the native side sends it, and what SDKManager then reports.
        /// </summary>
        [Theory]
        [InlineData("IOSAppStoreSDKProvider", "OnSDKLoginEnd", "result=0&userId=u1&accessToken=t1", "login 0 u1 ?code=t1")]
        [InlineData("IOSCMGESDKProvider", "OnSDKLoginEnd", "result=0&userId=u2&paramToken=t2", "login 0 u2 ?userId=u2&token=t2")]
        [InlineData("IOSHaimaSDKProvider", "OnSDKLoginEnd", "result=1&userName=u3&loginToken=t3", "login 1 u3 ?token=t3")]
        [InlineData("IOSI4Provider", "OnSDKLoginEnd", "result=0&uid=u4&paramToken=t4", "login 0 u4 ?token=t4")]
        [InlineData("IOSKYSDKProvider", "OnSDKLoginEnd", "result=0&tokenKey=t5", "login 0  ?token=t5")]
        [InlineData("IOSPPAssistantSDKProvider", "OnSDKLoginEnd", "result=0&tokenKey=t6", "login 0  ?sid=t6")]
        [InlineData("IOSTBSDKProvider", "OnSDKLoginEnd", "userId=u7&sessionId=s7", "login -1 u7 ?uid=u7&token=s7")]
        [InlineData("SQWanSDKProvider", "OnSDKLoginEndNCB", "1:t8:u8", "login 0 u8 ?token=t8")]
        [InlineData("SQWanSDKProvider", "OnSDKLoginEndNCB", "-1", "login 1  ?token=")]
        [InlineData("SQWanSDKProvider", "OnSDKLoginEndNCB", "0:failed", "login 1  ")]
        [InlineData("SQWanSDKProvider", "OnSDKRechargeEndNCB", "0:not logged in", "recharge NotLogin")]
        [InlineData("SQWanSDKProvider", "OnSDKRechargeEndNCB", "7", "recharge OthersError")]
        [InlineData("IOSCMGESDKProvider", "OnSDKPaymentEnd", "result=2", "recharge Submitted")]
        public void EachProviderReadsItsPlatformsMessage(string provider, string method, string message, string expected)
        {
            GameObject go = new GameObject(provider);
            // The provider type is found by name in the assembly that holds UCSDKProvider and
            // attached to an object named after it.
            go.AddComponent(typeof(UCSDKProvider).Assembly.GetType(provider));
            Assert.NotNull(GameClient.instance.preferences);
            string reported = null;
            // Login results are recorded as login, code, uid and query, so an empty uid leaves two
            // spaces, as in the rows whose message carries only a token; recharge results are
            // recorded as recharge and the code.
            SDKManager.instance.EventOnSDKLoginEnd += (ret, uid, query) => reported = string.Format("login {0} {1} {2}", ret, uid, query);
            SDKManager.instance.EventOnSDKRechargeEnd += ret => reported = "recharge " + ret;
            // SendMessage runs the provider's method during this call, so reported holds the last
            // event raised when it returns.
            go.SendMessage(method, message);
            Assert.Equal(expected, reported);
        }
    }
}
