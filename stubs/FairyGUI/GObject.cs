// Stand-in for FairyGUI's display objects (FairyGUI): GObject with its position, size, looks and touch events,
// and the leaf objects GImage, GGraph, GGroup, GLoader, GTextField, GTextInput, with GoWrapper and ColorFilter.
using UnityEngine;

namespace FairyGUI
{
    public enum BlendMode { Normal }

    public class DisplayObject { }

    public class GObject
    {
        public string name = "";
        public object data;
        public float x, y, width, height, alpha = 1f, rotation;
        public bool touchable = true, enabled = true, draggable;
        bool shown = true;
        internal GGroup group;
        /// <summary>Hidden with its group, as a group's members are.</summary>
        public bool visible { get => shown && (group == null || group.visible); set => shown = value; }
        public Vector2 scale = Vector2.one, pivot;
        public BlendMode blendMode;
        public ColorFilter filter;
        public GComponent parent { get; internal set; }
        public bool isDisposed { get; private set; }
        public DisplayObject displayObject { get; } = new DisplayObject();

        public EventListener onClick { get; } = new EventListener();
        public EventListener onTouchBegin { get; } = new EventListener();
        public EventListener onTouchEnd { get; } = new EventListener();
        public EventListener onTouchMove { get; } = new EventListener();
        public EventListener onDragStart { get; } = new EventListener();
        public EventListener onDrop { get; } = new EventListener();

        int _sortingOrder;
        /// <summary>Children are kept ordered by it; equal orders stay in the order they were added.</summary>
        public int sortingOrder
        {
            get => _sortingOrder;
            set { _sortingOrder = value; parent?.SortChildren(); }
        }

        public Vector2 xy { get => new Vector2(x, y); set { x = value.x; y = value.y; } }
        public Vector3 position { get => new Vector3(x, y, 0); set { x = value.x; y = value.y; } }
        public void SetXY(float xv, float yv) { x = xv; y = yv; }
        public void SetScale(float sx, float sy) => scale = new Vector2(sx, sy);

        /// <summary>The text of a text field, the title of a button or label; others have none.</summary>
        public virtual string text { get => null; set { } }

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GTextField asTextField => this as GTextField;
        public GTextInput asTextInput => this as GTextInput;
        public GLoader asLoader => this as GLoader;
        public GImage asImage => this as GImage;
        public GGraph asGraph => this as GGraph;
        public GGroup asGroup => this as GGroup;
        public GList asList => this as GList;
        public GSlider asSlider => this as GSlider;

        /// <summary>Centres the object in its parent, or in GRoot when it has none.</summary>
        public void Center()
        {
            GObject p = parent ?? (GObject)GRoot.inst;
            x = (int)((p.width - width) / 2);
            y = (int)((p.height - height) / 2);
        }

        /// <summary>Stage position of the object's top-left corner (scale and pivot are not applied).</summary>
        internal Vector2 GlobalPosition()
        {
            var pos = new Vector2(x, y);
            for (var p = parent; p != null; p = p.parent) pos = new Vector2(pos.x + p.x, pos.y + p.y);
            return pos;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            var g = GlobalPosition();
            return new Vector2(pt.x - g.x, pt.y - g.y);
        }

        public DG.Tweening.Tweener TweenMoveX(float endValue, float duration) =>
            DG.Tweening.DOTween.To(() => x, v => x = v, endValue, duration);

        internal bool onStage
        {
            get
            {
                var p = parent;
                while (p != null && !(p is GRoot)) p = p.parent;
                return p != null;
            }
        }

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            parent?.RemoveChild(this);
        }
    }

    public class GImage : GObject { }

    public class GGroup : GObject { }

    public class GLoader : GObject
    {
        /// <summary>Only holds what it is given.</summary>
        public string url;
    }

    public class GTextField : GObject
    {
        string _text = "";
        public override string text { get => _text; set => _text = value ?? ""; }
    }

    public class GTextInput : GTextField
    {
        /// <summary>Typed text is cut to this many characters; 0: no limit.</summary>
        public int maxLength;
    }

    public class GoWrapper
    {
        public GameObject wrapTarget;
        public GoWrapper(GameObject go) { wrapTarget = go; }
    }

    public class GGraph : GObject
    {
        public GoWrapper nativeObject { get; private set; }
        public void SetNativeObject(GoWrapper obj) => nativeObject = obj;
        public void DrawRect(float aWidth, float aHeight, int lineSize, Color lineColor, Color fillColor)
        {
            width = aWidth;
            height = aHeight;
        }
    }

    /// <summary>Holds its adjustments; nothing is drawn.</summary>
    public class ColorFilter
    {
        public float brightness, contrast, saturation;
        public void Reset() { brightness = contrast = saturation = 0; }
        public void AdjustBrightness(float value) => brightness = value;
        public void AdjustContrast(float value) => contrast = value;
        public void AdjustSaturation(float value) => saturation = value;
    }
}
