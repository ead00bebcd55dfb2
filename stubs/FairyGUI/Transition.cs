// Stand-in for FairyGUI's transitions and timers (FairyGUI): both run on unscaled time, stepped by the
// FairyGUI tick that GRoot registers with the engine.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>A timeline of its duration (0.5 s if the view gives none); it changes no values, it only takes time.</summary>
    public class Transition
    {
        internal static readonly List<Transition> running = new List<Transition>();
        /// <summary>Summed frame times fall a hair short of whole seconds; this keeps a 1 s timeline at 60 frames.</summary>
        internal const float Epsilon = 1e-4f;

        public string name;
        public float timeScale = 1f;
        public bool autoPlay;
        internal float duration = 0.5f;
        readonly Dictionary<string, TransitionHook> hooks = new Dictionary<string, TransitionHook>();
        readonly Dictionary<string, object[]> values = new Dictionary<string, object[]>();
        int timesLeft;
        float delay, elapsed;
        bool started;
        PlayCompleteCallback onComplete;

        public bool playing { get; private set; }

        public void Play() => Play(1, 0, null);
        public void Play(PlayCompleteCallback onComplete) => Play(1, 0, onComplete);

        /// <summary>Plays times loops (int.MaxValue: until stopped) after delay seconds, then calls onComplete.</summary>
        public void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            GRoot.EnsureRegistered();
            timesLeft = times;
            this.delay = delay;
            this.onComplete = onComplete;
            elapsed = 0;
            started = false;
            playing = true;
            if (!running.Contains(this)) running.Add(this);
        }

        /// <summary>Stops at once; the completion callback is not called.</summary>
        public void Stop()
        {
            playing = false;
            running.Remove(this);
        }

        /// <summary>The timeline has one length: setting any label's duration sets it.</summary>
        public void SetDuration(string label, float value) => duration = value;
        public void SetValue(string label, params object[] aParams) => values[label] = aParams;
        /// <summary>A hook is called as each loop starts.</summary>
        public void SetHook(string label, TransitionHook callback) => hooks[label] = callback;

        internal void Tick(float dt)
        {
            elapsed += dt * timeScale;
            if (!started)
            {
                if (elapsed < delay) return;
                elapsed -= delay;
                started = true;
                foreach (var h in new List<TransitionHook>(hooks.Values)) h();
            }
            if (!playing || elapsed + Epsilon < duration) return;
            if (--timesLeft > 0)
            {
                elapsed = 0;
                delay = 0;
                started = false;
                return;
            }
            Stop();
            onComplete?.Invoke();
        }
    }

    public class Timers
    {
        class Entry { public float interval, elapsed; public int repeat; public TimerCallback callback; public object param; }

        static Timers _inst;
        public static Timers inst { get { GRoot.EnsureRegistered(); return _inst ??= new Timers(); } }

        readonly List<Entry> entries = new List<Entry>();

        public void Add(float interval, int repeat, TimerCallback callback) => Add(interval, repeat, callback, null);

        /// <summary>Calls back every interval seconds, repeat times (0: until removed); adding a callback again replaces it.</summary>
        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            Remove(callback);
            entries.Add(new Entry { interval = interval, repeat = repeat, callback = callback, param = callbackParam });
        }

        /// <summary>Calls back every frame until removed.</summary>
        public void AddUpdate(TimerCallback callback) => Add(0, 0, callback);

        public void Remove(TimerCallback callback) => entries.RemoveAll(e => e.callback == callback);

        internal void Tick(float dt)
        {
            foreach (var e in entries.ToArray())
            {
                if (!entries.Contains(e)) continue;
                e.elapsed += dt;
                if (e.elapsed + Transition.Epsilon < e.interval) continue;
                e.elapsed = e.interval > 0 ? e.elapsed - e.interval : 0;
                if (e.repeat > 0 && --e.repeat == 0) entries.Remove(e);
                e.callback(e.param);
            }
        }

        internal void Clear() => entries.Clear();
    }
}
