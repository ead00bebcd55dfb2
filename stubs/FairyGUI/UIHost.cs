// Stand-in addition (not in FairyGUI): the host's hand on the UI, standing in for a player's touches. It finds a
// showing object by name and clicks, presses, releases, drags, types into or slides it, and describes the screen.
using System;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public static class UIHost
    {
        /// <summary>
        /// A visible object searched in what GRoot shows, top first, depth-first through children. "a/b" is a
        /// path (b searched inside a); a number names the child at that index (a list's items). Null if none.
        /// </summary>
        public static GObject Find(string name)
        {
            GObject found = null;
            foreach (var part in name.Split('/'))
            {
                if (found == null)
                {
                    for (int i = GRoot.inst.numChildren - 1; i >= 0 && found == null; i--)
                        found = Search(GRoot.inst.GetChildAt(i), part);
                }
                else if (found is GComponent com)
                {
                    found = int.TryParse(part, out var index)
                        ? (index < com.numChildren && com.GetChildAt(index).visible ? com.GetChildAt(index) : null)
                        : Search(com, part, false);
                }
                else found = null;
                if (found == null) return null;
            }
            return found;
        }

        static GObject Search(GObject obj, string name, bool self = true)
        {
            if (!obj.visible) return null;
            if (self && obj.name == name) return obj;
            if (obj is GComponent com)
                foreach (var c in com.children.ToArray())
                {
                    var r = Search(c, name);
                    if (r != null) return r;
                }
            return null;
        }

        /// <summary>Touch begin, touch end and click; they reach the object's parents too, as touches do.</summary>
        public static void Click(GObject obj)
        {
            if (!Touchable(obj)) return;
            var at = Center(obj);
            GRoot.inst.ClosePopupUnless(obj);
            Bubble(obj, o => o.onTouchBegin, at);
            Bubble(obj, o => o.onTouchEnd, at);
            for (var o = obj; o != null; o = o.parent)
            {
                if (o is GButton b && b.mode == "Check") b.selected = !b.selected;
                else if (o is GButton r && r.mode == "Radio") r.selected = true;
                var list = o.parent as GList;
                o.onClick.Call(Context(o, at, null));
                list?.onClickItem.Call(Context(list, at, o));
            }
        }

        /// <summary>Touch begin only.</summary>
        public static void Press(GObject obj)
        {
            if (!Touchable(obj)) return;
            GRoot.inst.ClosePopupUnless(obj);
            Bubble(obj, o => o.onTouchBegin, Center(obj));
        }

        /// <summary>Touch end only.</summary>
        public static void Release(GObject obj)
        {
            if (Touchable(obj)) Bubble(obj, o => o.onTouchEnd, Center(obj));
        }

        /// <summary>
        /// Touch begin on src (at its centre), drag start on it if it is draggable; then, when the code started a
        /// DragDropManager drag, onDrop on target (or its nearest parent listening) with the drag's data at x,y;
        /// otherwise touch move to x,y and touch end on src.
        /// </summary>
        public static void DragOnto(GObject src, GObject target, float x, float y)
        {
            if (!Touchable(src)) return;
            var at = Center(src);
            var to = new Vector2(x, y);
            var ddm = DragDropManager.inst;
            ddm.Clear();
            GRoot.inst.ClosePopupUnless(src);
            Bubble(src, o => o.onTouchBegin, at);
            for (var o = src; o != null; o = o.parent)
                if (o.draggable) { o.onDragStart.Call(Context(o, at, null)); break; }
            if (!ddm.dragging)
            {
                Bubble(src, o => o.onTouchMove, to);
                Bubble(src, o => o.onTouchEnd, to);
                return;
            }
            var data = ddm.sourceData;
            ddm.Clear();
            for (var o = target; o != null; o = o.parent)
                if (!o.onDrop.isEmpty) { o.onDrop.Call(Context(o, to, data)); break; }
        }

        public static void DragOnto(GObject src, GObject target)
        {
            var c = Center(target);
            DragOnto(src, target, c.x, c.y);
        }

        /// <summary>Sets the text, cut to an input's maxLength.</summary>
        public static void TypeInto(GObject obj, string text)
        {
            if (obj is GTextInput input && input.maxLength > 0 && text.Length > input.maxLength)
                text = text.Substring(0, input.maxLength);
            obj.text = text;
        }

        /// <summary>Sets a slider's value (0 to max) and fires its onChanged.</summary>
        public static void Slide(GObject obj, double value)
        {
            var slider = (GSlider)obj;
            slider.value = Math.Clamp(value, 0, slider.max);
            slider.onChanged.Call(Context(slider, Center(slider), null));
        }

        /// <summary>One block per object GRoot shows, top first: its name, visible texts (name=text), controllers (owner.name=page).</summary>
        public static string Look()
        {
            var sb = new StringBuilder();
            for (int i = GRoot.inst.numChildren - 1; i >= 0; i--)
            {
                var top = GRoot.inst.GetChildAt(i);
                if (!top.visible) continue;
                sb.AppendLine("[" + (top is Window w && w.contentPane != null ? w.contentPane.name : top.name) + "]");
                Describe(top, sb);
            }
            return sb.ToString();
        }

        static void Describe(GObject obj, StringBuilder sb)
        {
            if (!(obj is GComponent) || obj is GButton || obj is GLabel)
                if (!string.IsNullOrEmpty(obj.text)) sb.AppendLine("  " + obj.name + "=" + obj.text);
            if (!(obj is GComponent com)) return;
            foreach (var c in com.controllers) sb.AppendLine("  " + com.name + "." + c.name + "=" + c.selectedIndex);
            foreach (var child in com.children) if (child.visible) Describe(child, sb);
        }

        static bool Touchable(GObject obj)
        {
            for (var o = obj; o != null; o = o.parent)
                if (!o.touchable || !o.enabled || !o.visible) return false;
            return true;
        }

        static Vector2 Center(GObject obj)
        {
            var g = obj.GlobalPosition();
            return new Vector2(g.x + obj.width / 2, g.y + obj.height / 2);
        }

        static void Bubble(GObject obj, Func<GObject, EventListener> ev, Vector2 at)
        {
            for (var o = obj; o != null; o = o.parent)
                if (!ev(o).isEmpty) ev(o).Call(Context(o, at, null));
        }

        static EventContext Context(GObject sender, Vector2 at, object data) =>
            new EventContext { sender = sender, data = data, inputEvent = new InputEvent { x = at.x, y = at.y } };
    }
}
