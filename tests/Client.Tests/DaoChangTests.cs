/*
 * Drives the dao chang activity from the main scene. It opens the activity's screen, then sends
 * the application, the challenge purchase and the fight check directly as net tasks. After each
 * step it checks both the server's player and the client's player context. Each test gets its own
 * main scene fixture and disposes it afterwards.
 */
using System;
using GameServer;
using Quaterex.ProjectM.Config;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The dao chang: its info opens its screen from the main scene; the application, the purchase
    /// and the fight check have no screen in this version and are sent by their net tasks.
    /// </summary>
    public class DaoChangTests : IDisposable
    {
        private readonly MainSceneTests _main = new MainSceneTests();

        public void Dispose()
        {
            _main.Dispose();
        }

        [Fact]
        public void ApplyBuyAChallengeAndCheckAFightAgainstAnOpponent()
        {
            _main.EnterMainScene();
            Player player = _main._login._server.Player;
            PlayerContext playerContext = GameClient.instance.playerContext;
            // The test expects that opening the screen fetches the info, and that a fresh player
            // is in the application phase.
            MainSceneTests.Click(_main._ui.DaoChangButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("DaoChangUI"));
            Assert.Equal(DaoChangActivityState.Application, playerContext.clientDaoChangInfo.State);

            // The first application returns 0. A second one is refused with ResultApplied, so a
            // player can apply only once.
            Assert.Equal(0, CardsTests.Run(new DaoChangApplicationReqNetTask()).ApplyResult);
            Assert.True(player.DaoChangApplied);
            Assert.True(playerContext.clientDaoChangInfo.ApplicationFinished);
            Assert.Equal(DaoChangHandlers.ResultApplied, CardsTests.Run(new DaoChangApplicationReqNetTask()).ApplyResult);

            // The state is set on the server directly, so the test reaches the fight phase without
            // waiting. With 49 gold the purchase fails with ResultGold. With 60 gold it succeeds
            // and the client's gold drops to 10, so one purchase costs 50.
            player.DaoChangState = DaoChangActivityState.Fight;
            player.GoldMoney = 49;
            DaoChangChallengeCountPurchaseReqNetTask purchase = CardsTests.Run(new DaoChangChallengeCountPurchaseReqNetTask());
            Assert.False(purchase.isSuccess);
            Assert.Equal(DaoChangHandlers.ResultGold, purchase.Result);
            player.GoldMoney = 60;
            Assert.Equal(0, CardsTests.Run(new DaoChangChallengeCountPurchaseReqNetTask()).Result);
            LoginTests.RunUntil(() => playerContext.goldMoney == 10);
            // After the purchase the count is 6. One verified fight then leaves 5 in
            // ChallengeNumLeft.
            Assert.Equal(6, player.DaoChangChallengeCount);

            // An unknown opponent name fails. The npc: prefixed name is expected to verify, and
            // its FightInfo has two entries in Team0.
            Assert.False(CardsTests.Run(new DaoChangPVPFightResultVerifyReqNetTask("nobody")).isSuccess);
            DaoChangPVPFightResultVerifyReqNetTask verify = CardsTests.Run(new DaoChangPVPFightResultVerifyReqNetTask("npc:乔峰"));
            Assert.True(verify.isSuccess);
            Assert.Equal(5u, verify.Msg.ChallengeNumLeft);
            Assert.Equal(2, verify.Msg.FightInfo.Team0.Count);
        }
    }
}
