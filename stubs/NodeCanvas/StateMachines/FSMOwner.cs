// Stand-in for NodeCanvas's state machines (NodeCanvas.StateMachines): the owner component.
using NodeCanvas.Framework;

namespace NodeCanvas.StateMachines
{
    public class FSMOwner : GraphOwner
    {
    }
}
