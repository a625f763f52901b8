using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static state (scene, frames, singletons), so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Tests
{
    /// <summary>
    /// The login screen against the server stand-in, the client started by its boot object and run by the
    /// engine stand-in's frames, with the settings' server port set to the test's.
    /// </summary>
    public class LoginTests : IDisposable
    {
        private readonly string _dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        private readonly int _port;
        private Server _server;

        public LoginTests()
        {
            // A fresh program: no objects, and the client's singletons made anew.
            EngineLoop.Reset();
            foreach (Type type in new Type[] { typeof(GameClient), typeof(UITaskManager), typeof(TaskManager), typeof(SceneManager) })
            {
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            string run = Path.Combine(Path.GetTempPath(), "LoginTests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(run, "persistent");
            Application.temporaryCachePath = Path.Combine(run, "cache");
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.streamingAssetsPath = this._dataDir;
            DirectoryInfo repo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(repo.FullName, "src", "Client.csproj")))
            {
                repo = repo.Parent;
            }
            Resources.RootPath = Path.Combine(repo.FullName, "src", "Assets", "Resources");
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            this._port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
        }

        public void Dispose()
        {
            if (this._server != null)
            {
                this._server.Stop();
            }
        }

        private void StartServer(string clientVersion)
        {
            this._server = new Server(new ServerData(clientVersion, this._dataDir, null));
            this._server.Start(this._port);
        }

        private LoginUIController StartClient(string account)
        {
            PlayerPrefs.SetString("AccountName", account);
            PlayerPrefs.SetString("Password", "secret");
            GameClient.instance.preferences.ServerPort = this._port;
            new GameObject("GameBoot").AddComponent<GameBoot>();
            RunUntil(() => Root("LoginUI") != null);
            return Root("LoginUI").GetComponentInChildren<LoginUIController>(true);
        }

        /// <summary>
        /// Frames until the condition holds; the network answers between them.
        /// </summary>
        private static void RunUntil(Func<bool> condition)
        {
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                EngineLoop.Frame(1f / 30f);
                Thread.Sleep(2);
            }
            Assert.True(condition());
        }

        private static GameObject Root(string name)
        {
            return EngineLoop.GetRootGameObjects().FirstOrDefault(go => go.name == name);
        }

        private static void Click(UIButton button)
        {
            UICamera.Notify(button.gameObject, "OnClick", null);
        }

        private static string Text(string stringId)
        {
            return LogicDataHelper.ConfigDataLoader.GetStringTableInfo(stringId).Value;
        }

        [Fact]
        public void TypedAccountLogsInAndANewPlayerGoesThroughTheOpeningToTheMainScene()
        {
            StartServer("1.0.0");
            LoginUIController ui = StartClient(string.Empty);
            Click(ui.EnterGameButton);
            ui.AccountInput.value = "alice";
            ui.PasswardInput.value = "secret";
            Click(ui.LoginInputLoginButton);

            RunUntil(() => UITaskManager.Instance.GetUITask("OpeningUITask") != null);
            Assert.Null(UITaskManager.Instance.GetUITask("LoginTask"));
            Assert.Equal("alice", GameClient.instance.playerContext.bjName);
            Assert.Equal(1, GameClient.instance.playerContext.bjLevel);
            Assert.Equal(2, GameClient.instance.playerContext.battleTeamCardList.Count);
            Assert.Equal(3u, GameClient.instance.playerContext.GetItemCountById(1));

            RunUntil(() => Root("OpeningUI") != null);
            UICamera.Notify(Root("OpeningUI").GetComponentInChildren<UIButton>(true).gameObject, "OnClick", null);
            RunUntil(() => UITaskManager.Instance.GetUITask("MainSceneUITask") != null);
        }

        [Fact]
        public void WithTheServerDownTheReconnectMessageShowsAndRetryLogsIn()
        {
            LoginUIController ui = StartClient("bob");
            Click(ui.EnterGameButton);
            RunUntil(() => ui.ReconnectMsg.activeSelf);
            Assert.Equal(Text("OnConnectFail"), ui.ReconnectMsgLabel.text);

            StartServer("1.0.0");
            Click(ui.ReconnectButton);
            Click(ui.EnterGameButton);
            RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") == null);
            Assert.Equal("bob", GameClient.instance.playerContext.bjName);
        }

        [Fact]
        public void ADifferentClientVersionIsRefused()
        {
            StartServer("0.9.0");
            LoginUIController ui = StartClient("carol");
            Click(ui.EnterGameButton);
            RunUntil(() => ui.ReconnectMsg.activeSelf);
            Assert.Equal(Text("OnLoginByAuthTokenAckClientVersionError"), ui.ReconnectMsgLabel.text);
            Assert.Null(this._server.Player);
        }
    }
}
