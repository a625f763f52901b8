/*
 * Checks the new player's guide. A fresh player goes through the opening and naming screens, and
 * the guide overlay then shows at step 1. Pressing the daily button ends the guide, moves both
 * server and client to step 2, and opens the daily task screen.
 */
using System;
using GameServer;
using Quaterex.ProjectM.Core;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The new player's guide overlay over the main scene (MainSceneTests' login and helpers).
    /// </summary>
    public class UserGuideTests : IDisposable
    {
        private readonly MainSceneTests _main = new MainSceneTests();

        public void Dispose()
        {
            _main.Dispose();
        }

        [Fact]
        public void AfterNamingTheGuideOverlayShowsAndTheNextPressEndsItAndSendsItsStep()
        {
            // A new player who has picked a card: the opening, then the main scene asks for a name.
            _main._login.StartServer("1.0.0");
            Player player = Player.Create("alice", _main._login._server.Data);
            player.CardSelectOneInThreeFlag = true;
            _main._login._server.Player = player;
            LoginTests.Click(_main._login.StartClient("alice").EnterGameButton);
            LoginTests.RunUntil(() => LoginTests.Root("OpeningUI") != null);
            // The first button found under the opening screen moves on to naming.
            MainSceneTests.Click(LoginTests.Root("OpeningUI").GetComponentInChildren<UIButton>(true).gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("PlayerNameChange"));
            RenameUIController rename = LoginTests.Root("PlayerNameChange").GetComponentInChildren<RenameUIController>(true);
            rename.NameInput.value = "林青";
            MainSceneTests.Click(rename.ConfirmButton.gameObject);

            LoginTests.RunUntil(() => MainSceneTests.Shown("UserGuideUI"));
            Assert.Equal(1, player.UserGuideStep);
            // The guide is driven by a UI task named UserGuideUITask, which must still be running
            // while the overlay is up.
            Assert.Equal(TaskState.Running, UITaskManager.Instance.GetUITask("UserGuideUITask").state);

            MainSceneTests.Click(LoginTests.Root("MainSceneUI").GetComponentInChildren<MainSceneUIController>(true).DailyButton.gameObject);
            // The client's step becomes 2 only after the step is sent and answered, so it is
            // polled before the server's value is read.
            LoginTests.RunUntil(() => GameClient.instance.playerContext.UserGuideCurrStep == 2);
            Assert.Equal(2, player.UserGuideStep);
            Assert.False(MainSceneTests.Shown("UserGuideUI"));
            Assert.True(MainSceneTests.Shown("DailyTaskUI"));
        }
    }
}
