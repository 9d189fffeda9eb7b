/*
 * A scene node with a Free, Lock or Transit state and a list of related nodes; it has no behaviour
 * of its own.
 */
namespace JalleTra
{
    using System.Collections.Generic;
    using UnityEngine;

    public class Node : MonoBehaviour
    {
        public enum NodeState : int
        {
            Free,
            Lock,
            Transit,
        }

        public NodeState State;
        public List<Node> RelatedNodes = new List<Node>();

    }

}
