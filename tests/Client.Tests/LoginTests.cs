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
        private readonly int _httpPort;
        /// <summary>
        /// Internal so that MainSceneClient can reach the server; null until StartServer runs.
        /// </summary>
        internal Server _server;
        private HttpService _http;

        public LoginTests()
        {
            // The reset comes first, so the previous test's objects and singletons are gone before
            // the paths below are set.
            Restart();
            // A fresh GUID folder for each instance keeps files saved by earlier tests out of this
            // one.
            string run = Path.Combine(Path.GetTempPath(), "LoginTests", Guid.NewGuid().ToString("N"));
            Application.persistentDataPath = Path.Combine(run, "persistent");
            Application.temporaryCachePath = Path.Combine(run, "cache");
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.streamingAssetsPath = this._dataDir;
            DirectoryInfo repo = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output directory to the first ancestor that holds
            // src/Client.csproj, and the client's Resources are loaded from there.
            while (!File.Exists(Path.Combine(repo.FullName, "src", "Client.csproj")))
            {
                repo = repo.Parent;
            }
            Resources.RootPath = Path.Combine(repo.FullName, "src", "Assets", "Resources");
            // One port for the game connection, one for the HTTP server list and downloads.
            this._port = FreePort();
            this._httpPort = FreePort();
        }

        /// <summary>
        /// A fresh program: no objects, and the client's singletons made anew; the files stay.
        /// </summary>
        internal static void Restart()
        {
            EngineLoop.Reset();
            foreach (Type type in new Type[] { typeof(GameClient), typeof(UITaskManager), typeof(TaskManager), typeof(SceneManager), typeof(QuaterexDownloadManager), typeof(Quaterex.ProjectM.SDK.SDKManager) })
            {
                // Clearing each private static _instance field makes the next access create a new
                // singleton; a type without that field would make GetField return null and
                // SetValue throw.
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // Cleared as well, so Text reads tables that the new client loads.
            LogicDataHelper.ConfigDataLoader = null;
        }

        private static int FreePort()
        {
            // Binding port 0 on loopback lets the system choose an unused port, which is read back
            // and released.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return port;
        }

        public void Dispose()
        {
            // Either can be null when the test never started the server.
            if (this._server != null)
            {
                this._server.Stop();
            }
            if (this._http != null)
            {
                this._http.Stop();
            }
        }

        internal void StartServer(string clientVersion, string patchDir = null)
        {
            // clientVersion is the version the server accepts; 0.9.0 or 2.0.0 makes the client's
            // version differ. patchDir, when given, adds files that differ from the shipped data,
            // such as those PatchStringTable writes.
            this._server = new Server(new ServerData(clientVersion, this._dataDir, patchDir));
            this._server.Start(this._port);
            // The HTTP service is given the game server, and it answers on the second port.
            this._http = new HttpService(this._server);
            this._http.Start(this._httpPort);
        }

        /// <summary>
        /// The client with the shipped settings, pointed at the test's ports; change can alter them.
        /// </summary>
        internal LoginUIController StartClient(string account, Action<ClientPref> change = null)
        {
            // The saved account and password the login screen starts from; an empty account leaves
            // the typing to the test.
            PlayerPrefs.SetString("AccountName", account);
            PlayerPrefs.SetString("Password", "secret");
            // The settings are changed before the boot object exists, so the client starts with
            // the test's ports and URLs.
            ClientPref preferences = GameClient.instance.preferences;
            preferences.ServerPort = this._port;
            preferences.ServerListUrl = string.Format("http://127.0.0.1:{0}/serverlist", this._httpPort);
            preferences.DownloadRootURL = string.Format("http://127.0.0.1:{0}/", this._httpPort);
            if (change != null)
            {
                change(preferences);
            }
            // Adding GameBoot starts the client; the login layer only appears after some frames.
            new GameObject("GameBoot").AddComponent<GameBoot>();
            RunUntil(() => Root("LoginUI") != null);
            return Root("LoginUI").GetComponentInChildren<LoginUIController>(true);
        }

        /// <summary>
        /// Frames until the condition holds; the network answers between them.
        /// </summary>
        internal static void RunUntil(Func<bool> condition)
        {
            // At most 1000 frames of 1/30 s, about 33 seconds of engine time, with a 2 ms sleep so
            // that socket and HTTP answers can arrive between frames.
            for (int i = 0; i < 1000 && !condition(); i++)
            {
                EngineLoop.Frame(1f / 30f);
                Thread.Sleep(2);
            }
            // Checked once more, so a condition that was never met fails the test.
            Assert.True(condition());
        }

        internal static GameObject Root(string name)
        {
            // The first root object with that name, or null.
            return EngineLoop.GetRootGameObjects().FirstOrDefault(go => go.name == name);
        }

        internal static void Click(UIButton button)
        {
            // No frame follows, so the caller runs frames itself when the click's effect is
            // needed.
            UICamera.Notify(button.gameObject, "OnClick", null);
        }

        internal static string Text(string stringId)
        {
            // Only usable once the client has set ConfigDataLoader again, because Restart clears
            // it.
            return LogicDataHelper.ConfigDataLoader.GetStringTableInfo(stringId).Value;
        }

        [Fact]
        public void TypedAccountLogsInAndANewPlayerGoesThroughTheOpeningToTheMainScene()
        {
            StartServer("1.0.0");
            LoginUIController ui = StartClient(string.Empty);
            Click(ui.EnterGameButton);
            // The saved account was empty, so the account is typed into the input opened by
            // EnterGameButton.
            ui.AccountInput.value = "alice";
            ui.PasswardInput.value = "secret";
            Click(ui.LoginInputLoginButton);

            RunUntil(() => UITaskManager.Instance.GetUITask("OpeningUITask") != null);
            Assert.Null(UITaskManager.Instance.GetUITask("LoginTask"));
            Assert.Equal("alice", GameClient.instance.playerContext.bjName);
            // A new player: level 1, two cards in the battle team and three of item 1.
            Assert.Equal(1, GameClient.instance.playerContext.bjLevel);
            Assert.Equal(2, GameClient.instance.playerContext.battleTeamCardList.Count);
            Assert.Equal(3u, GameClient.instance.playerContext.GetItemCountById(1));
            // The saved password is cleared once the login succeeds.
            Assert.Equal(string.Empty, PlayerPrefs.GetString("Password"));

            RunUntil(() => Root("OpeningUI") != null);
            // Clicks the first button under the opening (inactive ones included), which must lead
            // on to the main scene.
            UICamera.Notify(Root("OpeningUI").GetComponentInChildren<UIButton>(true).gameObject, "OnClick", null);
            RunUntil(() => UITaskManager.Instance.GetUITask("MainSceneUITask") != null);
        }

        [Fact]
        public void WithTheServerDownTheReconnectMessageShowsAndRetryLogsIn()
        {
            // Nothing is listening on the game port yet, so the connection fails.
            LoginUIController ui = StartClient("bob");
            Click(ui.EnterGameButton);
            RunUntil(() => ui.ReconnectMsg.activeSelf);
            Assert.Equal(Text("OnConnectFail"), ui.ReconnectMsgLabel.text);

            // The server starts on the same port before the retry.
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
            // The refused login leaves the server without a player.
            Assert.Null(this._server.Player);
        }
    
        [Fact]
        public void TheDownloadedServerListShowsItsServersAndOnlyAnOpenOneLogsIn()
        {
            StartServer("1.0.0");
            // With UsePrefIPPort off, the client takes its server from the list downloaded over
            // HTTP instead of the port in its settings.
            LoginUIController ui = StartClient("dave", preferences => preferences.UsePrefIPPort = false);
            RunUntil(() => ui.WaitForLogin.activeSelf);
            Assert.Equal("TestServer", ui.LoginServerNameLabel.text);

            Click(ui.SelectServerButton);
            Assert.True(ui.ServerList.activeSelf);
            Transform closed = ui.ServerGrid.transform.Find("Server3");
            Assert.True(closed.GetComponent<LoginServerListItemUIController>().NotOpenMark.gameObject.activeSelf);
            Click(closed.GetComponent<LoginServerListItemUIController>().RecentServer);
            Assert.Equal("ClosedServer", ui.LoginServerNameLabel.text);
            Click(ui.EnterGameButton);
            // Entering a closed server keeps the login screen waiting and creates no player
            // context.
            Assert.True(ui.WaitForLogin.activeSelf);
            Assert.Null(GameClient.instance.playerContext);

            Click(ui.SelectServerButton);
            Click(ui.ServerGrid.transform.Find("Server2").GetComponent<LoginServerListItemUIController>().RecentServer);
            Click(ui.EnterGameButton);
            RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") == null);
            // A successful login saves the chosen server's id.
            Assert.Equal(2, PlayerPrefs.GetInt("LastLoginServerId"));
        }

        /// <summary>
        /// A patch folder in which one text of the string table differs from the shipped one.
        /// </summary>
        private string PatchStringTable(string table)
        {
            // Placed under this run's cache folder, so each test's patch is kept apart.
            string patchDir = Path.Combine(Application.temporaryCachePath, "patch");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(patchDir, table)));
            // Every occurrence of one text is replaced; the tests then see it as the OnConnectFail
            // string.
            File.WriteAllText(Path.Combine(patchDir, table), File.ReadAllText(Path.Combine(this._dataDir, table)).Replace("连接服务器失败", "Patched"));
            return patchDir;
        }

        [Fact]
        public void DesignTablesThatDifferFromTheServersBlockTheLoginWhenTheCheckIsForced()
        {
            StartServer("1.0.0", PatchStringTable(Path.Combine("DataRoot", "ConfigData", "StringTable.json")));
            LoginUIController ui = StartClient("gina", preferences => preferences.ForceValidateConfigMD5 = true);
            Click(ui.EnterGameButton);
            RunUntil(() => ui.ReconnectMsg.activeSelf);
            // The patched table differs from the client's, so the forced check fails and LoginTask
            // stays.
            Assert.Equal(GameClient.instance.preferences.StrConfigMD5CheckFail, ui.ReconnectMsgLabel.text);
            Assert.NotNull(UITaskManager.Instance.GetUITask("LoginTask"));
        }

        [Fact]
        public void TheUpdateDownloadsChangedDataFilesAndTheClientLogsInWithThem()
        {
            string table = Path.Combine("DataRoot", "ConfigData", "StringTable.json");
            StartServer("1.0.0", PatchStringTable(table));
            LoginUIController ui = StartClient("erin", preferences =>
            {
                // Updates are enabled and the check is forced, so the client must download the
                // patched table before it logs in.
                preferences.SkipUpdatePatchFiles = false;
                preferences.ForceValidateConfigMD5 = true;
            });
            RunUntil(() => ui.UpdateConfirmMsg.activeSelf);
            Click(ui.UpdateMsgConfirmButton);
            RunUntil(() => ui.WaitForLogin.activeSelf);
            // The downloaded table lands under the persistent data path.
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, table)));

            Click(ui.EnterGameButton);
            RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") == null);
            // The client now reads the patched text.
            Assert.Equal("Patched", Text("OnConnectFail"));
        }

        [Fact]
        public void AnUpdateForAnotherClientVersionAsksToRedownload()
        {
            StartServer("2.0.0");
            LoginUIController ui = StartClient("frank", preferences => preferences.SkipUpdatePatchFiles = false);
            // The server's version differs from the client's, so the update asks for a full
            // redownload.
            RunUntil(() => ui.RedownloadMsg.activeSelf);
        }
    }
}
