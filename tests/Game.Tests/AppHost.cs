using System;
using System.IO;
using System.Linq;
using App;
using ClientFramework.UI.Windows;
using Framework.Common;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program as the engine player starts it: a first scene with TRAppLauncher, then frames.
    /// Each host has its own PlayerPrefs file; Dispose ends every object of the scene.
    /// </summary>
    public sealed class AppHost : IDisposable
    {
        public AppHost(int seed = 1, string prefsFile = null, Servers.ServerHost servers = null)
        {
            PlayerLoop.Reset();
            // Reset ended the pooled unit views too; a new process starts with empty pools.
            ((System.Collections.IDictionary)typeof(GameVis.TR.Entities.Views.PrefabObjectPool)
                .GetField("viewsPools", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .GetValue(null)).Clear();
            this.servers = servers;
            Environment.SetEnvironmentVariable("GAME_SERVER_ON", servers != null ? "true" : null);
            _ownsPrefsFile = prefsFile == null;
            this.prefsFile = prefsFile ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
            PlayerPrefs.filePath = this.prefsFile;
            RandomUtils.SharedRandom = new System.Random(seed);
            new GameObject("Launcher").AddComponent<TRAppLauncher>();
            Frames(3);
        }

        private readonly bool _ownsPrefsFile;

        public string prefsFile { get; private set; }

        /// <summary>
        /// In server mode, the stand-in servers that run with the frames, as the player runs them.
        /// </summary>
        public Servers.ServerHost servers;

        public static TRApplication app
        {
            get { return TRApplication.instance; }
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Frame();
            AssertNoExceptions();
        }

        private void Frame()
        {
            PlayerLoop.RunFrame();
            if (servers != null)
                servers.Update();
        }

        private static void AssertNoExceptions()
        {
            Assert.True(PlayerLoop.exceptions.Count == 0, string.Join("\n", PlayerLoop.exceptions));
        }

        /// <summary>
        /// Runs frames until the condition holds, for at most that many seconds of the real clock.
        /// </summary>
        public void FramesUntil(Func<bool> condition, double seconds)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Frame();
                System.Threading.Thread.Sleep(5);
            }
            AssertNoExceptions();
            Assert.True(condition());
        }

        public static Transform Screen(string path)
        {
            return app.homeScreen.rectTransform.Find(path);
        }

        public static ModalWindow window
        {
            get { return ModalWindowsManager.instance.currentWindow; }
        }

        public static T[] Children<T>(Transform parent)
        {
            return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
        }

        public static string Text(Component root, string path)
        {
            return root.transform.Find(path).GetComponent<TextMeshProUGUI>().text;
        }

        public void Click(Transform target)
        {
            Assert.True(PointerInput.Click(target.gameObject), "not clickable: " + target.name);
            Frames(2);
        }

        public void Key(KeyCode key)
        {
            Input.ReleaseKey(key);
            Frames(2);
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            Environment.SetEnvironmentVariable("GAME_SERVER_ON", null);
            if (_ownsPrefsFile)
                File.Delete(prefsFile);
        }
    }
}
