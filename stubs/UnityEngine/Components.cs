// Stand-in for Unity's scene components and screen (UnityEngine): renderers, Camera with a plain
// world-to-screen mapping, a 1920x1080 Screen, 2D raycasts (no colliders: no hit), ParticleSystem and
// AudioSource running on game time.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material own;
        /// <summary>This renderer's own material instance.</summary>
        public Material material { get => own ?? (own = new Material()); set => own = value; }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
        public Vector2 size;
    }

    public class Camera : Behaviour
    {
        static Camera main_;
        /// <summary>The scene's camera; the stand-in makes one when there is none.</summary>
        public static Camera main => main_ != null ? main_ : main_ = new GameObject("Main Camera").AddComponent<Camera>();
        public float orthographicSize = 5f;
        // Plain mapping: a world point is the screen point of the same coordinates.
        public Vector3 WorldToScreenPoint(Vector3 p) => p;
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
        public Ray ScreenPointToRay(Vector3 p) => default;
    }

    public struct Resolution { }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
        public static Resolution[] resolutions => new[] { new Resolution() };
    }

    public struct Ray { }

    public class Collider2D : Behaviour { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>The stand-in's scene holds no colliders: nothing is hit.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
    }

    public class AnimationCurve { }

    /// <summary>Plays (from its creation, as play-on-awake) for its duration of game time, then isStopped.</summary>
    public class ParticleSystem : Component
    {
        float startedAt = Time.time;
        bool playing = true;
        /// <summary>Blank data lasts 1 s.</summary>
        public float duration => 1f;
        public bool isPlaying => playing && Time.time - startedAt < duration;
        public bool isStopped => !isPlaying;
        public float time => isPlaying ? Time.time - startedAt : 0f;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Stop() => playing = false;
    }

    /// <summary>Plays clips on game time (paused with Time.timeScale 0): time advances while playing, until Stop
    /// or, without loop, the clip's end.</summary>
    public class AudioSource : Behaviour
    {
        float pos, at;
        bool playing;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public bool isPlaying { get { Sync(); return playing; } }
        public float time { get { Sync(); return pos; } set { Sync(); pos = value; } }

        public void Play() { Sync(); playing = clip != null; }
        public void Pause() { Sync(); playing = false; }
        public void UnPause() => Play();
        public void Stop() { playing = false; pos = 0; }

        void Sync()
        {
            if (playing)
            {
                pos += Time.time - at;
                var len = clip.length;
                if (pos >= len) { if (loop) pos %= len; else { playing = false; pos = 0; } }
            }
            at = Time.time;
        }
    }
}
