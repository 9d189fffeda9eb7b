using System;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JalleTra
{
    /// <summary>
    /// Gives each game object and gameplay action a number that stays the same when its scene is
    /// loaded again, so saved records find their objects. The number is a hash of what the scene
    /// builds the same way each time and play does not change: the scene's name, the object's path
    /// of names (with the count of earlier siblings of the same name), and for an action its index
    /// among its object's components. An object keeps the number it was first given.
    /// </summary>
    public class UniqueGOIDManager
    {
        private static UniqueGOIDManager m_Instance;

        private readonly ConditionalWeakTable<object, object> _ids = new ConditionalWeakTable<object, object>();

        public static UniqueGOIDManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new UniqueGOIDManager();
                }
                return m_Instance;
            }
        }

        public int GetObjectID(GameObject go)
        {
            return (int)_ids.GetValue(go, key => Hash(PathOf(go)));
        }

        public int GetObjectID(GameplayAction ga)
        {
            var components = ga.gameObject.GetComponents<Component>();
            return (int)_ids.GetValue(ga, key => Hash(PathOf(ga.gameObject) + ":" + ga.GetType().FullName + "#" + Array.IndexOf(components, ga)));
        }

        /// <summary>
        /// Sibling indices are not used: removing an object from play would change its later
        /// siblings' ones.
        /// </summary>
        private static string PathOf(GameObject go)
        {
            var path = new StringBuilder();
            for (var t = go.transform; t != null; t = t.parent)
            {
                var sameNamed = 0;
                for (var i = 0; t.parent != null && t.parent.GetChild(i) != t; i++)
                {
                    if (t.parent.GetChild(i).name == t.name)
                    {
                        sameNamed++;
                    }
                }
                path.Insert(0, "/" + t.name + "#" + sameNamed);
            }
            return SceneManager.GetActiveScene().name + path;
        }

        /// <summary>
        /// FNV-1a over the text, kept positive: the same text gives the same number in every run
        /// (string.GetHashCode does not).
        /// </summary>
        private static int Hash(string text)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (var c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)(hash & 0x7fffffff);
            }
        }
    }
}
