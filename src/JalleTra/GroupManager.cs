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
    /// The level's groups, found by name.
    /// </summary>
    public class GroupManager : MonoBehaviour
    {
        [SerializeField]
        private List<Group> groups = new List<Group>();

        public Group GetGroup(string name)
        {
            throw new NotImplementedException("issue 3");
        }
    }
}
