// Stand-in for FairyGUI's events (FairyGUI): listeners taking EventCallback0/EventCallback1, EventContext
// with sender, data and the input position, and the delegates the game's callbacks are given as.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);
    public delegate void TimerCallback(object param);
    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();
    public delegate void ListItemRenderer(int index, GObject item);

    public class InputEvent
    {
        public float x, y;
    }

    public class EventContext
    {
        public object sender;
        public object data;
        public InputEvent inputEvent = new InputEvent();
        public bool isDefaultPrevented { get; private set; }
        public void PreventDefault() => isDefaultPrevented = true;
    }

    /// <summary>One event of an object; adding the same callback twice keeps one.</summary>
    public class EventListener
    {
        readonly List<Delegate> callbacks = new List<Delegate>();

        public void Add(EventCallback0 callback) { callbacks.Remove(callback); callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { callbacks.Remove(callback); callbacks.Add(callback); }

        internal bool isEmpty => callbacks.Count == 0;

        internal void Call(EventContext context)
        {
            foreach (var cb in callbacks.ToArray())
            {
                if (cb is EventCallback0 c0) c0();
                else ((EventCallback1)cb)(context);
            }
        }
    }
}
