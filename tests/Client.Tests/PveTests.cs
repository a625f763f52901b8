/*
 * Drives the PVE chapter and level screens against the local game server: battles, sweeps,
 * strength and attempt purchases, star boxes, the adventure run and the guided battle. The
 * constructor makes alice a returning player, and a test may change her or the server's PVE state
 * before calling LogInAndOpenChapters. Waits go through RunUntil, which advances engine frames
 * until a condition holds and fails the test otherwise. Dispose also fails the test if the engine
 * loop recorded any exception.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using GameServer;
using Quaterex.ProjectM.ClientLogicData;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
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
        private readonly LoginTests _login = new LoginTests();
        private readonly Server _server;

        /// <summary>
        /// alice has played before (some experience), so the main scene skips the new player's
        /// story and card pick.
        /// </summary>
        public PveTests()
        {
            this._login.StartServer("1.0.0");
            this._server = this._login._server;
            this._server.Player = Player.Create("alice", this._server.Data);
            this._server.Player.Exp = 1;
        }

        public void Dispose()
        {
            this._login.Dispose();
            // The check runs after disposing, so exceptions raised during shutdown are reported
            // too, one per line.
            Assert.True(EngineLoop.Exceptions.Count == 0, string.Join("\n", EngineLoop.Exceptions));
        }

        private PveHandlers.PveState ServerPve
        {
            // The PVE state the server keeps. Tests write into it before login to set levels up.
            get { return PveHandlers.GetState(this._server); }
        }

        private ProPveInstanceLevelInfo ServerLevel(int levelId)
        {
            // Looks only at instance 1's easy levels. Find returns null when no level has the id.
            return ServerPve.Instances[1].EasyLevelInfo.Find(level => level.LevelId == levelId);
        }

        /// <summary>
        /// Logs alice in, then taps the main scene's PVE button (once the main scene takes input).
        /// </summary>
        private void LogInAndOpenChapters()
        {
            LoginTests.Click(this._login.StartClient("alice").EnterGameButton);
            // Each frame taps whatever is in the way: the opening screen, then the announcement,
            // then the PVE button once the main scene task runs. A tap repeats on every frame its
            // screen is present, so the order in which screens appear doesn't matter. The loop
            // ends when the chapter list has items.
            RunUntil(() =>
            {
                if (Ctrl<UIButton>("OpeningUI") != null)
                {
                    MainSceneTests.Click(Ctrl<UIButton>("OpeningUI").gameObject);
                }
                if (MainSceneTests.Shown("AnnouncementUI"))
                {
                    MainSceneTests.Click(MainSceneTests.Child("AnnouncementUI", "MainUIButton"));
                }
                if (MainSceneClient.IsRunning("MainSceneUITask") && Ctrl<MainSceneUIController>("MainSceneUI") != null)
                {
                    MainSceneTests.Click(Ctrl<MainSceneUIController>("MainSceneUI").PVEButton.gameObject);
                }
                return Chapters != null && Chapters.chapterItemList.Count > 0;
            });
        }

        private void OpenLevels()
        {
            LogInAndOpenChapters();
            MainSceneTests.Click(Chapters.enterChapterButton.gameObject);
            // The levels screen is ready when its list has items and its task is running.
            RunUntil(() => Levels != null && Levels.LevelCtrlList.Count > 0 && MainSceneClient.IsRunning("PveInstanceLevelsTask"));
        }

        private static void RunUntil(Func<bool> condition, float frameTime = 1f / 30f)
        {
            // Runs at most 3000 frames of frameTime each, which is 100 s at the default 1/30 s,
            // sleeping 1 ms per frame. The final assert fails the test if the condition still
            // doesn't hold.
            for (int i = 0; i < 3000 && !condition(); i++)
            {
                EngineLoop.Frame(frameTime);
                Thread.Sleep(1);
            }
            Assert.True(condition());
        }

        private static GameObject Root(string name)
        {
            return LoginTests.Root(name);
        }

        private static T Ctrl<T>(string layer) where T : Component
        {
            // Returns null when the layer root is missing. Otherwise it searches inactive children
            // too (true), so a controller is found even before its screen shows.
            return Root(layer) == null ? null : Root(layer).GetComponentInChildren<T>(true);
        }

        /// <summary>
        /// The controller of a layer once the layer shows.
        /// </summary>
        private static T Shown<T>(string layer) where T : Component
        {
            // Unlike Ctrl, this waits until the controller's object is active in the hierarchy.
            RunUntil(() => Ctrl<T>(layer) != null && Ctrl<T>(layer).gameObject.activeInHierarchy);
            return Ctrl<T>(layer);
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
            RunUntil(() => MainSceneClient.IsRunning("GetItemUITask"));
            Task task = UITaskManager.Instance.GetUITask("GetItemUITask");
            // Calls the task's non-public confirm handler by reflection. If that method is
            // renamed, GetMethod returns null and the Invoke throws.
            task.GetType().GetMethod("OnConfirmButtonClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(task, null);
        }

        [Fact]
        public void ThePickedChapterAndLevelShowTheServersStarsCostAndCount()
        {
            LogInAndOpenChapters();
            // Only the first chapter is open, and its stars read "0/9" for a fresh player.
            Assert.False(Chapters.chapterItemList[0].isLocked);
            Assert.True(Chapters.chapterItemList[1].isLocked);
            Assert.Equal("0/9", Chapters.chapterItemList[0].starNumLabel.text);

            MainSceneTests.Click(Chapters.enterChapterButton.gameObject);
            // The first chapter has two levels, the second locked. The selected first level costs
            // 6 strength and allows 3 attempts today, and the hard tab is locked.
            RunUntil(() => Levels != null && Levels.LevelCtrlList.Count == 2);
            Assert.False(Levels.LevelCtrlList[0].Lock.gameObject.activeSelf);
            Assert.True(Levels.LevelCtrlList[1].Lock.gameObject.activeSelf);
            Assert.Equal("山脚", Levels.SelectedLevelNameLabel.text);
            Assert.Equal("6", Levels.StrengthCostLabel.text);
            Assert.Equal("3", Levels.ChallengeCountLabel.text);
            Assert.True(Levels.DifficultHardTabLock.gameObject.activeSelf);
        }

        [Fact]
        public void PlayingWithTooLittleStrengthOffersStrengthAndWithEnoughTheWonBattleUpdatesTheLevel()
        {
            // With 3 strength against a cost of 6, Play opens the strength offer using the item.
            // Confirming raises strength to 63 (3 + 60).
            this._server.Player.Strength = 3;
            OpenLevels();
            MainSceneTests.Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.True(tips.EnergySupplyByItem.gameObject.activeSelf);
            MainSceneTests.Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.StrengthLabel.text == "63/100");

            MainSceneTests.Click(Levels.PlayButton.gameObject);
            RunUntil(() => MainSceneClient.IsRunning("PveBattleTask") && ((PveBattleTask)UITaskManager.Instance.GetUITask("PveBattleTask")).Battle != null);
            PveBattleTask battle = (PveBattleTask)UITaskManager.Instance.GetUITask("PveBattleTask");
            // Half-second frames finish the battle in fewer frames.
            RunUntil(() => battle.Battle.IsEnd, 0.5f);
            BattleUIController view = Ctrl<BattleUIController>("PveBattleUI");
            RunUntil(() => view.ResultRoot.activeSelf);
            Assert.Equal("Win", view.ResultLabel.text);
            // Winning level 11 records one attempt today and the shown stars, and unlocks level
            // 12. It spends 6 strength: 63 - 6 = 57.
            Assert.Equal(1u, ServerLevel(11).CompletedCountToday);
            Assert.Equal((uint)int.Parse(view.StarLabel.text), ServerLevel(11).StarNum);
            Assert.False(ServerLevel(12).IsLock);
            Assert.Equal(57, this._server.Player.Strength);

            MainSceneTests.Click(view.ConfirmButton.gameObject);
            // Back on the levels screen the attempts left drop from 3 to 2, and level 12 is no
            // longer locked.
            RunUntil(() => MainSceneClient.IsRunning("PveInstanceLevelsTask") && Levels.ChallengeCountLabel.text == "2");
            Assert.False(Levels.LevelCtrlList[1].Lock.gameObject.activeSelf);
        }

        [Fact]
        public void SweepingOnceAndManyTimesListsTheServersDropsAndSpendsStrengthAndCount()
        {
            // Level 11 is marked completed on the server before login, and the sweeps below depend
            // on that.
            ServerLevel(11).IsCompleted = true;
            OpenLevels();
            MainSceneTests.Click(Levels.SweepButton.gameObject);
            MainSceneTests.Click(Shown<SimpleFunctionalDlgUIController>("SimpleFunctionalDlgUI").transform.Find("SweepCountSelectionDlg/ButtonSweepOnce").gameObject);
            RunUntil(() => MainSceneClient.IsRunning("SweepMsgBoxUITask") && Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList.Count == 1);
            // One sweep costs 6 strength (100 to 94) and one attempt (3 to 2).
            Assert.Equal(94, Ctx.strength);
            Assert.Equal("2", Levels.ChallengeCountLabel.text);
            // Confirm comes back once the reveal has shown the rows and the finish effect.
            SweepMsgTimesBoxUIController box = Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox;
            RunUntil(() => box.SweepFinishedEffect.activeSelf && box.ConfirmButton.gameObject.activeSelf);
            MainSceneTests.Click(box.ConfirmButton.gameObject);
            RunUntil(() => !MainSceneClient.IsRunning("SweepMsgBoxUITask"));

            MainSceneTests.Click(Levels.SweepButton.gameObject);
            // The multi sweep uses the 2 remaining attempts. It gives two result rows, strength 94
            // - 12 = 82, three completions today and 0 attempts left, and the first run's row
            // lists 100 game money.
            MainSceneTests.Click(Shown<SimpleFunctionalDlgUIController>("SimpleFunctionalDlgUI").transform.Find("SweepCountSelectionDlg/ButtonSweepMulti").gameObject);
            RunUntil(() => MainSceneClient.IsRunning("SweepMsgBoxUITask") && Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList.Count == 2);
            Assert.Equal(82, Ctx.strength);
            Assert.Equal(3u, ServerLevel(11).CompletedCountToday);
            SweepMsgBoxItemController firstRun = Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox.sweepBoxItemList[0];
            Assert.Equal("100", firstRun.GameMoneyValueLabel.text);
            Assert.Equal("0", Levels.ChallengeCountLabel.text);
            // The box is read again from the result screen before waiting for its finish effect
            // and confirm button.
            box = Ctrl<SweepMsgUIController>("PveInstanceLeveSweepResultUI").SweepMsgTimesBox;
            RunUntil(() => box.SweepFinishedEffect.activeSelf && box.ConfirmButton.gameObject.activeSelf);
            MainSceneTests.Click(box.ConfirmButton.gameObject);
            RunUntil(() => !MainSceneClient.IsRunning("SweepMsgBoxUITask"));
        }

        [Theory]
        [InlineData(1u)]
        [InlineData(0u)]
        public void StrengthIsBoughtWithTheStrengthItemOrElseWithGold(uint itemCount)
        {
            // Strength starts at 0. With one strength item the offer uses the item, and with none
            // it offers gold. Either way strength ends at 60. Gold stays at 100 with the item and
            // falls to 50 without it, and the item count ends at 0 in both cases.
            this._server.Player.Strength = 0;
            this._server.Player.Items[1] = itemCount;
            OpenLevels();
            MainSceneTests.Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.Equal(itemCount > 0, tips.EnergySupplyByItem.gameObject.activeSelf);
            Assert.Equal(itemCount == 0, tips.EnergySupplement.gameObject.activeSelf);
            MainSceneTests.Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.StrengthLabel.text == "60/100");
            Assert.Equal(itemCount > 0 ? 100 : 50, this._server.Player.GoldMoney);
            Assert.Equal(0u, this._server.Player.Items[1]);
        }

        [Fact]
        public void TodaysAttemptsAreBoughtBackAndAStarBoxIsClaimed()
        {
            ServerLevel(11).IsCompleted = true;
            // Three completions today use up all 3 attempts, so Play offers a refresh for 20 gold.
            // Confirming restores 3 attempts, takes gold from 100 to 80 and counts one refresh
            // today.
            ServerLevel(11).CompletedCountToday = 3;
            // Three stars on level 11 make the first star box show as claimable.
            ServerLevel(11).StarNum = 3;
            OpenLevels();
            MainSceneTests.Click(Levels.PlayButton.gameObject);
            TipsWindowUIController tips = Shown<TipsWindowUIController>("TipsWindowUI");
            Assert.Equal("20", tips.PveLevelsRefreshGoldNumLabel.text);
            MainSceneTests.Click(tips.ConfirmButton.gameObject);
            RunUntil(() => Levels.ChallengeCountLabel.text == "3");
            Assert.Equal(80, this._server.Player.GoldMoney);
            Assert.Equal(1u, ServerLevel(11).RefreshCountToday);

            PveInstanceLevelsBoxItemController box = Levels.transform.Find("BoxRoot/Box0").GetComponent<PveInstanceLevelsBoxItemController>();
            Assert.Equal("CanTake", box.StateLabel.text);
            MainSceneTests.Click(box.gameObject);
            MainSceneTests.Click(Shown<SimpleFunctionalDlgUIController>("PveInstanceLevelsBoxRewardUI").transform.Find("PveInstanceLevelsBoxReward/ButtonGet").gameObject);
            RunUntil(() => box.StateLabel.text == "Taken");
            Assert.Equal(1u, ServerPve.Instances[1].EasyLevelStarBonusTaken);
            // The server records EasyLevelStarBonusTaken as 1, and the box brings game money to
            // 5500.
            Assert.Equal(5500, this._server.Player.GameMoney);
        }

        private static void RunBattleToItsResult()
        {
            RunUntil(() => UITaskManager.Instance.GetUITask("PveBattleTask") != null);
            BattleUIController view = Shown<BattleUIController>("PveBattleUI");
            PveBattleTask pve = UITaskManager.Instance.GetUITask("PveBattleTask") as PveBattleTask;
            // The first wait ends when either the result panel shows or the battle has ended,
            // using half-second frames. The second wait then holds until the result panel is
            // shown.
            RunUntil(() => view.ResultRoot.activeSelf || (pve != null && pve.Battle != null && pve.Battle.IsEnd), 0.5f);
            RunUntil(() => view.ResultRoot.activeSelf);
        }

        [Fact]
        public void TheAdventureRestartsChoosesRoadsGivesRewardsExchangesHonourAndFights()
        {
            ProAdventrueInfo serverRun = AdventureHandlers.GetAdventure(this._server);
            // Starting from a completed run opens the screen on its win panel, where the restart
            // button is.
            serverRun.State = (int)Quaterex.ProjectM.Config.AdventrueState.CompleteSuccess;
            LogInAndOpenChapters();
            // The adventure info is fetched and awaited before the adventure task is started with
            // a null argument.
            AdventrueInfoReqNetTask info = new AdventrueInfoReqNetTask();
            info.Start();
            RunUntil(() => info.isSuccess);
            UITaskManager.Instance.StartUITask<AdventureUITask>(typeof(AdventureUITask).Name, task => task.SetupForStart(null));
            AdventureUIIncidentController incident = Shown<AdventureUIController>("AdventureUIPrefab").IncidentRoot;
            RunUntil(() => incident.ActivityWinRoot.gameObject.activeSelf);

            MainSceneTests.Click(incident.ActivityWinRoot.transform.Find("RestartAdventureButton").gameObject);
            RunUntil(() => incident.InitRoot.gameObject.activeSelf);
            // Restarting uses one refresh, leaving 1.
            Assert.Equal(1, serverRun.RefreshCountLeftNum);
            MainSceneTests.Click(incident.InitRoot.transform.Find("StartAdventureButton").gameObject);

            // The server's roads: boxes, then fights, then boxes to the special way point 3.
            foreach (int road in new[] { (int)AdventrueEventType.CopperBox, (int)AdventrueEventType.Fight, (int)AdventrueEventType.CopperBox })
            {
                RunUntil(() => incident.SelectingPathRoot.gameObject.activeSelf);
                // Before each pick the server's three roads are overwritten with one event type,
                // so the outcome is the same whichever path is taken.
                serverRun.RoadEventList.Clear();
                serverRun.RoadEventList.AddRange(new[] { road, road, road });
                MainSceneTests.Click(incident.SelectingPathRoot.transform.Find("Path0/PathButton").gameObject);
                // A fight road goes through the preparing panel and a full battle. The adventure
                // controller is looked up again after the battle's confirm.
                if (road == (int)AdventrueEventType.Fight)
                {
                    RunUntil(() => incident.PreparingFightRoot.gameObject.activeSelf);
                    MainSceneTests.Click(incident.PreparingFightRoot.transform.Find("StartBattleButton").gameObject);
                    RunBattleToItsResult();
                    MainSceneTests.Click(Ctrl<BattleUIController>("PveBattleUI").ConfirmButton.gameObject);
                    incident = Shown<AdventureUIController>("AdventureUIPrefab").IncidentRoot;
                }
                RunUntil(() => incident.BattleWinRoot.gameObject.activeSelf);
                // The fight-win part of the win panel shows only after a fight road.
                Assert.Equal(road == (int)AdventrueEventType.Fight, incident.BattleWinRoot.FightWinRoot.activeSelf);
                MainSceneTests.Click(incident.BattleWinRoot.transform.Find("ContinueAdventureButton").gameObject);
                ConfirmGetItem();
            }
            // After two copper boxes and one fight, game money is expected to be 5200.
            Assert.Equal(5200, this._server.Player.GameMoney);
            RunUntil(() => incident.SelectingHonourBufRoot.gameObject.activeSelf);
            // Honour must be at least 10. Picking the first buff spends 10 and adds buff 1 to the
            // list.
            int honour = serverRun.Honour;
            Assert.True(honour >= 10);
            MainSceneTests.Click(incident.SelectingHonourBufRoot.transform.Find("Buf0").gameObject);
            RunUntil(() => incident.SelectingPathRoot.gameObject.activeSelf);
            Assert.Equal(honour - 10, serverRun.Honour);
            Assert.Equal(new[] { 1 }, serverRun.HonourBufList.ToArray());
        }

        [Fact]
        public void TheGuidedBattleWaitsForTheGuideToBeTappedThrough()
        {
            LogInAndOpenChapters();
            ClientPveInstanceInfo instance = Ctx.GetInstanceInfoById(1);
            // Starts the guided battle on instance 1's first difficulty and its first level.
            UITaskManager.Instance.StartUITask<UserGuidePveBattleTask>(typeof(UserGuidePveBattleTask).Name, task =>
                task.SetupForStart(instance, instance.DifficultList[0], instance.DifficultList[0].LevelList[0]));
            UserGuideBattleUIController guide = Shown<UserGuideBattleUIController>("BattleUserGuideUI");
            PveBattleTask battle = (PveBattleTask)UITaskManager.Instance.GetUITask("UserGuidePveBattleTask");
            RunUntil(() => battle.Battle != null && guide.labelGuide011.gameObject.activeInHierarchy);
            // Ten half-second frames pass with the guide up while the battle time stays at 0, so
            // the battle is held by the guide.
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.Frame(0.5f);
            }
            Assert.Equal(0, battle.Battle.CurrTime);
            // Four taps on the guide's touch area close the first guide, after which battle time
            // advances.
            for (int i = 0; i < 4; i++)
            {
                MainSceneTests.Click(guide.touchCollider);
            }
            Assert.False(guide.userGuide01.activeSelf);
            RunUntil(() => battle.Battle.CurrTime > 0);
        }
    }
}
