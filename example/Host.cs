// The host's part: makes the AppMain object as the engine's scene did, steps frames and carries out
// the typed commands of the README (wait, click, press, release, key, type, slide, drag, look, quit).
using System;
using System.Globalization;
using System.IO;
using FairyGUI;
using UnityEngine;

namespace Game
{
    public class Host
    {
        public GameObject Main { get; private set; }

        /// <summary>Starts the game on a save folder, as the engine's scene did.</summary>
        public Host(string saveDir)
        {
            Engine.Reset();
            Directory.CreateDirectory(saveDir);
            Application.persistentDataPath = Path.GetFullPath(saveDir);
            Main = new GameObject("AppMain");
            Main.AddComponent<AppMain>();
            Engine.Step();
        }

        public void Wait(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Engine.FrameTime); i < n; i++) Engine.Step();
        }

        /// <summary>Carries out one command line and returns what it prints (empty for most).</summary>
        public string Do(string line)
        {
            var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
            string Arg(int i) => i < parts.Length ? parts[i] : throw new ArgumentException("missing argument: " + line);
            GObject Obj(string name) => UIHost.Find(name) ?? throw new ArgumentException("no showing object " + name);
            switch (parts[0])
            {
                case "wait": Wait(float.Parse(Arg(1), CultureInfo.InvariantCulture)); return "";
                case "click": UIHost.Click(Obj(Arg(1))); break;
                case "press": UIHost.Press(Obj(Arg(1))); break;
                case "release": UIHost.Release(Obj(Arg(1))); break;
                case "key":
                    var key = (KeyCode)Enum.Parse(typeof(KeyCode), Arg(1), true);
                    Input.SetKey(key, true);
                    Engine.Step();
                    Input.SetKey(key, false);
                    break;
                case "type": UIHost.TypeInto(Obj(Arg(1)), string.Join(" ", parts, 2, parts.Length - 2)); break;
                case "slide": UIHost.Slide(Obj(Arg(1)), double.Parse(Arg(2), CultureInfo.InvariantCulture)); break;
                case "drag":
                    var x = parts.Length > 4 ? float.Parse(parts[3], CultureInfo.InvariantCulture) : 0;
                    var y = parts.Length > 4 ? float.Parse(parts[4], CultureInfo.InvariantCulture) : 0;
                    UIHost.DragOnto(Obj(Arg(1)), Obj(Arg(2)), x, y);
                    break;
                case "look": return UIHost.Look();
                case "quit": Quit(); return "";
                default: throw new ArgumentException("unknown command: " + parts[0]);
            }
            Engine.Step();
            return "";
        }

        /// <summary>Closes the game: the engine tells its behaviours, and AppMain saves as on closing.</summary>
        public void Quit() => Engine.Quit();
    }
}
