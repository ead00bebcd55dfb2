// Stand-in for the native Android sound plugin (AndroidSoundPlayer): plays nothing, and keeps the loaded
// sounds and every play so a run or test can read them.
using System.Collections.Generic;

public static class AndroidSoundPlayer
{
    /// <summary>The sounds loaded and not unloaded: id → path given to loadSound.</summary>
    public static readonly Dictionary<int, string> Loaded = new Dictionary<int, string>();
    /// <summary>Every playSound call, in order: the sound's path and the volume.</summary>
    public static readonly List<(string path, float volume)> Played = new List<(string, float)>();
    static int lastId;

    public static int loadSound(string path)
    {
        Loaded[++lastId] = path;
        return lastId;
    }

    public static void playSound(int soundId, float volume) => Played.Add((Loaded.TryGetValue(soundId, out var p) ? p : null, volume));

    public static void unloadSound(int soundId) => Loaded.Remove(soundId);
}
