// Stand-in for FairyGUI's windows and stage (FairyGUI): Window with its Show/Hide order, GRoot holding the
// shown windows by sorting order (and the per-frame FairyGUI tick), Stage, DragDropManager, SwipeGesture, UIPanel.
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Show adds the window to GRoot, runs OnInit once, then DoShowAnimation (base: OnShown). Hide runs
    /// DoHideAnimation (base: HideImmediately), which takes the window off GRoot and runs OnHide.
    /// </summary>
    public class Window : GComponent
    {
        GComponent _contentPane;
        bool inited;

        public GComponent contentPane
        {
            get => _contentPane;
            set
            {
                if (_contentPane != null) RemoveChild(_contentPane);
                _contentPane = value;
                if (value == null) return;
                AddChild(value);
                width = value.width;
                height = value.height;
            }
        }

        public bool isShowing => parent != null;

        public void Show() => GRoot.inst.ShowWindow(this);

        public void Hide()
        {
            if (isShowing) DoHideAnimation();
        }

        public void HideImmediately() => GRoot.inst.HideWindowImmediately(this);

        /// <summary>Runs OnInit if it has not run yet.</summary>
        public void Init()
        {
            if (inited) return;
            inited = true;
            OnInit();
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }
        protected virtual void DoShowAnimation() => OnShown();
        protected virtual void DoHideAnimation() => HideImmediately();

        internal void Shown() { Init(); DoShowAnimation(); }
        internal void Hidden() => OnHide();

        public override void Dispose()
        {
            if (isDisposed) return;
            HideImmediately();
            base.Dispose();
        }
    }

    /// <summary>The stage's root, 1920x1080; its children are the shown windows and whatever else is added to it.</summary>
    public class GRoot : GComponent
    {
        static GRoot _inst;
        static bool registered;
        public static GRoot inst { get { EnsureRegistered(); return _inst ??= new GRoot(); } }

        GObject popup;

        GRoot()
        {
            name = "GRoot";
            width = 1920;
            height = 1080;
        }

        internal static void EnsureRegistered()
        {
            if (registered) return;
            registered = true;
            Engine.Register("fairygui", Tick, Reset);
        }

        /// <summary>Each frame: timers, transitions, then OnUpdate of every shown component, on unscaled time.</summary>
        static void Tick()
        {
            float dt = Time.unscaledDeltaTime;
            Timers.inst.Tick(dt);
            foreach (var t in Transition.running.ToArray())
                if (Transition.running.Contains(t)) t.Tick(dt);
            inst.Update();
        }

        static void Reset()
        {
            if (_inst != null) foreach (var c in _inst.children) c.parent = null;
            _inst = null;
            Timers.inst.Clear();
            Transition.running.Clear();
            UIPackage.Clear();
            DragDropManager.inst.Clear();
            Stage.inst.focus = null;
        }

        internal void ShowWindow(Window win)
        {
            if (win.parent == this) { AddChild(win); return; }
            AddChild(win);
            win.Shown();
        }

        internal void HideWindowImmediately(Window win)
        {
            if (win.parent != this) return;
            RemoveChild(win);
            win.Hidden();
        }

        /// <summary>Shows the object on top until the next touch outside it.</summary>
        public void ShowPopup(GObject obj)
        {
            ClosePopup();
            popup = obj;
            AddChild(obj);
        }

        internal void ClosePopupUnless(GObject touched)
        {
            for (var o = touched; o != null; o = o.parent) if (o == popup) return;
            ClosePopup();
        }

        void ClosePopup()
        {
            if (popup != null && popup.parent == this) RemoveChild(popup);
            popup = null;
        }
    }

    public class Stage
    {
        public static Stage inst { get; } = new Stage();
        public DisplayObject focus;
    }

    /// <summary>StartDrag makes the next drop fire onDrop on its target with the data given.</summary>
    public class DragDropManager
    {
        public static DragDropManager inst { get; } = new DragDropManager();

        internal object sourceData;
        internal string icon;
        internal bool dragging;

        public void StartDrag(GObject source, string icon, object sourceData)
        {
            dragging = true;
            this.icon = icon;
            this.sourceData = sourceData;
        }

        internal void Clear()
        {
            dragging = false;
            icon = null;
            sourceData = null;
        }
    }

    /// <summary>Holds its listener; the host does not swipe, so onAction does not fire.</summary>
    public class SwipeGesture
    {
        public EventListener onAction { get; } = new EventListener();
        public SwipeGesture(GObject host) { }
    }

    public class UIPanel : MonoBehaviour
    {
        public GComponent ui;
    }
}
