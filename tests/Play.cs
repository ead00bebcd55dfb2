using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the game as the example host does, on a temporary save folder of its own.</summary>
    public static class Play
    {
        public static string NewSave() => Directory.CreateTempSubdirectory("fishsave").FullName;

        static readonly (FieldInfo field, object value)[] firstStatics = Statics();

        static (FieldInfo, object)[] Statics()
        {
            var types = typeof(AppMain).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                .Concat(new[] { typeof(GEventCenter<string>), typeof(GEventCenter<short>) });
            var fields = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToArray();
            return fields.Select(f => (f, Copy(f.GetValue(null)))).ToArray();
        }

        // A static collection is put back as a new copy of its first contents.
        static object Copy(object value) =>
            value is System.Collections.ICollection && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), value) : value;

        /// <summary>A new start is a new process for the game: its static state is as it was at first.</summary>
        public static Host Start(string save = null)
        {
            foreach (var (field, value) in firstStatics) field.SetValue(null, Copy(value));
            return new Host(save ?? NewSave());
        }

        /// <summary>A player past the intro, on the harbour: the intro is played once, then the game starts again.</summary>
        public static Host Harbour(string save = null)
        {
            save ??= NewSave();
            Start(save).Run("click bgLoader\nwait 3\nquit");
            var host = Start(save);
            host.Run("click bgLoader\nwait 3");
            return host;
        }

        /// <summary>
        /// From the harbour, the easy song of the fish after the one SelectPanel opens on (Tuna, map 201) or of
        /// that one (Octopus, map 101): every note perfect but the first <paramref name="skip"/>, up to the results.
        /// </summary>
        public static void Round(Host host, int bgm = 201, int skip = 0)
        {
            host.Run("click shipClickMask\nwait 1\n" + (bgm == 201 ? "click nextSongBtn\nwait 1\n" : "") + "click goBtn\nwait 3.78333");
            var ev = new System.Collections.Generic.List<(int f, int o, string cmd)>();
            const string L = "qteLeftClickGraph", R = "qteRightClickGraph";
            var map = JArray.Parse(File.ReadAllText(Path.Combine(Engine.ResourcesRoot, "Config/beatmap/beatMap_" + bgm + ".json")));
            foreach (var x in map.Skip(skip))
            {
                int t = (int)x["time"], F = (int)Math.Round(t / 1000.0 * 60), H = (int)Math.Round((t + (int)x["holdTime"]) / 1000.0 * 60) + 3;
                void Tap(int at, string lane, int up = 3) { ev.Add((at, 0, "press " + lane)); ev.Add((at + up, 1, "release " + lane)); }
                switch ((int)x["elementID"])
                {
                    case 1: Tap(F, L); break;
                    case 2: Tap(F, R); break;
                    case 3: Tap(F, L, H - F); break;
                    case 4: Tap(F, R, H - F); break;
                    case 5: Tap(F - 1, L, 4); Tap(F, R, 4); break;
                    case 999: // both maps' jump lasts 4 s: catch it in its middle, then punch
                        int c = (int)Math.Round((t / 1000.0 + 2) * 60) + 1;
                        Tap(c, L);
                        for (int k = 1; k < 6; k++) Tap(c + 18 * k, R);
                        break;
                }
            }
            int cur = 0;
            foreach (var (f, _, cmd) in ev.OrderBy(e => e.f).ThenBy(e => e.o))
            {
                for (; cur < f; cur++) Engine.Step();
                host.Do(cmd);
                cur++;
            }
            host.Wait(6);
        }

        public static void Run(this Host host, string script)
        {
            foreach (var line in script.Split('\n')) host.Do(line);
        }

        public static string Text(string name) => UIHost.Find(name)?.text;
    }
}
