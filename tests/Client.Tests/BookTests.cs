/*
 * Drives the card book through a client logged in to the main scene. MainSceneClient wraps a
 * MainSceneTests instance that enters the main scene on construction, and exposes its server, the
 * main scene's controller and the player context. It also offers helpers that advance engine
 * frames, wait for a condition, click through UICamera and check whether a UI task is running. The
 * book test opens the book and compares its slots and count label with the card table and the
 * server player's cards. It then turns equipment pages by simulated swipes, and opens and leaves
 * detail screens, checking after each step which UI tasks run.
 */
using System;
using System.Linq;
using GameServer;
using Quaterex.ProjectM.Core;
using Quaterex.ProjectM.Tasks;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// A player past the new-player guide logged in to the main scene, through MainSceneTests' login
    /// (used by the book and chat tests).
    /// </summary>
    internal sealed class MainSceneClient : IDisposable
    {
        /// <summary>
        /// Each client owns its own MainSceneTests, whose login supplies the Server property below.
        /// </summary>
        private readonly MainSceneTests _main = new MainSceneTests();

        public MainSceneClient()
        {
            // The main scene is entered here, so the tests can click its buttons as soon as
            // construction returns.
            this._main.EnterMainScene();
        }

        public Server Server
        {
            // Reads the login test's internal server field, so this is the same server the client
            // logged in against.
            get { return this._main._login._server; }
        }

        public MainSceneUIController MainScene
        {
            get { return this._main._ui; }
        }

        public PlayerContext Context
        {
            // Read from the GameClient singleton on each access rather than stored, so it reflects
            // the context the client holds at that moment.
            get { return GameClient.instance.playerContext; }
        }

        public void Dispose()
        {
            this._main.Dispose();
            // Any exception the engine loop recorded during the test fails it here, after the
            // main-scene test is disposed.
            Assert.Empty(EngineLoop.Exceptions);
        }

        public static void RunUntil(Func<bool> condition)
        {
            // Steps up to 1000 frames with short sleeps, then asserts the condition.
            LoginTests.RunUntil(condition);
        }

        public static void Frames(int count)
        {
            // Fixed 1/30 s steps, so 30 frames advance engine time by one second; unlike RunUntil
            // there is no sleep between them.
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(1f / 30f);
            }
        }

        public static GameObject Root(string name)
        {
            return LoginTests.Root(name);
        }

        /// <summary>
        /// The controller of a layer once the layer shows.
        /// </summary>
        public static T Shown<T>(string layer) where T : Component
        {
            // The layer root is looked up afresh on each call, and inactive children are included,
            // since the controller can exist before its layer is shown.
            Func<T> ctrl = () => Root(layer) == null ? null : Root(layer).GetComponentInChildren<T>(true);
            // Waits for activeInHierarchy, not just existence, because the layer can be built
            // while still hidden.
            RunUntil(() => ctrl() != null && ctrl().gameObject.activeInHierarchy);
            return ctrl();
        }

        public static void Click(GameObject go)
        {
            // The OnClick message goes straight to the object, then one frame runs so that
            // handlers acting on the next update take effect.
            UICamera.Notify(go, "OnClick", null);
            Frames(1);
        }

        public static bool IsRunning(string taskName)
        {
            // A removed task gives null and so false; a task that is still held only counts while
            // its state is Running.
            Task task = UITaskManager.Instance.GetUITask(taskName);
            return task != null && task.state == TaskState.Running;
        }
    }

    /// <summary>
    /// The card book opened from the main scene's HandBook button.
    /// </summary>
    public class BookTests
    {
        private static BookItemUIController[] Slots(BookUIController book)
        {
            // Only active slots count as shown entries; the second equipment page, for example,
            // shows 2 of the list's slots.
            return book.BookItemControllerList.Where(slot => slot.gameObject.activeSelf).ToArray();
        }

        /// <summary>
        /// The selected point's index among the shown page points, and how many are shown.
        /// </summary>
        private static Tuple<int, int> PagePoints(BookUIController book)
        {
            // Takes the page-point controllers under the template's parent, passing false so that
            // hidden points are left out.
            BookUIPagePointItemController[] points = book.PageRoot.PagePoint.transform.parent.GetComponentsInChildren<BookUIPagePointItemController>(false);
            // FindIndex gives -1 when no point's SelectedPoint is active; (1, 2), for example,
            // means the second of two points is selected.
            return Tuple.Create(Array.FindIndex(points, point => point.SelectedPoint.gameObject.activeSelf), points.Length);
        }

        private static void Swipe(GameObject go, float x)
        {
            // A press, a drag along x and a release make one swipe; the tests use -40 to move to
            // the next page.
            UICamera.Notify(go, "OnPress", true);
            UICamera.Notify(go, "OnDrag", new Vector2(x, 0f));
            UICamera.Notify(go, "OnPress", false);
            MainSceneClient.Frames(1);
        }

        [Fact]
        public void BookShowsOwnedEntriesUnlockedTurnsPagesAndOpensDetails()
        {
            using (MainSceneClient client = new MainSceneClient())
            {
                MainSceneClient.Click(client.MainScene.HandBookButton.gameObject);
                BookUIController book = MainSceneClient.Shown<BookUIController>("BookUIPrefab");
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("BookUITask"));

                // Cards: every card of the table, the server player's (the two starting cards) unlocked.
                BookItemUIController[] slots = Slots(book);
                int[] owned = client.Server.Player.Cards.Select(card => card.CardId).ToArray();
                // For example "2/N", where N is the size of the client's card table.
                string cardCount = string.Format("2/{0}", client.Context.AllCardInfoList.Count);
                Assert.Equal(client.Context.AllCardInfoList.Select(card => card.CharacterName), slots.Select(slot => slot.IconNameLabel.text));
                // LockBG must be active exactly on the slots whose card the player does not own,
                // in table order.
                Assert.Equal(client.Context.AllCardInfoList.Select(card => !owned.Contains(card.CardId)), slots.Select(slot => slot.LockBG.activeSelf));
                Assert.Equal(cardCount, book.NumLabel.text);
                // All cards fit on one page, so one page point shows and it is selected.
                Assert.Equal(Tuple.Create(0, 1), PagePoints(book));

                // Equipment: twenty entries on two pages; a swipe left turns to the second, past the end it stays.
                MainSceneClient.Click(book.UnselectedEquipTab.gameObject);
                Assert.Equal("2/20", book.NumLabel.text);
                Assert.Equal(Tuple.Create(0, 2), PagePoints(book));
                // Eighteen entries fill the first page, so the second page holds the remaining 2
                // of the 20.
                Assert.Equal(18, Slots(book).Length);
                Swipe(book.BookBG.gameObject, -40f);
                // The first swipe, on the background, turns to page two; this one starts on a slot
                // and goes past the last page, so the book must stay where it is.
                Swipe(Slots(book)[0].Button.gameObject, -40f);
                Assert.Equal(Tuple.Create(1, 2), PagePoints(book));
                Assert.Equal(new string[] { "金戒", "珠串" }, Slots(book).Select(slot => slot.IconNameLabel.text));

                // An equipment's detail opens over the book and goes back to it.
                MainSceneClient.Click(Slots(book)[0].Button.gameObject);
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("EquipKongfuDetailUITask"));
                MainSceneClient.Click(MainSceneClient.Shown<ReturnButtonUIController>("EquipKongfuDetailUI").ReturnButton.gameObject);
                // Leaving the equipment detail ends its task while the book stays open beneath it.
                Assert.False(MainSceneClient.IsRunning("EquipKongfuDetailUITask"));

                // A card's detail takes the book's place; its return brings the book back on the card tab.
                MainSceneClient.Click(book.UnselectedCardTab.gameObject);
                MainSceneClient.Click(Slots(book)[2].Button.gameObject);
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("CardInfoUITask"));
                // The card info task replaces the book rather than opening over it.
                Assert.False(MainSceneClient.IsRunning("BookUITask"));
                MainSceneClient.Click(MainSceneClient.Shown<ReturnButtonUIController>("CardInfoUI").ReturnButton.gameObject);
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("BookUITask"));
                // The count label still shows the card tab's value, so the book came back on the
                // card tab.
                Assert.Equal(cardCount, book.NumLabel.text);

                MainSceneClient.Click(book.ReturnButton.gameObject);
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("MainSceneUITask"));
                Assert.False(MainSceneClient.IsRunning("BookUITask"));

                // Opened again: a kongfu detail's main-screen button leaves the book too.
                MainSceneClient.Click(client.MainScene.HandBookButton.gameObject);
                // The same controller is used again, so this relies on the reopened book reusing
                // the layer shown before.
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("BookUITask"));
                MainSceneClient.Click(book.UnselectedKongfuTab.gameObject);
                MainSceneClient.Click(Slots(book)[0].Button.gameObject);
                // MainUIButton leaves the detail and the book in one step.
                MainSceneClient.Click(MainSceneClient.Shown<ReturnButtonUIController>("EquipKongfuDetailUI").MainUIButton.gameObject);
                MainSceneClient.RunUntil(() => MainSceneClient.IsRunning("MainSceneUITask"));
                Assert.False(MainSceneClient.IsRunning("BookUITask"));
                Assert.False(MainSceneClient.IsRunning("EquipKongfuDetailUITask"));
            }
        }
    }
}
