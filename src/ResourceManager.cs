using UnityEngine;
using FairyGUI;

namespace Game
{
    /// <summary>
    /// Loads assets from Resources and the FairyGUI packages kept under Resources/UI. Adding a
    /// package that is already added does nothing.
    /// </summary>
    public class ResourceManager
    {
        private const string UIPath = "UI/";

        public Object Load(string path)
        {
            return Resources.Load(path);
        }

        public void AddUIPackage(string name)
        {
            UIPackage.AddPackage(UIPath + name);
        }

        public void RemoveUIPackage(string name)
        {
            UIPackage.RemovePackage(name);
        }
    }
}
