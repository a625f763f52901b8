using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The PVE screens against the server stand-in: a player logged in through the login screen,
    /// the chapter pick started as the main scene's PVE button starts it, and taps on the screens'
    /// controls. A test may set the server's player up before the login.
    /// </summary>
    public class PveTests : IDisposable
    {
        private readonly string _dataDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets");
        private Server _server;

        public PveTests()
        {
            EngineLoop.Reset();
            foreach (Type type in new Type[] { typeof(GameClient), typeof(UITaskManager), typeof(TaskManager), typeof(SceneManager), typeof(QuaterexDownloadManager) })
            {
                type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            LogicDataHelper.ConfigDataLoader = null;
            string run = Path.Combine(Path.GetTempPath(), "PveTests", Guid.NewGuid().ToString("N"));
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
            this._server = new Server(new ServerData("1.0.0", this._dataDir, null));
            this._server.Player = Player.Create("alice", this._server.Data);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            this._server.Start(port);
            GameClient.instance.preferences.ServerPort = port;
        }

        public void Dispose()
        {
            this._server.Stop();
            Assert.Empty(EngineLoop.Exceptions);
        }

        private PveHandlers.PveState ServerPve
        {
            get { return PveHandlers.GetState(this._server); }
        }

        private ProPveInstanceLevelInfo ServerLevel(int levelId)
        {
            return ServerPve.Instances[1].EasyLevelInfo.Find(level => level.LevelId == levelId);
        }

        /// <summary>
        /// Logs alice in through the login and opening screens, then opens the chapter pick.
        /// </summary>
        private void LogInAndOpenChapters()
        {
            new GameObject("GameBoot").AddComponent<GameBoot>();
            RunUntil(() => Root("LoginUI") != null);
            LoginUIController login = Root("LoginUI").GetComponentInChildren<LoginUIController>(true);
            Click(login.EnterGameButton.gameObject);
            login.AccountInput.value = "alice";
            login.PasswardInput.value = "secret";
            Click(login.LoginInputLoginButton.gameObject);
            RunUntil(() => Root("OpeningUI") != null);
            Click(Root("OpeningUI").GetComponentInChildren<UIButton>(true).gameObject);
            RunUntil(() => UITaskManager.Instance.GetUITask("MainSceneUITask") != null);
            UITaskManager.Instance.StartUITask<PveInstanceTask>(typeof(PveInstanceTask).Name);
            RunUntil(() => Chapters != null && Chapters.chapterItemList.Count > 0);
        }

        private void OpenLevels()
        {
            LogInAndOpenChapters();
            Click(Chapters.enterChapterButton.gameObject);
            RunUntil(() => Levels != null && Levels.LevelCtrlList.Count > 0 && IsRunning("PveInstanceLevelsTask"));
        }

        private static void RunUntil(Func<bool> condition, float frameTime = 1f / 30f)
        {
            for (int i = 0; i < 3000 && !condition(); i++)
            {
                EngineLoop.Frame(frameTime);
                Thread.Sleep(1);
            }
            Assert.True(condition());
        }

        private static GameObject Root(string name)
        {
            return EngineLoop.GetRootGameObjects().FirstOrDefault(go => go.name == name);
        }

        private static T Ctrl<T>(string layer) where T : Component
        {
            return Root(layer) == null ? null : Root(layer).GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// The controller of a layer once the layer shows.
        /// </summary>
        private static T Shown<T>(string layer) where T : Component
        {
            RunUntil(() => Ctrl<T>(layer) != null && Ctrl<T>(layer).gameObject.activeInHierarchy);
            return Ctrl<T>(layer);
        }

        private static void Click(GameObject go)
        {
            UICamera.Notify(go, "OnClick", null);
        }

        private static bool IsRunning(string taskName)
        {
            Task task = UITaskManager.Instance.GetUITask(taskName);
            return task != null && task.state == TaskState.Running;
        }

        private static ChapterSelectionUIController Chapters
        {
            get { return Ctrl<ChapterSelectionUIController>("ChapterSelectionUI"); }
        }

        private static PveInstanceLevelsUIController Levels
        {
            get { return Ctrl<PveInstanceLevelsUIController>("PveInstanceLevelsUI"); }
        }

        private static PlayerContext Ctx
        {
            get { return GameClient.instance.playerContext; }
        }

        /// <summary>
        /// Closes the got-items screen as its confirm button does.
        /// </summary>
        private static void ConfirmGetItem()
        {
            RunUntil(() => IsRunning("GetItemUITask"));
            Task task = UITaskManager.Instance.GetUITask("GetItemUITask");
            task.GetType().GetMethod("OnConfirmButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
        }

        [Fact]
        public void ThePickedChapterAndLevelShowTheServersStarsCostAndCount()
        {
            LogInAndOpenChapters();
            Assert.False(Chapters.chapterItemList[0].isLocked);
            Assert.True(Chapters.chapterItemList[1].isLocked);
            Assert.Equal("0/9", Chapters.chapterItemList[0].starNumLabel.text);

            Click(Chapters.enterChapterButton.gameObject);
            RunUntil(() => Levels != null && Levels.LevelCtrlList.Count == 2);
            Assert.False(Levels.LevelCtrlList[0].Lock.activeSelf);
            Assert.True(Levels.LevelCtrlList[1].Lock.activeSelf);
            Assert.Equal("山脚", Levels.SelectedLevelNameLabel.text);
            Assert.Equal("6", Levels.StrengthCostLabel.text);
            Assert.Equal("3", Levels.ChallengeCountLabel.text);
            Assert.True(Levels.DifficultHardTabLock.activeSelf);
        }

        [Fact]
        public void PlayingWithTooLittleStrengthOffersStrengthAndWithEnoughTheWonBattleUpdatesTheLevel()
        {
            this._server.Player.Strength = 3;
            OpenLevels();
            Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.True(tips.EnergySupplyByItem.gameObject.activeSelf);
            Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.StrengthLabel.text == "63/100");

            Click(Levels.PlayButton.gameObject);
            RunUntil(() => IsRunning("PveBattleTask") && ((PveBattleTask)UITaskManager.Instance.GetUITask("PveBattleTask")).Battle != null);
            PveBattleTask battle = (PveBattleTask)UITaskManager.Instance.GetUITask("PveBattleTask");
            RunUntil(() => battle.Battle.IsEnd, 0.5f);
            BattleUIController view = Ctrl<BattleUIController>("PveBattleUI");
            RunUntil(() => view.ResultRoot.activeSelf);
            Assert.Equal("Win", view.ResultLabel.text);
            Assert.Equal(1u, ServerLevel(11).CompletedCountToday);
            Assert.Equal((uint)int.Parse(view.StarLabel.text), ServerLevel(11).StarNum);
            Assert.False(ServerLevel(12).IsLock);
            Assert.Equal(57, this._server.Player.Strength);

            Click(view.ConfirmButton.gameObject);
            RunUntil(() => IsRunning("PveInstanceLevelsTask") && Levels.ChallengeCountLabel.text == "2");
            Assert.False(Levels.LevelCtrlList[1].Lock.activeSelf);
        }

        [Fact]
        public void SweepingOnceAndManyTimesListsTheServersDropsAndSpendsStrengthAndCount()
        {
            ServerLevel(11).IsCompleted = true;
            OpenLevels();
            Click(Levels.SweepButton.gameObject);
            Click(Shown<SimpleFunctionalDlgUIController>("SimpleFunctionalDlgUI").transform.Find("SweepCountSelectionDlg/ButtonSweepOnce").gameObject);
            RunUntil(() => IsRunning("SweepMsgBoxUITask") && Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList.Count == 1);
            Assert.Equal(94, Ctx.strength);
            Assert.Equal("2", Levels.ChallengeCountLabel.text);
            Click(Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.ConfirmButton.gameObject);
            RunUntil(() => !IsRunning("SweepMsgBoxUITask"));

            Click(Levels.SweepButton.gameObject);
            Click(Shown<SimpleFunctionalDlgUIController>("SimpleFunctionalDlgUI").transform.Find("SweepCountSelectionDlg/ButtonSweepMulti").gameObject);
            RunUntil(() => IsRunning("SweepMsgBoxUITask") && Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList.Count == 2);
            Assert.Equal(82, Ctx.strength);
            Assert.Equal(3u, ServerLevel(11).CompletedCountToday);
            SweepMsgBoxItemController firstRun = Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList[0];
            Assert.Equal("100", firstRun.GameMoneyValueLabel.text);
            Assert.Equal("0", Levels.ChallengeCountLabel.text);
        }

        [Theory]
        [InlineData(1u)]
        [InlineData(0u)]
        public void StrengthIsBoughtWithTheStrengthItemOrElseWithGold(uint itemCount)
        {
            this._server.Player.Strength = 0;
            this._server.Player.Items[1] = itemCount;
            OpenLevels();
            Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.Equal(itemCount > 0, tips.EnergySupplyByItem.gameObject.activeSelf);
            Assert.Equal(itemCount == 0, tips.EnergySupplement.gameObject.activeSelf);
            Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.StrengthLabel.text == "60/100");
            Assert.Equal(itemCount > 0 ? 100 : 50, this._server.Player.GoldMoney);
            Assert.Equal(0u, this._server.Player.Items[1]);
        }

        [Fact]
        public void TodaysAttemptsAreBoughtBackAndAStarBoxIsClaimed()
        {
            ServerLevel(11).IsCompleted = true;
            ServerLevel(11).CompletedCountToday = 3;
            ServerLevel(11).StarNum = 3;
            OpenLevels();
            Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.Equal("20", tips.PveLevelsRefreshGoldNumLabel.text);
            Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.ChallengeCountLabel.text == "3");
            Assert.Equal(80, this._server.Player.GoldMoney);
            Assert.Equal(1u, ServerLevel(11).RefreshCountToday);

            PveInstanceLevelsBoxItemController box = Levels.transform.Find("BoxRoot/Box0").GetComponent<PveInstanceLevelsBoxItemController>();
            Assert.Equal("CanTake", box.StateLabel.text);
            Click(box.gameObject);
            Click(Shown<SimpleFunctionalDlgUIController>("PveInstanceLevelsBoxRewardUI").transform.Find("PveInstanceLevelsBoxReward/ButtonGet").gameObject);
            RunUntil(() => box.StateLabel.text == "Taken");
            Assert.Equal(1u, ServerPve.Instances[1].EasyLevelStarBonusTaken);
            Assert.Equal(5500, this._server.Player.GameMoney);
        }
    }
}
