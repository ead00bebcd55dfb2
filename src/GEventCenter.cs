using System.Collections.Generic;

namespace Game
{
    public delegate void GEventCallBack(GEvent e);

    /// <summary>
    /// Payload of a dispatched event; listeners may receive null.
    /// </summary>
    public class GEvent
    {
    }

    /// <summary>
    /// Event hub keyed by T (string names in the game, short ids for the message handlers).
    /// </summary>
    public class GEventCenter<T>
    {
        private static GEventCenter<T> _inst;
        private Dictionary<T, GEventCallBack> listeners = new Dictionary<T, GEventCallBack>();

        public static GEventCenter<T> Inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new GEventCenter<T>();
                }
                return _inst;
            }
        }

        public void AddEventListener(T key, GEventCallBack cb)
        {
            GEventCallBack cur;
            listeners.TryGetValue(key, out cur);
            listeners[key] = cur + cb;
        }

        public void RemoveEventListener(T key, GEventCallBack cb)
        {
            GEventCallBack cur;
            if (listeners.TryGetValue(key, out cur))
            {
                listeners[key] = cur - cb;
            }
        }

        public void DispatchEvent(T key)
        {
            DispatchEvent(key, null);
        }

        public void DispatchEvent(T key, GEvent e)
        {
            GEventCallBack cur;
            if (listeners.TryGetValue(key, out cur) && cur != null)
            {
                cur(e);
            }
        }
    }
}
