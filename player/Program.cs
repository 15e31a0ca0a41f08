// The engine player's part and no more: it starts the first scene (a GameObject with
// App.TRAppLauncher), runs the frame loop, and delivers what a person types, one command a line
// on the standard input, until the input ends or the application quits. In server mode it also
// starts the stand-in servers in this process and runs them with the frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        /// <summary>
        /// Printed for an unknown verb or a malformed touch command.
        /// </summary>
        private const string Help =
            "commands: show | click <path> | press <path> | drag <path> <path> | touch down|up <x> <y> | key Escape|Space | pause | resume | wait <seconds> | quit";

        public static void Main(string[] args)
        {
            // The bound i + 1 < args.Length makes sure a value follows --social, so a final
            // --social with nothing after it is skipped; AppSettings reads the variable in its
            // field initializer.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--social")
                    Environment.SetEnvironmentVariable("GAME_SOCIAL_PLATFORM", args[i + 1]);
            }
            if (args.Contains("--server"))
            {
                // Set before the AppSettings below is made, because its serverOn field reads this
                // variable when constructed.
                Environment.SetEnvironmentVariable("GAME_SERVER_ON", "true");
                _servers = Servers.ServerHost.Start(new App.AppSettings());
            }

            new GameObject("Launcher").AddComponent<App.TRAppLauncher>();
            // Gives the launcher at least 0.3 seconds of frames before the first command is read.
            Run(0.3);

            string line;
            // isQuitting is tested before ReadLine, so once quitting no further line is awaited; a
            // null line means the input has ended.
            while (!PlayerLoop.isQuitting && (line = System.Console.ReadLine()) != null)
            {
                // A null separator array splits on any whitespace; with empty entries removed, a
                // blank line gives no words and is skipped without echo.
                var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                System.Console.WriteLine("> " + line);
                Execute(words);
                // A tenth of a second of frames after each command lets the engine act on it
                // before the next line is read.
                Run(0.1);
            }
            // One frame after Quit lets the quit be processed even when the loop ended because the
            // input closed; the servers stop last.
            PlayerLoop.Quit();
            PlayerLoop.RunFrame();
            if (_servers != null)
                _servers.Stop();
        }

        private static Servers.ServerHost _servers;

        /// <summary>
        /// Runs frames, about 60 a second, for that many seconds of the real clock and at least a
        /// few frames.
        /// </summary>
        private static void Run(double seconds)
        {
            // The loop goes on while fewer than three frames have run or time remains, and stops
            // at once on quitting; with the 15 ms sleep, Run(0.1) gives about six frames and
            // Run(0) still three.
            var clock = Stopwatch.StartNew();
            for (int frames = 0; (frames < 3 || clock.Elapsed.TotalSeconds < seconds) && !PlayerLoop.isQuitting; frames++)
            {
                PlayerLoop.RunFrame();
                if (_servers != null)
                    _servers.Update();
                Thread.Sleep(15);
            }
        }

        private static void Execute(string[] words)
        {
            // Verbs match case-sensitively; a missing path word short-circuits to false, so Report
            // prints "nothing took it".
            switch (words[0])
            {
                case "show":
                    Show();
                    break;
                case "click":
                    // Find prints its own message and returns null when the path matches no object
                    // or several.
                    Report(words.Length > 1 && PointerInput.Click(Find(words[1])));
                    break;
                case "press":
                    Report(words.Length > 1 && PointerInput.PointerDown(Find(words[1])));
                    break;
                case "touch":
                    double x, y;
                    // Four words are needed; any second word other than down is taken as up.
                    if (words.Length > 3 && TryNumber(words[2], out x) && TryNumber(words[3], out y))
                    {
                        if (words[1] == "down")
                            EasyTouch.TouchDown(new Vector2((float)x, (float)y));
                        else
                            EasyTouch.TouchUp(new Vector2((float)x, (float)y));
                    }
                    else
                        System.Console.WriteLine(Help);
                    break;
                case "drag":
                    Report(words.Length > 2 && PointerInput.Drag(Find(words[1]), Find(words[2])));
                    break;
                case "key":
                    KeyCode key;
                    // Enum.TryParse accepts any KeyCode member name, case-sensitively, not only
                    // the two the message lists.
                    if (words.Length > 1 && Enum.TryParse(words[1], out key))
                        Input.ReleaseKey(key);
                    else
                        System.Console.WriteLine("keys: Escape, Space");
                    break;
                case "pause":
                    PlayerLoop.SetPause(true);
                    break;
                case "resume":
                    PlayerLoop.SetPause(false);
                    break;
                // A missing or unparsable number is ignored without a message.
                case "wait":
                    double seconds;
                    if (words.Length > 1 && TryNumber(words[1], out seconds))
                        Run(seconds);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    System.Console.WriteLine(Help);
                    break;
            }
        }

        private static bool TryNumber(string word, out double value)
        {
            // The invariant culture makes 0.5 read the same under any locale; Float also allows a
            // sign and an exponent such as 1e-1.
            return double.TryParse(word, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
        }

        private static void Report(bool done)
        {
            System.Console.WriteLine(done ? "ok" : "nothing took it");
        }

        /// <summary>
        /// The names from the root down; a name that active siblings share gets its number among
        /// them, as in "Deck/AppCard[2]".
        /// </summary>
        private static string PathOf(Transform t)
        {
            var name = t.gameObject.name;
            if (t.parent != null)
            {
                // Only active siblings with the same name count, one-based in child order: under
                // Deck with three active AppCard children, the second becomes Deck/AppCard[2], and
                // a lone AppCard gets no index.
                var namesakes = Enumerable.Range(0, t.parent.childCount).Select(t.parent.GetChild)
                    .Where(c => c.gameObject.activeSelf && c.gameObject.name == name).ToList();
                if (namesakes.Count > 1)
                    name += "[" + (namesakes.IndexOf(t) + 1) + "]";
            }
            return t.parent == null ? name : PathOf(t.parent) + "/" + name;
        }

        private static IEnumerable<Transform> ActiveObjects(Transform t)
        {
            // An object whose own active flag is off is skipped together with its whole subtree,
            // so everything yielded is active in the hierarchy.
            if (!t.gameObject.activeSelf)
                yield break;
            yield return t;
            foreach (var child in Enumerable.Range(0, t.childCount).Select(t.GetChild).SelectMany(ActiveObjects))
                yield return child;
        }

        private static IEnumerable<Transform> ActiveObjects()
        {
            return PlayerLoop.rootObjects.SelectMany(r => ActiveObjects(r.transform));
        }

        /// <summary>
        /// The active object whose path ends with the given path.
        /// </summary>
        private static GameObject Find(string path)
        {
            // Both sides get a leading slash so the suffix matches whole names: Card matches
            // Deck/Card but not Deck/AppCard.
            var matches = ActiveObjects().Where(t => ("/" + PathOf(t)).EndsWith("/" + path)).ToList();
            if (matches.Count == 1)
                return matches[0].gameObject;
            System.Console.WriteLine(matches.Count == 0 ? "no active object " + path : "which one? " + string.Join(", ", matches.Select(PathOf)));
            return null;
        }

        /// <summary>
        /// Every active object with a text, a button or an image that shows a sprite or a colour,
        /// by its path.
        /// </summary>
        private static void Show()
        {
            foreach (var t in ActiveObjects())
            {
                var text = t.GetComponent<TextMeshProUGUI>();
                var button = t.GetComponent<Button>();
                var image = t.GetComponent<Image>();
                var path = PathOf(t);
                var line = path;
                if (text != null)
                    line += " \"" + text.text + "\"";
                if (image != null && image.sprite != null)
                    line += " <" + image.sprite.name + ">";
                // The colour is printed only when some channel is below 1, so opaque white adds
                // nothing.
                if (image != null && (image.color.r < 1f || image.color.g < 1f || image.color.b < 1f || image.color.a < 1f))
                    line += " " + image.color;
                if (image != null && image.fillAmount < 1f)
                    line += " fill " + image.fillAmount.ToString("F2");
                // Marked blocked when PointerInput.IsReachable rejects the button.
                if (button != null)
                    line += PointerInput.IsReachable(t.gameObject) ? " [button]" : " [button, blocked]";
                // Objects that added nothing after their path are not printed.
                if (line != path)
                    System.Console.WriteLine(line);
            }
        }
    }
}
