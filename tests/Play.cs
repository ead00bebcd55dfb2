using System;
using System.IO;
using System.Linq;
using System.Reflection;
using FairyGUI;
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

        public static void Run(this Host host, string script)
        {
            foreach (var line in script.Split('\n')) host.Do(line);
        }

        public static string Text(string name) => UIHost.Find(name)?.text;
    }
}
