// The Player: plays Unity's part for the project's scripts. It builds each scene (Scenes.cs), runs
// frames in real time (or faster, PLAYER_TIMESCALE) and carries out the actions typed on its
// standard input: scene, click, type, pick, key, wait, show, quit.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            float scale;
            // An unset, unparsable, zero or negative PLAYER_TIMESCALE falls back to real time;
            // "2.5" parses with the invariant culture and runs play time 2.5 times faster.
            if (!float.TryParse(Environment.GetEnvironmentVariable("PLAYER_TIMESCALE"), NumberStyles.Float, CultureInfo.InvariantCulture, out scale) || scale <= 0f)
                scale = 1f;
            // The exit code is always 0; failures inside actions are collected in Engine.Errors
            // and printed instead.
            Run(Console.In, scale);
            return 0;
        }

        /// <summary>
        /// Plays from the first scene, S1login, carrying out the actions read from input until quit
        /// or its end. Play time runs timeScale times faster than real time.
        /// </summary>
        public static void Run(TextReader input, float timeScale)
        {
            // Fixed so that numbers the scripts format or parse use '.' whatever the machine's
            // locale.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string data = Environment.GetEnvironmentVariable("PLAYER_DATA");
            // Without PLAYER_DATA the data lives in a BalanceAssessment folder under the user's
            // local application data, created if missing.
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BalanceAssessment");
            Directory.CreateDirectory(data);
            // Set before any scene loads, since dbconnection builds its file path from
            // persistentDataPath.
            Application.persistentDataPath = data;
            Application.streamingAssetsPath = Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "StreamingAssets");
            // The scripts write to "C:/..." folders; relative to the data folder here.
            Directory.SetCurrentDirectory(data);

            BlockingCollection<string> actions = new BlockingCollection<string>();
            // Input is read on its own thread so that a blocking ReadLine never stalls frames;
            // each line is queued, and the end of input marks the queue complete so the loop can
            // stop once it is drained.
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) actions.Add(line);
                actions.CompleteAdding();
            });
            // A background thread does not keep the process alive if it is still blocked on input
            // after the loop ends.
            reader.IsBackground = true;
            reader.Start();

            Engine.Reset();
            // LoadScene hands scene names to Scenes.Build, so the builder is set before the first
            // load.
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene("S1login");
            Stopwatch clock = Stopwatch.StartNew();
            double last = 0;
            float waitUntil = 0f;
            const int pause = 16;
            while (true)
            {
                // Each frame advances by the real elapsed time times timeScale; a 16 ms pause at
                // scale 2 gives a frame of about 0.032 s.
                double now = clock.Elapsed.TotalSeconds;
                Engine.Frame((float)(now - last) * timeScale);
                last = now;
                // An action is taken only after any wait has run out and Engine reports the scene
                // settled; after one is taken, continue runs the next frame at once without
                // sleeping.
                if (Time.time >= waitUntil && Engine.Settled)
                {
                    string line;
                    if (actions.TryTake(out line))
                    {
                        if (!Act(line.Trim(), ref waitUntil)) break;
                        continue;
                    }
                    // An empty queue that is also complete means input has ended, so play stops;
                    // an empty but open queue just sleeps and frames again.
                    if (actions.IsCompleted) break;
                }
                Thread.Sleep(pause);
            }
            Engine.Quit();
        }

        /// <summary>Carries out one typed action; false ends the play.</summary>
        private static bool Act(string line, ref float waitUntil)
        {
            // Blank lines and lines starting with # are skipped without being echoed.
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // rest is everything after the second word with its spaces kept, so "type InputNombre
            // Ana María" sets the text to "Ana María"; the search starts after the first word, and
            // with two words or fewer rest is empty.
            string rest = words.Length > 2 ? line.Substring(line.IndexOf(words[1], words[0].Length) + words[1].Length).Trim() : "";
            Console.WriteLine("> " + line);
            try
            {
                // A missing word, as in "click" alone, throws IndexOutOfRangeException; the catch
                // records it like any other failure and play goes on.
                switch (words[0])
                {
                    case "scene": Engine.LoadScene(words[1]); break;
                    case "click": Click(words[1], words.Skip(2).ToArray()); break;
                    case "type": Find<TMP_InputField>(words[1]).text = rest; break;
                    case "pick": Pick(words[1], int.Parse(words[2])); break;
                    case "key":
                        KeyCode key;
                        // An unknown key name falls back to Space.
                        Input.Press(Enum.TryParse(words[1], true, out key) ? key : KeyCode.Space);
                        break;
                    // Sets a play-time deadline: at Time.time 5, "wait 2" holds back further
                    // actions until Time.time reaches 7.
                    case "wait": waitUntil = Time.time + float.Parse(words[1], CultureInfo.InvariantCulture); break;
                    case "show": Show(); break;
                    case "quit": return false;
                    default: Console.WriteLine("unknown action: " + words[0]); break;
                }
            }
            catch (Exception e)
            {
                Engine.Errors.Add(e);
                Console.WriteLine("Exception in action '" + line + "': " + e);
            }
            return true;
        }

        private static GameObject FindObject(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null) throw new ArgumentException("no active object " + name);
            return go;
        }

        private static T Find<T>(string name) { return FindObject(name).GetComponent<T>(); }

        /// <summary>
        /// Tries a Button on the named active object first, then a Toggle, then a public instance
        /// method of that name taking as many parameters as arguments were given, on the first
        /// behaviour Engine lists that has one.
        /// </summary>
        private static void Click(string name, string[] args)
        {
            GameObject go = GameObject.Find(name);
            if (go != null && go.GetComponent<Button>() != null)
            {
                Button button = go.GetComponent<Button>();
                if (button.interactable) button.onClick.Invoke();
                else Console.WriteLine(name + " is not interactable");
                return;
            }
            if (go != null && go.GetComponent<Toggle>() != null)
            {
                Toggle toggle = go.GetComponent<Toggle>();
                // A toggle that is not interactable is left as it is, without a message.
                if (toggle.interactable) toggle.isOn = !toggle.isOn;
                return;
            }
            foreach (MonoBehaviour b in Engine.Behaviours())
            {
                MethodInfo m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
                if (m == null) continue;
                // Each argument is converted to its parameter's type, so "click setTextHelp 1"
                // calls setTextHelp(1).
                object[] values = m.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
                m.Invoke(b, values);
                return;
            }
            throw new ArgumentException("no button, toggle or public method " + name);
        }

        private static object Convert(string text, Type type)
        {
            // Arrays are comma-separated and converted item by item ("1,2,3" for int[] gives 1, 2,
            // 3); strings pass through, and other types go through ChangeType with the invariant
            // culture, which throws on text that does not parse.
            if (type.IsArray)
            {
                string[] items = text.Split(',');
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (type == typeof(string)) return text;
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        private static void Pick(string name, int index)
        {
            GameObject go = FindObject(name);
            TMP_Dropdown tmp = go.GetComponent<TMP_Dropdown>();
            // A TMP_Dropdown is preferred; otherwise the object must carry a legacy Dropdown.
            if (tmp != null) tmp.value = index;
            else go.GetComponent<Dropdown>().value = index;
        }

        /// <summary>Prints each active text of the scene as NAME: text, and each dropdown's choice.</summary>
        private static void Show()
        {
            foreach (MonoBehaviour b in Engine.Behaviours().Where(b => b.gameObject.activeInHierarchy && b.enabled))
            {
                // The first non-null of the three text kinds is printed; images, toggles, disabled
                // buttons and dropdowns get their own lines.
                string text = (b as TMP_Text)?.text ?? (b as Text)?.text ?? (b as TMP_InputField)?.text;
                if (!string.IsNullOrEmpty(text)) Console.WriteLine(b.name + ": " + text);
                if (b is Image) Console.WriteLine(b.name + ": [image]");
                if (b is Toggle) Console.WriteLine(b.name + ": " + (((Toggle)b).isOn ? "on" : "off"));
                if (b is Button && !((Button)b).interactable) Console.WriteLine(b.name + ": [disabled]");
                TMP_Dropdown dd = b as TMP_Dropdown;
                // A dropdown line shows the chosen index and label, the option count and at most
                // the first 14 labels, followed by … when there are more.
                if (dd != null)
                    Console.WriteLine(b.name + ": [" + dd.value + "] " + (dd.options.Count > 0 ? dd.options[dd.value].text : "")
                        + " of " + dd.options.Count + ": " + string.Join(", ", dd.options.Take(14).Select(o => o.text)) + (dd.options.Count > 14 ? ", …" : ""));
            }
        }
    }
}
