/*
 * Exercises the client's main scene end to end against the in-process server and client from
 * LoginTests. Every test except the character animation one first calls EnterMainScene, which
 * prepares the server's player, logs in, fills _ui and dismisses the announcement. A test then
 * clicks controls by sending them OnClick and polls with RunUntil until the expected layer, label
 * or server value appears. Because the server's Player property is the object the server serves,
 * assertions on it check what the server stored rather than what the client shows. The static
 * helpers Shown, Child, Click, Tip and CloseAnnouncement are shared with the other test classes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.ConfigDataLoader;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.LogicData;
using Quaterex.ProjectM.Protocol;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The main scene after a login (LoginTests' server and client), for a player past the new-player
    /// guide, driven by clicks on its controls.
    /// </summary>
    public class MainSceneTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets its own
        /// LoginTests server and client.
        /// </summary>
        internal readonly LoginTests _login = new LoginTests();
        /// <summary>
        /// Null until EnterMainScene finds the controller, so a test that reads it must call that
        /// first.
        /// </summary>
        internal MainSceneUIController _ui;

        public void Dispose()
        {
            _login.Dispose();
        }

        private Player Player
        {
            // Reads the player the server currently holds, so a rename or reward checked here is
            // the server's result, not the client's display.
            get { return _login._server.Player; }
        }

        /// <summary>
        /// Logs "alice" in and runs until the main scene takes input (its announcement closed); change
        /// alters her first.
        /// </summary>
        internal void EnterMainScene(Action<Player> change = null)
        {
            // The server has to run before the player is made, because Player.Create draws on the
            // server's Data.
            _login.StartServer("1.0.0");
            Player player = Player.Create("alice", _login._server.Data);
            player.UserGuideStep = 1;
            // The change runs before the player is handed to the server, so whatever it sets is
            // part of the login data the client receives.
            if (change != null)
            {
                change(player);
            }
            // From here on the server serves this prepared player instead of any earlier one.
            _login._server.Player = player;
            LoginTests.Click(_login.StartClient("alice").EnterGameButton);
            // Both checks are needed: Root can find the layer before it is in the scene stack, and
            // Shown alone would fail on a missing root.
            LoginTests.RunUntil(() => LoginTests.Root("MainSceneUI") != null && Shown("MainSceneUI"));
            // Passing true includes inactive children, so the controller is found even while its
            // object is still inactive.
            _ui = LoginTests.Root("MainSceneUI").GetComponentInChildren<MainSceneUIController>(true);
            // The name label matching marks that the login data has reached the scene; labels read
            // before this could still hold their defaults.
            LoginTests.RunUntil(() => _ui.BJNameLable.text == player.Name);
            // The announcement sits over the main scene, so it must be dismissed before clicks
            // reach the main scene's controls.
            CloseAnnouncement();
        }

        /// <summary>
        /// Closes the announcement that a returning player's main scene opens at login and waits on.
        /// </summary>
        internal static void CloseAnnouncement()
        {
            // Waits because the announcement is opened after the main scene, not together with it.
            LoginTests.RunUntil(() => Shown("AnnouncementUI"));
            Click(Child("AnnouncementUI", "MainUIButton"));
        }

        internal static bool Shown(string layerName)
        {
            GameObject root = LoginTests.Root(layerName);
            // A layer counts as shown only when the scene manager reports a depth of 0 or more for
            // it; a layer that is loaded but not in the stack gives a negative depth and so false.
            return root != null && SceneManager.instance.GetDepthInStack(root.GetComponent<QuaterexScreenLayer>()) >= 0;
        }

        internal static GameObject Child(string layerName, string name)
        {
            // Searches inactive descendants too and returns the first with the name; a missing
            // layer or name throws, which fails the test at that point.
            return LoginTests.Root(layerName).GetComponentsInChildren<Transform>(true).First(t => t.name == name).gameObject;
        }

        internal static void Click(GameObject go)
        {
            // Sends the NGUI OnClick message straight to the object, so the control's handlers run
            // during this call without any pointer input.
            UICamera.Notify(go, "OnClick", null);
        }

        internal static string Tip()
        {
            GameObject root = LoginTests.Root("TipsBoxUI");
            // Gives null while no tip box exists, which lets tests assert that nothing was shown.
            TipsBoxUIController tips = root == null ? null : root.GetComponentInChildren<TipsBoxUIController>(true);
            return tips == null ? null : tips.infoLabel.text;
        }

        [Fact]
        public void TheMainSceneShowsThePlayersValuesAsTheServerSentThem()
        {
            EnterMainScene(player =>
            {
                player.Level = 7;
                player.GameMoney = 1234;
                player.GoldMoney = 56;
                player.Strength = 40;
                player.Energy = 20;
            });

            Assert.Equal("alice", _ui.BJNameLable.text);
            Assert.Equal("7", _ui.LevelLable.text);
            Assert.Equal("1234", _ui.GameMoneyLabel.text);
            Assert.Equal("56", _ui.GoldMoneyLabel.text);
            // Strength and energy show as current over maximum; the maxima of 100 and 50 are not
            // set by the test, only the current values 40 and 20.
            Assert.Equal("40/100", _ui.StrangthValueLabel.text);
            Assert.Equal("20/50", _ui.EnergyValueLabel.text);
        }

        [Fact]
        public void RenameSendsTheTypedNameAndTheNewNameShows()
        {
            EnterMainScene();
            Click(_ui.PlayerInfoUIButton.gameObject);
            Click(Child("PlayerInfoUI", "NameChangeButton"));
            RenameUIController rename = LoginTests.Root("PlayerNameChange").GetComponentInChildren<RenameUIController>(true);
            // Setting the input's value directly takes the place of typing the new name.
            rename.NameInput.value = "云风";
            Click(rename.ConfirmButton.gameObject);

            // The name label changing is the sign the server's reply has been applied on the
            // client.
            LoginTests.RunUntil(() => _ui.BJNameLable.text == "云风");
            Assert.Equal("云风", Player.Name);
            Assert.Equal(LoginTests.Text("ReNameSucceed"), Tip());
            // The refused attempts in the next test leave one of item 301, so a successful rename
            // is what uses it up.
            Assert.Equal(0u, Player.GetItemCount(301));
            Assert.False(Shown("PlayerNameChange"));
        }

        [Fact]
        public void AnEmptyNameIsNotSentAFilteredOneShowsItsTipAndAnOldOneIsRefused()
        {
            EnterMainScene();
            Click(_ui.PlayerInfoUIButton.gameObject);
            Click(Child("PlayerInfoUI", "NameChangeButton"));
            RenameUIController rename = LoginTests.Root("PlayerNameChange").GetComponentInChildren<RenameUIController>(true);

            // With the input empty the confirm sends nothing, so no tip appears.
            Click(rename.ConfirmButton.gameObject);
            Assert.Null(Tip());
            // A name with a filtered character comes back with the IllegalName tip.
            rename.NameInput.value = "a@b";
            Click(rename.ConfirmButton.gameObject);
            LoginTests.RunUntil(() => Tip() == LoginTests.Text("IllegalName"));
            // Asking for the current name is refused with the Repetitive tip; none of the three
            // attempts takes item 301 or closes the rename screen.
            rename.NameInput.value = "alice";
            Click(rename.ConfirmButton.gameObject);
            LoginTests.RunUntil(() => Tip() == LoginTests.Text("Repetitive"));

            Assert.Equal("alice", Player.Name);
            Assert.Equal(1u, Player.GetItemCount(301));
            Assert.True(Shown("PlayerNameChange"));
        }

        [Fact]
        public void CollectingATimeRewardShowsItsItemsAndCountsItOff()
        {
            // At level 3 the client holds two time rewards and the first card shows its reward
            // marker.
            EnterMainScene(player => player.Level = 3);
            Assert.Equal(2, GameClient.instance.playerContext.TimeRewardIndexList.Count);
            Assert.True(_ui.Card0HaveReward.gameObject.activeSelf);

            // Clicking the character opens its talk bubble, whose button collects the reward.
            Click(_ui.CharacterShowCollider.gameObject);
            Assert.True(_ui.CharacterTalkReward.activeSelf);
            Click(_ui.CharacterTalkRewardButton.gameObject);

            LoginTests.RunUntil(() => Shown("GetItemUI"));
            GetItemUIItemController item = LoginTests.Root("GetItemUI").GetComponentsInChildren<GetItemUIItemController>().Single(i => i.name == "Item0");
            // The first reward entry is 300 game money; the count then drops by one on both client
            // and server, the marker hides, and the money label reaches 5000 + 300 once the update
            // arrives.
            Assert.Equal("300", item.NumLabel.text);
            Assert.Equal(LoginTests.Text("GameMoney"), item.NameLabel.text);
            Assert.Equal(Player.InitTimeRewardCount - 1, GameClient.instance.playerContext.TimeRewardCount);
            Assert.Equal(Player.InitTimeRewardCount - 1, Player.TimeRewardCount);
            Assert.False(_ui.Card0HaveReward.gameObject.activeSelf);
            LoginTests.RunUntil(() => _ui.GameMoneyLabel.text == (5000 + 300).ToString());
        }

        [Fact]
        public void AFinishedDailyTaskGivesItsRewardAndAnOpenOneLeadsToItsScreen()
        {
            EnterMainScene(player =>
            {
                // The tasks are dated today: a PVE instance task with CurrentNum 3, which the test
                // name treats as finished, and an open gacha task.
                player.DailyTaskDay = DateTime.Today;
                player.DailyTasks = new List<ProDailyTaskInfo>
                {
                    new ProDailyTaskInfo { Type = (int)DailyTaskType.PVEInstance, CurrentNum = 3 },
                    new ProDailyTaskInfo { Type = (int)DailyTaskType.Gacha },
                };
            });
            Click(_ui.DailyButton.gameObject);
            Assert.True(LoginTests.Root("DailyTaskUI").GetComponentInChildren<DailyTaskListUIController>(true).gameObject.activeInHierarchy);

            Click(Child("DailyTaskUI", "TaskItemPVEInstance").GetComponent<DailyTaskListItemController>().GetAwardButton.gameObject);
            LoginTests.RunUntil(() => Shown("GetItemUI"));
            // The finished task's reward is a single entry of 500, and the server marks it taken.
            Assert.Equal("500", LoginTests.Root("GetItemUI").GetComponentsInChildren<GetItemUIItemController>().Single().NumLabel.text);
            Assert.True(Player.DailyTasks[0].RewardTaken);
            // Confirming closes the reward screen so the task list takes the next click.
            Click(LoginTests.Root("GetItemUI").GetComponentInChildren<GetItemUIController>(true).ConfirmButton.gameObject);

            // The open gacha task's GoTo button leads to the mall screen.
            Click(Child("DailyTaskUI", "TaskItemGacha").GetComponent<DailyTaskListItemController>().GoToButton.gameObject);
            LoginTests.RunUntil(() => Shown("MallUI"));
        }

        [Fact]
        public void AnAdventureRunThatEndsCountsForItsDailyTask()
        {
            EnterMainScene();
            // The server's adventure run is set to the reward state at level 6 with a move forward
            // event, so the client resumes it at its win screen.
            ProAdventrueInfo run = AdventureHandlers.GetAdventure(_login._server);
            run.State = (int)AdventrueState.GetReward;
            run.CurrentLevel = 6;
            run.CurrentEvent = (int)AdventrueEventType.MoveForward;
            Click(_ui.DailyButton.gameObject);
            Click(Child("DailyTaskUI", "TaskItemAdventure").GetComponent<DailyTaskListItemController>().GoToButton.gameObject);
            // The run goes from its battle win screen through the reward screen to the activity
            // win screen, and MainUIButton then leads back to the main scene.
            LoginTests.RunUntil(() => Shown("AdventureUIPrefab") && Child("AdventureUIPrefab", "BattleWinRoot").activeInHierarchy);
            Click(Child("AdventureUIPrefab", "ContinueAdventureButton"));
            LoginTests.RunUntil(() => Shown("GetItemUI"));
            Click(LoginTests.Root("GetItemUI").GetComponentInChildren<GetItemUIController>(true).ConfirmButton.gameObject);
            LoginTests.RunUntil(() => Child("AdventureUIPrefab", "ActivityWinRoot").activeInHierarchy);
            Click(Child("AdventureUIPrefab", "MainUIButton"));
            LoginTests.RunUntil(() => !Shown("AdventureUIPrefab") && Shown("MainSceneUI"));

            Click(_ui.DailyButton.gameObject);
            DailyTaskListItemController adventure = Child("DailyTaskUI", "TaskItemAdventure").GetComponent<DailyTaskListItemController>();
            // Ending the run moved the adventure task's progress to 1/1.
            Assert.Equal("1/1", adventure.ProgressLabel.text);
            Click(adventure.GetAwardButton.gameObject);
            LoginTests.RunUntil(() => Shown("GetItemUI") && Player.DailyTasks.Single(t => t.Type == (int)DailyTaskType.Adventure).RewardTaken);
            // Claiming the adventure task adds 200 game money on top of 5000.
            Assert.Equal(5000 + 200, Player.GameMoney);
        }

        [Fact]
        public void EachButtonOpensItsScreenAndItsWayBackReturnsToTheMainScene()
        {
            EnterMainScene(player => player.Level = 10);
            // Each entry pairs a main scene button with the UI task it must start, the layer it
            // shows and the control that leads back; the PVE button returns by MainSceneButton and
            // chat by CloseButton, the rest by MainUIButton.
            var buttons = new[]
            {
                new { Button = "PVEButton", Task = "PveInstanceTask", Layer = "ChapterSelectionUI", Back = "MainSceneButton" },
                new { Button = "PVEExButton", Task = "PVEEventUITask", Layer = "PVEEventUI", Back = "MainUIButton" },
                new { Button = "PVPButton", Task = "PvpArenaUITask", Layer = "PvpArenaUI", Back = "MainUIButton" },
                new { Button = "SetupButton", Task = "SettingsUITask", Layer = "SettingsUI", Back = "MainUIButton" },
                new { Button = "GoldMoneyButton", Task = "RechargeUITask", Layer = "RechargeUI", Back = "MainUIButton" },
                new { Button = "FormationButton", Task = "BattleTeamUITask", Layer = "BattleTeamUI", Back = "MainUIButton" },
                new { Button = "SignInyButton", Task = "SignInUITask", Layer = "SignInUI", Back = "MainUIButton" },
                new { Button = "ActivityButton", Task = "GameActivityUITask", Layer = "GameActivityUI", Back = "MainUIButton" },
                new { Button = "FirstRechargeButton", Task = "GameActivityUITask", Layer = "GameActivityUI", Back = "MainUIButton" },
                new { Button = "CharacterButton", Task = "CardListUITask", Layer = "CardListUI", Back = "MainUIButton" },
                new { Button = "EquipmentButton", Task = "EquipListUITask", Layer = "EquipListUI", Back = "MainUIButton" },
                new { Button = "ExplodeButton", Task = "DecomposeUITask", Layer = "DecomposeUI", Back = "MainUIButton" },
                new { Button = "KongfuButton", Task = "KongfuListUITask", Layer = "KongfuListUI", Back = "MainUIButton" },
                new { Button = "PackageButton", Task = "ItemListUITask", Layer = "ItemListUI", Back = "MainUIButton" },
                new { Button = "MallButton", Task = "MallUITask", Layer = "MallUI", Back = "MainUIButton" },
                new { Button = "MailButton", Task = "MailListUITask", Layer = "MailListUI", Back = "MainUIButton" },
                new { Button = "HandBookButton", Task = "BookUITask", Layer = "BookUIPrefab", Back = "MainUIButton" },
                new { Button = "ChatButton", Task = "ChatLogUITask", Layer = "ChatLogUIPrefab", Back = "CloseButton" },
                new { Button = "DaoChangButton", Task = "DaoChangUITask", Layer = "DaoChangUI", Back = "MainUIButton" },
            };
            foreach (var b in buttons)
            {
                // The printed button name shows which entry a failure stopped on.
                Console.WriteLine("MainSceneTests: " + b.Button);
                Click(Child("MainSceneUI", b.Button));
                // The task's state is checked as well as the layer, so a layer shown without its
                // task running does not pass.
                LoginTests.RunUntil(() => Shown(b.Layer) && UITaskManager.Instance.GetUITask(b.Task).state == TaskState.Running);

                Click(Child(b.Layer, b.Back));
                // Each round must end back at a shown main scene with its task running, so the
                // next button starts from the same state.
                LoginTests.RunUntil(() => !Shown(b.Layer) && Shown("MainSceneUI"));
                Assert.Equal(TaskState.Running, UITaskManager.Instance.GetUITask("MainSceneUITask").state);
            }

            // The friend feature is not in this version: its button opens nothing, settings neither.
            Click(_ui.FriendButton.gameObject);
            // Once the scene's controller is cleared, no button runs the scene's handlers.
            _ui.ClearContext();
            Click(_ui.ChatButton.gameObject);
            Click(_ui.HandBookButton.gameObject);
            // Thirty frames give any screen those clicks could open time to appear before the
            // check.
            MainSceneClient.Frames(30);
            Assert.False(Shown("SettingsUI") || Shown("ChatLogUIPrefab") || Shown("BookUIPrefab"));
        }

        [Fact]
        public void WithNoCharacterShownTheCharacterAnimationsPlayNothing()
        {
            // The controller sits on a bare object with no character set up, and both animation
            // calls must return without throwing.
            CharacterShowController show = new GameObject("CharacterShow").AddComponent<CharacterShowController>();
            show.CharacterShowAnimation(FightProcessType.Invalid);
            show.ShowCelebrateAnimation();
        }

        [Fact]
        public void AButtonWhoseLevelIsNotReachedShowsItsTip()
        {
            EnterMainScene();
            // The new player is below the arena's level requirement, so the PVP button gives that
            // requirement's LowerLevelInfo as a tip, starts no arena task and stays on the main
            // scene.
            Click(_ui.PVPButton.gameObject);
            LoginTests.RunUntil(() => !string.IsNullOrEmpty(Tip()));

            Assert.Equal(LogicDataHelper.ConfigDataLoader.GetMainSceneUIFunctionLevelRequirement(UIFunctionType.Arena).LowerLevelInfo, Tip());
            Assert.Null(UITaskManager.Instance.GetUITask("PvpArenaUITask"));
            Assert.True(Shown("MainSceneUI"));
        }

        [Fact]
        public void TheServersAnnouncementsScrollInTheTicker()
        {
            EnterMainScene();
            ClientConfigDataLoader loader = (ClientConfigDataLoader)LogicDataHelper.ConfigDataLoader;
            // The ticker shows announcement 2 and then moves on to announcement 3.
            LoginTests.RunUntil(() => _ui.TitleAdvertiseText.text == loader.GetSystemAnnouncement(2).Content);
            LoginTests.RunUntil(() => _ui.TitleAdvertiseText.text == loader.GetSystemAnnouncement(3).Content);
        }

        [Fact]
        public void AButtonAsksForItsSoundWithTheSoundOnAndNotWithItOff()
        {
            EnterMainScene();
            // Waits for any sound from the login to end, so the checks below see only the click's
            // sound.
            LoginTests.RunUntil(() => !AudioManager.Instance.IsSoundPlaying());
            PlayerPrefs.SetInt("GameSound", 0);
            Click(_ui.DailyButton.gameObject);
            // With GameSound at 0, two frames pass and no sound has started.
            MainSceneClient.Frames(2);
            Assert.False(AudioManager.Instance.IsSoundPlaying());

            PlayerPrefs.SetInt("GameSound", 1);
            Click(_ui.DailyButton.gameObject);
            LoginTests.RunUntil(() => AudioManager.Instance.IsSoundPlaying());
        }

        [Fact]
        public void TheCharacterTalksALineOfTheTeamCardAfterItsPeriod()
        {
            EnterMainScene();
            PlayerContext context = GameClient.instance.playerContext;
            // The lines come from the card at the current team index, and the test waits until the
            // talk label shows one of them.
            List<string> lines = context.GetCardInfoByBattleTeamIndex(context.CurrentSelectCardIndex).ConfCardInfo.TalkText;
            LoginTests.RunUntil(() => lines.Contains(_ui.CharacterTalkLabel.text));
        }

        [Fact]
        public void TheAnnouncementShowsAgainAtTheNextLogin()
        {
            EnterMainScene();
            // The restart and a changed cache path make the second login run without the first
            // one's cached files.
            LoginTests.Restart();
            Application.temporaryCachePath += "2";
            LoginTests.Click(_login.StartClient("alice").EnterGameButton);
            CloseAnnouncement();
            ClientConfigDataLoader loader = (ClientConfigDataLoader)LogicDataHelper.ConfigDataLoader;
            // Single requires the second login to carry exactly one announcement, and it must be
            // announcement 4.
            Assert.Equal(loader.GetSystemAnnouncement(4).Content, GameClient.instance.playerContext.proLoginAnnouncementInfo.Single().Content);
        }

        [Fact]
        public void TheDailyKongfuRobActiveInstanceAndJuxianzhuangTasksGoToTheirScreens()
        {
            EnterMainScene();
            // Each daily task's GoTo opens the layer named here, whose UI task is the layer name
            // plus Task, and its ReturnButton leads back to the main scene.
            var goTos = new[]
            {
                new { Task = "TaskItemKongfuRob", Layer = "KongfuRobUI" },
                new { Task = "TaskItemActiveInstance", Layer = "ChuangWangBaoZangUI" },
                new { Task = "TaskItemJuxianzhuangTask", Layer = "JuXianZhuangWeiRenUI" },
            };
            foreach (var g in goTos)
            {
                // The task list is opened again each round, since going to a screen leaves it.
                Click(_ui.DailyButton.gameObject);
                Click(Child("DailyTaskUI", g.Task).GetComponent<DailyTaskListItemController>().GoToButton.gameObject);
                LoginTests.RunUntil(() => Shown(g.Layer) && UITaskManager.Instance.GetUITask(g.Layer + "Task").state == TaskState.Running);

                Click(Child(g.Layer, "ReturnButton"));
                LoginTests.RunUntil(() => !Shown(g.Layer) && UITaskManager.Instance.GetUITask("MainSceneUITask").state == TaskState.Running);
            }
        }
    }
}
