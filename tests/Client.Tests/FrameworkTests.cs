/*
 * Exercises the client framework's screen stack, tip box and audio by running engine frames
 * directly rather than the game client. The constructor restarts shared state and points
 * persistent data at a fresh temp folder. It also hooks the heart beat so that each frame ticks
 * the timer, scenes, tasks and audio in that order. Each test then loads layers or calls a
 * manager, and advances frames so the change takes effect before it asserts.
 */
using System;
using System.IO;
using System.Linq;
using Quaterex.ProjectM.Core;
using UnityEngine;
using Xunit;

namespace Client.Tests
{
    /// <summary>
    /// The framework run by the engine stand-in's frames, ticked from the heart beat as GameClient.Tick does.
    /// </summary>
    public class FrameworkTests
    {
        public FrameworkTests()
        {
            LoginTests.Restart();
            // Each test instance gets a new folder named from a GUID, so files written under
            // persistent data don't carry over between tests.
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "FrameworkTests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Application.persistentDataPath);
            // Without this handler nothing ticks, so pushes, timers and loads would never take
            // effect. The order follows what the class comment says GameClient.Tick does.
            Quaterex_HeartBeat.instance.onUpdating += () =>
            {
                Timer.Tick();
                SceneManager.instance.Tick();
                TaskManager.instance.Tick();
                AudioManager.Instance.Tick();
            };
        }

        /// <summary>
        /// Each frame advances 1/30 s, so 30 frames are one second of game time.
        /// </summary>
        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                EngineLoop.Frame(1f / 30f);
            }
        }

        private static GameObject Root(string name)
        {
            return EngineLoop.GetRootGameObjects().First(go => go.name == name);
        }

        /// <summary>
        /// Visibility is read from the layer's MountPoint child, not from the layer object.
        /// </summary>
        private static bool Shown(QuaterexScreenLayer layer)
        {
            return layer.transform.Find("MountPoint").gameObject.activeSelf;
        }

        private static QuaterexScreenLayer LoadLayer(string name)
        {
            QuaterexScreenLayer layer = SceneManager.instance.FindOrCreateLayer(name, ScreenLayerType.UI, ResourcePathHelper.GetResPath(name));
            layer.events += (layerName, eventName, param) => { };
            return layer;
        }

        [Fact]
        public void FullScreenPushedOverAnotherCoversItUntilPopped()
        {
            QuaterexScreenLayer first = LoadLayer("FirstUI");
            QuaterexScreenLayer second = LoadLayer("SecondUI");
            // Two frames give both layers time to load before the cover is added under the second.
            Frames(2);
            // The test relies on the cover's opaque, full-screen layout to make second hide first
            // once second is pushed above it.
            GameObject cover = new GameObject("Cover", typeof(QuaterexLayoutDesc));
            cover.GetComponent<QuaterexLayoutDesc>().opaque = true;
            cover.GetComponent<QuaterexLayoutDesc>().fullScreen = true;
            second.AddGameObject(cover);

            SceneManager.instance.PushStack(first);
            Frames(1);
            Assert.True(Shown(first));

            SceneManager.instance.PushStack(second);
            Frames(1);
            Assert.True(Shown(second));
            Assert.False(Shown(first));

            // Removing the top layer shows first again after one frame.
            SceneManager.instance.RemoveFromStack(second);
            Frames(1);
            Assert.False(Shown(second));
            Assert.True(Shown(first));
        }

        [Fact]
        public void TipBoxClosesByItselfAndOpensAgain()
        {
            TipsBoxTask.Show("Not enough gold", TipsType.Error);
            Frames(3);
            QuaterexScreenLayer layer = Root("TipsBoxUI").GetComponent<QuaterexScreenLayer>();
            TipsBoxUIController tips = layer.GetComponentsInChildren<TipsBoxUIController>(true)[0];
            Assert.True(Shown(layer));
            Assert.Equal("Not enough gold", tips.infoLabel.text);

            // After 3 + 45 frames (1.6 s) the tip box is expected to have closed by itself: it is
            // off the stack (depth -1) and hidden.
            Frames(45);
            Assert.Equal(-1, SceneManager.instance.GetDepthInStack(layer));
            Assert.False(Shown(layer));

            // Showing a tip again reuses the same layer and controller, so the references taken
            // earlier read the new text.
            TipsBoxTask.Show("Saved");
            Frames(2);
            Assert.True(Shown(layer));
            Assert.Equal("Saved", tips.infoLabel.text);
        }

        [Fact]
        public void MusicAndSoundPlayOnlyWithTheirSettingsOn()
        {
            AudioManager.Instance.Initlize();
            AudioSource music = Root("AudioRoot").GetComponent<AudioSource>();

            // The GameMusic and GameSound prefs gate playback: 0 keeps a request silent and 1 lets
            // it play. Each call after a pref change behaves by the new value.
            PlayerPrefs.SetInt("GameMusic", 0);
            AudioManager.Instance.PlayBackGroundMusic("Assets/Audio/Theme.mp3");
            Frames(2);
            Assert.False(music.isPlaying);

            PlayerPrefs.SetInt("GameMusic", 1);
            AudioManager.Instance.PlayBackGroundMusic("Assets/Audio/Theme.mp3");
            Frames(2);
            Assert.True(music.isPlaying);
            // The clip is named by its file name, without folder or extension.
            Assert.Equal("Theme", music.clip.name);

            PlayerPrefs.SetInt("GameSound", 0);
            AudioManager.Instance.PlaySound("Assets/Audio/Click.mp3");
            Frames(2);
            Assert.False(AudioManager.Instance.IsSoundPlaying());

            PlayerPrefs.SetInt("GameSound", 1);
            AudioManager.Instance.PlaySound("Assets/Audio/Click.mp3");
            Frames(2);
            Assert.True(AudioManager.Instance.IsSoundPlaying());
        }
    }
}
