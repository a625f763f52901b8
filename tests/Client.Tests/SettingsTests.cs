/*
 * Exercises the settings screen opened from the main scene. It covers the music toggle and how its
 * off state survives a restart through PlayerPrefs. It also covers coupon redemption with an
 * unknown, a good and a reused code. Finally, it covers the relogin button, which returns to the
 * login screen and lets another account enter. Each test logs in through the MainSceneTests
 * fixture, opens the screen with OpenSettings and checks the UI, the server's Player or the
 * client's player context. Dispose releases that fixture after each test.
 */
using System;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The settings screen, opened from the main scene (MainSceneTests' login and helpers).
    /// </summary>
    public class SettingsTests : IDisposable
    {
        private readonly MainSceneTests _main = new MainSceneTests();

        public void Dispose()
        {
            _main.Dispose();
        }

        /// <summary>
        /// Callers read MusicToggle as soon as this returns, so the one-frame step before finding
        /// the controller is what makes the stored value visible.
        /// </summary>
        private SettingsUIController OpenSettings()
        {
            MainSceneTests.Click(_main._ui.SetupButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("SettingsUI"));
            // The toggles start (and take their values) at the next frame.
            EngineLoop.Frame(1f / 30f);
            return LoginTests.Root("SettingsUI").GetComponentInChildren<SettingsUIController>(true);
        }

        private static AudioSource Music()
        {
            // Background music plays from the AudioSource on the AudioRoot object.
            return LoginTests.Root("AudioRoot").GetComponent<AudioSource>();
        }

        [Fact]
        public void TurningMusicOffStopsItAndItStaysOffAfterARestart()
        {
            _main.EnterMainScene();
            SettingsUIController ui = OpenSettings();
            Assert.True(ui.MusicToggle.value);
            // Music is on by default but only starts playing after some frames, hence the wait.
            LoginTests.RunUntil(() => Music().isPlaying);

            MainSceneTests.Click(ui.MusicToggle.gameObject);
            // The toggle stops the music at once and stores 0 under GameMusic.
            Assert.False(Music().isPlaying);
            Assert.Equal(0, PlayerPrefs.GetInt("GameMusic"));

            // A new run of the program: the old one's log file stays open in its cache folder.
            LoginTests.Restart();
            Application.temporaryCachePath += "2";
            LoginTests.Click(_main._login.StartClient("alice").EnterGameButton);
            LoginTests.RunUntil(() => MainSceneTests.Shown("MainSceneUI"));
            // The restart built a new main scene, so the fixture's _ui is replaced before
            // OpenSettings uses its SetupButton.
            _main._ui = LoginTests.Root("MainSceneUI").GetComponentInChildren<MainSceneUIController>(true);
            MainSceneTests.CloseAnnouncement();
            ui = OpenSettings();
            // The music toggle comes back off from the stored preference, while sound, never
            // touched, stays on.
            Assert.False(ui.MusicToggle.value);
            Assert.True(ui.SoundToggle.value);
            Assert.False(Music().isPlaying);

            MainSceneTests.Click(ui.MusicToggle.gameObject);
            // Turning the toggle back on starts the music again.
            LoginTests.RunUntil(() => Music().isPlaying);
        }

        [Fact]
        public void AGoodCouponGivesItsItemsOnceAndAnUnknownOneShowsItsTip()
        {
            _main.EnterMainScene();
            Player player = _main._login._server.Player;
            int gold = player.GoldMoney;
            SettingsUIController ui = OpenSettings();

            MainSceneTests.Click(ui.CouponButton.gameObject);
            Assert.True(ui.CouponDialog.activeSelf);
            // An unknown code is answered with the localized wrong-code tip and gives nothing.
            ui.CouponInput.value = "NOSUCH99";
            MainSceneTests.Click(ui.CouponCommitButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("CouponErrorWrongCode"));

            MainSceneTests.Click(ui.CouponButton.gameObject);
            ui.CouponInput.value = "WELCOME2015";
            MainSceneTests.Click(ui.CouponCommitButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("GetItemUI"));
            // The good code yields two items with counts 50 and 2, in that order; the 50 is gold,
            // as the balance check below shows.
            Assert.Equal(new[] { "50", "2" }, LoginTests.Root("GetItemUI").GetComponentsInChildren<GetItemUIItemController>().Select(item => item.NumLabel.text));
            Assert.Equal(gold + 50, player.GoldMoney);
            LoginTests.RunUntil(() => GameClient.instance.playerContext.goldMoney == gold + 50);

            MainSceneTests.Click(ui.CouponButton.gameObject);
            ui.CouponInput.value = "WELCOME2015";
            // Redeeming the same code again is refused with the already-used tip, and the gold
            // stays at its once-raised value.
            MainSceneTests.Click(ui.CouponCommitButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Tip() == LoginTests.Text("CouponErrorAlreadyUsed"));
            Assert.Equal(gold + 50, player.GoldMoney);
        }

        [Fact]
        public void ReloginShowsTheLoginScreenAloneAndAnotherAccountStartsAFreshMainScene()
        {
            _main.EnterMainScene();
            SettingsUIController ui = OpenSettings();
            Assert.False(string.IsNullOrEmpty(ui.ClientVersionSeqLabel.text));

            // Relogin clears the client's player context and hides both the settings screen and
            // the main scene.
            MainSceneTests.Click(ui.RLoginButton.gameObject);
            LoginTests.RunUntil(() => MainSceneTests.Shown("LoginUI"));
            Assert.Null(GameClient.instance.playerContext);
            Assert.False(MainSceneTests.Shown("SettingsUI"));
            Assert.False(MainSceneTests.Shown("MainSceneUI"));

            // The old server is disposed and a fresh one started so a second account can be set up
            // at guide step 1 and level 7. That account enters through the login screen's account
            // form rather than StartClient.
            _main._login.Dispose();
            _main._login.StartServer("1.0.0");
            Player bob = Player.Create("bob", _main._login._server.Data);
            bob.UserGuideStep = 1;
            bob.Level = 7;
            _main._login._server.Player = bob;
            LoginUIController login = LoginTests.Root("LoginUI").GetComponentInChildren<LoginUIController>(true);
            LoginTests.Click(login.AccountNameButton);
            login.AccountInput.value = "bob";
            login.PasswardInput.value = "secret";
            LoginTests.Click(login.LoginInputLoginButton);
            LoginTests.RunUntil(() => MainSceneTests.Shown("MainSceneUI"));
            MainSceneUIController main = LoginTests.Root("MainSceneUI").GetComponentInChildren<MainSceneUIController>(true);
            // The name label fills some time after the scene shows, so it is polled before the
            // level label is read.
            LoginTests.RunUntil(() => main.BJNameLable.text == "bob");
            Assert.Equal("7", main.LevelLable.text);
        }
    }
}
