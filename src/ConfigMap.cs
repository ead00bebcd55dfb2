using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// One configuration table: Resources/Config/&lt;name&gt;.json holds a JSON array of rows, each
    /// keyed by its id. Keys keep the order of the rows in the file.
    /// </summary>
    public class ConfigMap<T> where T : ConfigBaseTemp
    {
        private const string ConfigPath = "Config/";

        private Dictionary<int, T> map = new Dictionary<int, T>();
        private List<int> keys = new List<int>();

        [System.Serializable]
        private class Rows
        {
            public T[] rows;
        }

        /// <summary>
        /// The flag is passed by ConfigManager (true only for elementTrack); rows are read the
        /// same way either way.
        /// </summary>
        public ConfigMap(string name, bool flag)
        {
            TextAsset asset = AppMain.Inst.ResMgr.Load(ConfigPath + name) as TextAsset;
            if (asset == null)
            {
                Debug.Log("config not found " + name);
                return;
            }
            // JsonUtility reads objects only, so the array is wrapped in one.
            Rows rows = JsonUtils.Decode<Rows>("{\"rows\":" + asset.text + "}");
            foreach (var row in rows.rows)
            {
                if (!map.ContainsKey(row.id))
                {
                    keys.Add(row.id);
                }
                map[row.id] = row;
            }
        }

        /// <summary>
        /// An id with no row gives null.
        /// </summary>
        public T Get(int id)
        {
            T temp;
            map.TryGetValue(id, out temp);
            return temp;
        }

        public int Count
        {
            get { return map.Count; }
        }

        public List<int> Keys()
        {
            return new List<int>(keys);
        }

        public bool ContainsKey(int id)
        {
            return map.ContainsKey(id);
        }
    }
}
