using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalleTra
{
    /// <summary>
    /// A named set of gameplay objects that a group action works on.
    /// </summary>
    [Serializable]
    public class Group
    {
        public string Name;
        public List<GameplayObject> Members = new List<GameplayObject>();
    }

    /// <summary>
    /// The level's groups, found by name; an unknown name gives null.
    /// </summary>
    public class GroupManager : MonoBehaviour
    {
        [SerializeField]
        private List<Group> groups = new List<Group>();

        public Group GetGroup(string name)
        {
            return groups.Find(group => group.Name == name);
        }
    }
}
