// Stand-in for NodeCanvas's behaviour trees (NodeCanvas.BehaviourTrees): the owner component and the tree asset it names.
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.BehaviourTrees
{
    public class BehaviourTree : ScriptableObject
    {
    }

    public class BehaviourTreeOwner : GraphOwner
    {
        public BehaviourTree behaviour;
    }
}
