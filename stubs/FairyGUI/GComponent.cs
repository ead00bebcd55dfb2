// Stand-in for FairyGUI's containers (FairyGUI): GComponent with children, controllers, transitions and its
// per-frame OnUpdate, GButton, GLabel, GSlider, GList with item renderers and scrolling, and Controller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal List<GObject> children = new List<GObject>();
        internal List<Controller> controllers = new List<Controller>();
        internal List<Transition> transitions = new List<Transition>();

        public bool fairyBatching;
        public int numChildren => children.Count;
        public GObject GetChild(string name) => children.FirstOrDefault(c => c.name == name);
        public GObject GetChildAt(int index) => children[index];
        public int GetChildIndex(GObject child) => children.IndexOf(child);
        public Controller GetController(string name) => controllers.FirstOrDefault(c => c.name == name);
        public Transition GetTransition(string name) => transitions.FirstOrDefault(t => t.name == name);

        public GObject AddChild(GObject child) => AddChildAt(child, children.Count);

        public GObject AddChildAt(GObject child, int index)
        {
            if (child.parent == this) children.Remove(child);
            else child.parent?.RemoveChild(child);
            children.Insert(Math.Min(index, children.Count), child);
            child.parent = this;
            SortChildren();
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            if (children.Remove(child)) child.parent = null;
            return child;
        }

        public void SwapChildren(GObject child1, GObject child2)
        {
            int i1 = children.IndexOf(child1), i2 = children.IndexOf(child2);
            children[i1] = child2;
            children[i2] = child1;
        }

        internal void SortChildren() => children = children.OrderBy(c => c.sortingOrder).ToList();

        public void MakeFullScreen()
        {
            width = GRoot.inst.width;
            height = GRoot.inst.height;
        }

        public void InvalidateBatchingState() { }

        /// <summary>Runs after the children, controllers and transitions of the item exist; xml is the item's node.</summary>
        public virtual void ConstructFromXML(Utils.XML xml) { }

        /// <summary>Runs each frame while the component is shown on the stage.</summary>
        protected virtual void OnUpdate() { }

        internal void Update()
        {
            OnUpdate();
            foreach (var c in children.ToArray())
                if (c is GComponent gc && gc.visible && gc.parent == this && !gc.isDisposed) gc.Update();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (var t in transitions) t.Stop();
            foreach (var c in children.ToArray()) c.Dispose();
            base.Dispose();
        }
    }

    public class GButton : GComponent
    {
        /// <summary>"Check" toggles and "Radio" sets selected on a click (attribute mode of the item or tag).</summary>
        internal string mode = "Common";
        public string title;
        public bool selected;
        public override string text { get => title; set => title = value; }
    }

    public class GLabel : GComponent
    {
        public string title;
        public override string text { get => title; set => title = value; }
    }

    public class GSlider : GComponent
    {
        public double value, max = 100;
        public EventListener onChanged { get; } = new EventListener();
    }

    public class ScrollPane
    {
        public float posX;
        public EventListener onScroll { get; } = new EventListener();
        public EventListener onScrollEnd { get; } = new EventListener();
    }

    /// <summary>
    /// Makes numItems items of its default item and calls itemRenderer(index, item). Items lie side by side,
    /// each the item's width plus columnGap apart. ScrollToView(i) makes item i lead the view (wrapping in a
    /// looping list); as in FairyGUI's IsChildInView, an item whose edge meets the view's edge is in view.
    /// A virtual looping list's children are the items in view, in order.
    /// </summary>
    public class GList : GComponent
    {
        internal UIPackage pkg;
        internal string defaultItem;
        internal float columnGap;
        readonly List<GObject> pool = new List<GObject>();
        int _numItems, lead, first;
        bool loop;

        public ListItemRenderer itemRenderer;
        public bool scrollItemToViewOnClick = true;
        public ScrollPane scrollPane { get; } = new ScrollPane();
        public EventListener onClickItem { get; } = new EventListener();

        public void SetVirtualAndLoop() => loop = true;

        public int numItems
        {
            get => _numItems;
            set
            {
                _numItems = value;
                if (lead >= value) lead = 0;
                Layout();
            }
        }

        void Fill(int count)
        {
            while (numChildren > count) { var c = GetChildAt(numChildren - 1); RemoveChild(c); pool.Add(c); }
            while (numChildren < count)
            {
                GObject item;
                if (pool.Count > 0) { item = pool[pool.Count - 1]; pool.RemoveAt(pool.Count - 1); }
                else item = UIPackage.CreateItem(pkg, defaultItem);
                AddChild(item);
            }
        }

        int Wrap(int index) => (index % _numItems + _numItems) % _numItems;

        void Layout()
        {
            Fill(Math.Min(_numItems, 1));
            float itemWidth = _numItems > 0 ? GetChildAt(0).width : 0, step = itemWidth + columnGap;
            scrollPane.posX = lead * step;
            first = step > 0 ? (int)Math.Ceiling((scrollPane.posX - itemWidth) / step) : lead;
            int last = step > 0 ? (int)Math.Floor((scrollPane.posX + width) / step) : lead;
            int from = loop ? first : 0;
            Fill(loop && _numItems > 0 ? last - first + 1 : _numItems);
            for (int i = 0; i < numChildren; i++)
            {
                GetChildAt(i).x = (from + i) * step;
                itemRenderer?.Invoke(loop ? Wrap(from + i) : i, GetChildAt(i));
            }
        }

        public int GetFirstChildInView() => _numItems == 0 ? -1 : loop ? Wrap(first) : Math.Max(first, 0);

        /// <summary>Makes item index lead the view, then fires onScroll and onScrollEnd.</summary>
        public void ScrollToView(int index, bool ani = false)
        {
            if (_numItems == 0) return;
            lead = loop ? Wrap(index) : Math.Clamp(index, 0, _numItems - 1);
            Layout();
            var context = new EventContext { sender = scrollPane };
            scrollPane.onScroll.Call(context);
            scrollPane.onScrollEnd.Call(context);
        }
    }

    public class Controller
    {
        public string name;
        public int selectedIndex;
    }
}
