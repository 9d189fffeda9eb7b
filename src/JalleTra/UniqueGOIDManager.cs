using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace JalleTra
{
    /// <summary>
    /// Gives each game object and gameplay action a number that stays the same when its scene is
    /// loaded again, so saved records find their objects. The number is a hash of what the scene
    /// builds the same way each time: the scene's name, the object's path of names and sibling
    /// indices, and for an action its index among its object's components.
    /// </summary>
    public class UniqueGOIDManager
    {
        private static UniqueGOIDManager m_Instance;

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
            return Hash(PathOf(go));
        }

        public int GetObjectID(GameplayAction ga)
        {
            var components = ga.gameObject.GetComponents<Component>();
            return Hash(PathOf(ga.gameObject) + ":" + ga.GetType().FullName + "#" + Array.IndexOf(components, ga));
        }

        /// <summary>
        /// A root is named alone, since objects kept from an earlier scene come before it; a child
        /// also by its index among its siblings.
        /// </summary>
        private static string PathOf(GameObject go)
        {
            var path = new StringBuilder();
            for (var t = go.transform; t != null; t = t.parent)
            {
                path.Insert(0, t.parent == null ? "/" + t.name : "/" + t.name + "#" + t.GetSiblingIndex());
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
