using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Keeps one instance of each panel by its name. GetView builds the panel on first use; a
    /// disposed panel leaves the map, so the next GetView builds a new one.
    /// </summary>
    public class ViewManager
    {
        private Dictionary<string, BasePanel> views = new Dictionary<string, BasePanel>();

        public T GetView<T>(string name) where T : BasePanel, new()
        {
            BasePanel view;
            if (!views.TryGetValue(name, out view))
            {
                view = new T();
                views[name] = view;
            }
            return (T)view;
        }

        public bool CheckViewCreated(string name)
        {
            return views.ContainsKey(name);
        }

        /// <summary>
        /// Hides the harbour before a round; it stays built and is shown again after the round.
        /// </summary>
        public void HideMainScene()
        {
            BasePanel view;
            if (views.TryGetValue(ViewName.MainScene, out view) && view.isShowing)
            {
                view.Hide();
            }
        }

        /// <summary>
        /// Called by BasePanel.Dispose. Only the instance kept under the panel's name is removed.
        /// </summary>
        public void RemoveView(BasePanel view)
        {
            BasePanel kept;
            if (view.PanelName != null && views.TryGetValue(view.PanelName, out kept) && kept == view)
            {
                views.Remove(view.PanelName);
            }
        }
    }
}
