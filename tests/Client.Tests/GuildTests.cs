/*
 * Covers the guild screens against the game server from LoginTests: listing and searching, the
 * create checks, creating, joining, and the leader's member management, log and resignation. Each
 * test logs "hero" in with a chosen VIP level and gold, then fetches guild info into the player
 * context. It then starts a UI task and drives its controls, checking the screen's labels and the
 * server's guild data. Changes made on the server's player after login reach the client only
 * through PlayerInfoRefresh.
 */
using System;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Protocol;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The guild screens, started through UITaskManager after a login (LoginTests' server and client).
    /// </summary>
    public class GuildTests : IDisposable
    {
        /// <summary>
        /// _server is the login helper's server, captured in the constructor once the server has
        /// started.
        /// </summary>
        private readonly LoginTests _login = new LoginTests();
        private readonly Server _server;

        public GuildTests()
        {
            this._login.StartServer("1.0.0");
            this._server = this._login._server;
        }

        public void Dispose()
        {
            this._login.Dispose();
        }

        /// <summary>
        /// Logs "hero" in; the server's player has that VIP level and gold.
        /// </summary>
        private PlayerContext LogIn(int vipLevel, int gold)
        {
            // The server's player is replaced before the client connects, so the login reads these
            // values.
            this._server.Player = Player.Create("hero", this._server.Data);
            this._server.Player.VIPLevel = vipLevel;
            this._server.Player.GoldMoney = gold;
            LoginTests.Click(this._login.StartClient("hero").EnterGameButton);
            // Login counts as done once the login task has ended and the client has the player's
            // name.
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("LoginTask") == null && GameClient.instance.playerContext.bjName != null);
            return GameClient.instance.playerContext;
        }

        private static string Tip()
        {
            // Reads the tip box text now. Callers poll it because the tip appears only after a
            // server reply.
            return CardsTests.Screen<TipsBoxUIController>("TipsBoxUI").infoLabel.text;
        }

        private static string[] Shown<T>(GameObject root, Func<T, string> text) where T : Component
        {
            // Only active components are read (false), so hidden items don't count. Null texts are
            // dropped.
            return root.GetComponentsInChildren<T>(false).Select(text).Where(value => value != null).ToArray();
        }

        /// <summary>
        /// What a screen opening the guild screens would do first: fetch the guilds.
        /// </summary>
        private static void RefreshGuildInfo(PlayerContext playerContext)
        {
            // Waits for the guild info reply before returning, so the guild data is in the player
            // context before a guild task starts.
            bool listed = false;
            playerContext.EventOnGuildInfoAck += ack => listed = true;
            playerContext.OnGuildInfoReq();
            LoginTests.RunUntil(() => listed);
        }

        private GuildListAndCreateUIController StartGuildList(PlayerContext playerContext)
        {
            RefreshGuildInfo(playerContext);
            UITaskManager.Instance.StartUITask<GuildListAndCreateUITak>("GuildListAndCreateUITak", task => task.SetupForStart());
            GuildListAndCreateUIController ui = CardsTests.Screen<GuildListAndCreateUIController>("GuildListAndCreateUIPrefab");
            // The list is ready once its task is running and the "none" label is hidden.
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("GuildListAndCreateUITak").state == TaskState.Running && !ui.GuildListUIRoot.NoneLabel.gameObject.activeSelf);
            return ui;
        }

        private static string[] GuildNames(GuildListAndCreateUIController ui)
        {
            return Shown<GuildItemUIController>(ui.GuildListUIRoot.GuildItemUIRoot.gameObject, item => item.GuildName.text);
        }

        [Fact]
        public void TheListShowsTheServersGuildsAndASearchShowsTheOneNamed()
        {
            GuildListAndCreateUIController ui = StartGuildList(LogIn(0, 100));
            // The server starts with these three guilds. The first row shows its leader and a
            // "3/15" member count.
            Assert.Equal(new[] { "青云帮", "天龙会", "逍遥派" }, GuildNames(ui));
            GuildItemUIController first = ui.GuildListUIRoot.GuildItemUIRoot.GetComponentInChildren<GuildItemUIController>();
            Assert.Equal("慕容复", first.GuildCEOName.text);
            Assert.Equal("3/15", first.MemberCount.text);

            // Searching for part of a name leaves one row, showing the full name.
            ui.GuildListUIRoot.SearchUIInput.value = "天龙";
            LoginTests.Click(ui.GuildListUIRoot.SearchButton);
            LoginTests.RunUntil(() => GuildNames(ui).Length == 1);
            Assert.Equal("天龙会", GuildNames(ui)[0]);
        }

        [Fact]
        public void CreateIsStoppedForTooLittleGoldOrVipAndARefusedNameIsNoSuccess()
        {
            // With 10 gold against a cost of 50, the create click opens the lack-money box instead
            // of a tip.
            PlayerContext playerContext = LogIn(0, 10);
            GuildListAndCreateUIController ui = StartGuildList(playerContext);
            LoginTests.Click(ui.GuildListUIRoot.CreateGuildButton);
            Assert.True(ui.GuildCreatUIRoot.gameObject.activeSelf);
            Assert.Equal("50", ui.GuildCreatUIRoot.CostLabel.text);
            LoginTests.Click(ui.GuildCreatUIRoot.CreateButton);
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("LackMoneyMsgBoxUITask") != null);

            // Gold is now 100 but VIP is still 0, so the tip names VIP level 1 as the requirement.
            this._server.Player.GoldMoney = 100;
            PlayerInfoRefresh();
            LoginTests.Click(ui.GuildCreatUIRoot.CreateButton);
            LoginTests.RunUntil(() => Tip() == string.Format(LoginTests.Text("GuildCreateVIPLevelFail"), 1));

            // The client's own checks pass; the server refuses the name in use.
            this._server.Player.VIPLevel = 1;
            PlayerInfoRefresh();
            ui.GuildCreatUIRoot.GuildNameUIInput.value = "天龙会";
            LoginTests.Click(ui.GuildCreatUIRoot.CreateButton);
            LoginTests.RunUntil(() => Tip() == LoginTests.Text("GuildCreateNameisOccupyed"));
            // An empty name is refused with its own tip.
            ui.GuildCreatUIRoot.GuildNameUIInput.value = string.Empty;
            LoginTests.Click(ui.GuildCreatUIRoot.CreateButton);
            LoginTests.RunUntil(() => Tip() == LoginTests.Text("GuildCreateNameFail"));
            // One more frame lets any late reply arrive. The test then checks that no guild
            // exists, no detail task opened and the 100 gold is unspent.
            EngineLoop.Frame(1f / 30f);
            Assert.Null(playerContext.GuildCtx.proGuildDetailInfo);
            Assert.Null(UITaskManager.Instance.GetUITask("GuildDetailInfoUITak"));
            Assert.Equal(100, this._server.Player.GoldMoney);
        }

        /// <summary>
        /// The server's player values reach the client as at login.
        /// </summary>
        private void PlayerInfoRefresh()
        {
            // vip is read before sending, so the wait compares against the server's values. The
            // refresh is done when both VIP level and gold match on the client.
            int vip = this._server.Player.VIPLevel;
            GameClient.instance.serverConnection.SendMessage(new PlayerInfoReq());
            LoginTests.RunUntil(() => GameClient.instance.playerContext.VIPLevel == vip && GameClient.instance.playerContext.goldMoney == this._server.Player.GoldMoney);
        }

        [Fact]
        public void AGoodNameCreatesTheGuildAndTheDetailOpensWithThePlayerAsLeader()
        {
            // With VIP 1 and 100 gold the create goes through. The list task closes, the detail
            // opens with hero marked as CEO, and gold drops from 100 to 50.
            PlayerContext playerContext = LogIn(1, 100);
            GuildListAndCreateUIController ui = StartGuildList(playerContext);
            LoginTests.Click(ui.GuildListUIRoot.CreateGuildButton);
            ui.GuildCreatUIRoot.GuildNameUIInput.value = "Heroes";
            LoginTests.Click(ui.GuildCreatUIRoot.CreateButton);

            GuildDetailInfoUIController detail = CardsTests.Screen<GuildDetailInfoUIController>("GuildDetailInfoUIPrefab");
            LoginTests.RunUntil(() => detail.GuildNameLabel.text == "Heroes");
            Assert.Null(UITaskManager.Instance.GetUITask("GuildListAndCreateUITak"));
            GuildMemberInfoUIController row = detail.GuildMemberItemListRoot.GetComponentInChildren<GuildMemberInfoUIController>();
            Assert.Equal("hero", row.MemberNameLabel.text);
            Assert.True(row.TitleBG_CEO.activeSelf);
            Assert.Equal(50, playerContext.goldMoney);
            Assert.Equal("hero", this._server.Guilds.Guilds.Single(guild => guild.Name == "Heroes").Members.Single().Name);
        }

        [Fact]
        public void TheLeaderManagesMembersReadsTheLogAndResignsBackToTheList()
        {
            PlayerContext playerContext = LogIn(1, 100);
            bool created = false;
            // Creates the guild through the player context rather than the screens, then adds two
            // members directly on the server.
            playerContext.EventOnGuildCreateAck += ack => created = ack.Result == 0;
            playerContext.OnGuildCreateReq("Heroes");
            LoginTests.RunUntil(() => created);
            Guild guild = this._server.Guilds.FindGuildOf("hero");
            // Ann was last online 3 h 10 min ago, which her row shows as "3" with the hour marker.
            // Bob was last online 2 days ago, which shows the day marker.
            this._server.Guilds.Join(guild, new ProGuildMemberInfo { UserId = "u2", Name = "Ann", Level = 12, BattleTeamCardId = 2, LastOnlineTime = DateTime.Now.AddHours(-3).AddMinutes(-10).Ticks });
            this._server.Guilds.Join(guild, new ProGuildMemberInfo { UserId = "u3", Name = "Bob", Level = 8, BattleTeamCardId = 1, LastOnlineTime = DateTime.Now.AddDays(-2).Ticks });
            RefreshGuildInfo(playerContext);
            UITaskManager.Instance.StartUITask<GuildDetailInfoUITak>("GuildDetailInfoUITak", task => task.SetupForStart());
            GuildDetailInfoUIController ui = CardsTests.Screen<GuildDetailInfoUIController>("GuildDetailInfoUIPrefab");
            // The detail shows three rows (hero, Ann and Bob) once the refreshed info arrives.
            LoginTests.RunUntil(() => Rows(ui).Length == 3);
            GuildMemberInfoUIController ann = Rows(ui).Single(row => row.MemberNameLabel.text == "Ann");
            Assert.Equal("12", ann.MemberLevelLabel.text);
            Assert.Equal("3", ann.LastOnLineTimeLabel.text);
            Assert.True(ann.LastOnLineTime_Hour.activeSelf);
            Assert.True(Rows(ui).Single(row => row.MemberNameLabel.text == "Bob").LastOnLineTime_Day.activeSelf);

            LoginTests.Click(ann.DetailInfoButton);
            GuildMemberManageUIController manage = ui.GuildMemberDetailInfoRoot.GuildMemberManageUIRoot;
            Assert.True(ui.GuildMemberDetailInfoRoot.gameObject.activeSelf);
            Assert.Equal("Ann", ui.GuildMemberDetailInfoRoot.MemberNameLabel.text);
            // For a staff member only promotion is offered. After promotion to VP the demote
            // button appears.
            Assert.True(manage.PromotionButton.gameObject.activeSelf);
            Assert.False(manage.DemotionButton.gameObject.activeSelf);
            LoginTests.Click(manage.PromotionButton);
            LoginTests.RunUntil(() => guild.Members.Single(member => member.Name == "Ann").TitleId == GuildHandlers.TitleVP && Rows(ui).Single(row => row.MemberNameLabel.text == "Ann").TitleBG_VP.activeSelf);

            // Rows are looked up again by name after each change instead of reusing ann.
            LoginTests.Click(Rows(ui).Single(row => row.MemberNameLabel.text == "Ann").DetailInfoButton);
            Assert.True(manage.DemotionButton.gameObject.activeSelf);
            LoginTests.Click(manage.DemotionButton);
            LoginTests.RunUntil(() => guild.Members.Single(member => member.Name == "Ann").TitleId == GuildHandlers.TitleStaff && Rows(ui).Single(row => row.MemberNameLabel.text == "Ann").TitleBG_Staff.activeSelf);

            // Firing Bob removes his row and his membership on the server.
            LoginTests.Click(Rows(ui).Single(row => row.MemberNameLabel.text == "Bob").DetailInfoButton);
            LoginTests.Click(manage.BFireButton);
            LoginTests.RunUntil(() => Rows(ui).Length == 2);
            Assert.DoesNotContain(guild.Members, member => member.Name == "Bob");

            LoginTests.Click(ui.GuildLogButton);
            LoginTests.RunUntil(() => ui.GuildLogRoot.gameObject.activeSelf);
            string[] log = Shown<GuildLogItemUIController>(ui.GuildLogRoot.GuildLogItemListRoot.gameObject, item => item.MessageLabel.text);
            // The log lists newest first: Bob's firing is at the top and the creation at the
            // bottom, with six entries in all.
            Assert.Equal(string.Format(LoginTests.Text("GuildEventFired"), "Bob"), log[0]);
            Assert.Equal(string.Format(LoginTests.Text("GuildEventCreate"), "hero"), log.Last());
            Assert.Equal(6, log.Length);

            LoginTests.Click(ui.GuildLogRoot.CloseButton);
            // Resigning takes hero out of the guild. The detail task ends, the list returns with
            // its three guilds, and the context's detail info is cleared.
            LoginTests.Click(ui.GuildResignButton);
            GuildListAndCreateUIController list = CardsTests.Screen<GuildListAndCreateUIController>("GuildListAndCreateUIPrefab");
            LoginTests.RunUntil(() => UITaskManager.Instance.GetUITask("GuildDetailInfoUITak") == null && GuildNames(list).Length == 3);
            Assert.Null(this._server.Guilds.FindGuildOf("hero"));
            Assert.Null(playerContext.GuildCtx.proGuildDetailInfo);
        }

        private static GuildMemberInfoUIController[] Rows(GuildDetailInfoUIController ui)
        {
            // Only active rows are returned, so hidden rows are left out.
            return ui.GuildMemberItemListRoot.GetComponentsInChildren<GuildMemberInfoUIController>(false);
        }

        [Fact]
        public void JoiningAGuildFromTheListOpensItsDetailWithThePlayerAsStaff()
        {
            GuildListAndCreateUIController ui = StartGuildList(LogIn(0, 100));
            // Joining from a list row opens that guild's detail with two rows, hero among them as
            // staff. The server's guild then has two members.
            GuildItemUIController row = ui.GuildListUIRoot.GuildItemUIRoot.GetComponentsInChildren<GuildItemUIController>().Single(item => item.GuildName.text == "逍遥派");
            LoginTests.Click(row.JoinButton);

            GuildDetailInfoUIController detail = CardsTests.Screen<GuildDetailInfoUIController>("GuildDetailInfoUIPrefab");
            LoginTests.RunUntil(() => detail.GuildNameLabel.text == "逍遥派" && Rows(detail).Length == 2);
            Assert.True(Rows(detail).Single(member => member.MemberNameLabel.text == "hero").TitleBG_Staff.activeSelf);
            Assert.Equal(2, this._server.Guilds.FindGuildOf("hero").Members.Count);
        }
    }
}
