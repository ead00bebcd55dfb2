// Stand-in for Unity's assets and their loading (UnityEngine): Resources reading the Resources folder by
// file kind, TextAsset, Texture2D, Sprite, AudioClip, Material, and the blank art of placeholder objects.
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>The file under Engine.ResourcesRoot whose path without extension is <paramref name="path"/>, by its kind; none: null.</summary>
        public static Object Load(string path)
        {
            var full = Path.Combine(Engine.ResourcesRoot, path);
            var dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            var file = Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            if (file == null) return null;
            var name = Path.GetFileName(full);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".json": case ".txt": case ".xml": case ".bytes":
                    return new TextAsset(File.ReadAllText(file)) { name = name };
                case ".prefab":
                    // A prefab asset: a blank placeholder kept out of the frame loop; Instantiate clones it.
                    var go = new GameObject(name) { IsPlaceholder = true };
                    Engine.Objects.Remove(go);
                    return go;
                case ".asset": return new Spine.Unity.SkeletonDataAsset { name = name };
                case ".png": return new Texture2D { name = name };
                case ".wav": case ".ogg": return new AudioClip { name = name };
                default: return null;
            }
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) => new Sprite();
    }

    /// <summary>Placeholder clips have no data: each lasts 180 s, so music "plays".</summary>
    public class AudioClip : Object
    {
        public float length => 180f;
    }

    public class Material : Object
    {
        public Color color { get; set; } = new Color(1, 1, 1);
        public void SetVector(string name, Vector4 value) { }
    }

    /// <summary>Serialized art that a prefab would have set: blank sprites on a placeholder's component.</summary>
    public static class PlaceholderArt
    {
        public static void Fill(Component c, GameObject go)
        {
            if (!go.IsPlaceholder) return;
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(Sprite)) f.SetValue(c, new Sprite());
                else if (f.FieldType == typeof(Sprite[])) f.SetValue(c, new[] { new Sprite(), new Sprite() });
            }
        }
    }
}
