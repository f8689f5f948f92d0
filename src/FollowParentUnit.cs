/*
 * Keeps the agent at the world offset from its parent unit measured when the action starts,
 * steering each frame toward the parent's position plus that offset while facing the parent's
 * forward. It ends once the parent reference is null, and OnStop sets the move direction back to
 * forward.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class FollowParentUnit : ActionTask<AIAgent>
    {
        Unit _parentUnit;
        Vector3 _relativePosition = Vector3.zero;

        public FollowParentUnit()
        {
            
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            _parentUnit = agent.Owner.ParentUnit;
            // The offset is a world-space vector taken once, so it does not turn with the parent.
            _relativePosition = agent.transform.position - _parentUnit.transform.position;

            agent.MoveDirection = EMoveDirection.eDirection;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if(_parentUnit == null)
            {
                EndAction();
                return;
            }

            Transform parentTransform = _parentUnit.transform;
            Vector3 pos = parentTransform.position;
            Vector3 targetPos = pos + _relativePosition;

            agent.LoockAtTargetMove(targetPos, parentTransform.forward);
        }

        protected override void OnStop()
        {
            base.OnStop();

            agent.MoveDirection = EMoveDirection.eForward;
        }

    }
}
