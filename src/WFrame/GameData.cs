/*
 * Holds cross-scene data. GameData is a lazily created singleton holding retained GameObjects by
 * key and the launch panel. SharedData is a separate static dictionary reached without the
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WFrame
{
    /// <summary>
    /// Data shared between scenes: SharedData values and the objects retained for a later page.
    /// </summary>
    public class GameData
    {
        private static GameData m_Instance;
        public static GameData Instance
        {
            get
            {
                // Created on first access and kept for the rest of the run.
                if (m_Instance == null)
                {
                    m_Instance = new GameData();
                }
                return m_Instance;
            }
        }

        public static Dictionary<string, object> SharedData = new Dictionary<string, object>();

        public Dictionary<string, GameObject> Retains = new Dictionary<string, GameObject>();

        public Transform launchPanel;

        public GameObject GetObject(string key)
        {
            GameObject go;
            // An unknown key yields null, not an exception.
            return Retains.TryGetValue(key, out go) ? go : null;
        }

        public void RemoveObject(string key, bool destroy = true)
        {
            GameObject go;
            if (Retains.TryGetValue(key, out go))
            {
                Retains.Remove(key);
                // With destroy false, only the entry is dropped. The check also skips an object
                // Unity has already destroyed.
                if (destroy && go)
                {
                    Object.Destroy(go);
                }
            }
        }
    }
}
