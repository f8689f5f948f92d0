/*
 * Fires at the enemy while first turning toward it and then moving with a sideways move mode. On
 * execute it picks left or right from the side the enemy is on. Each update turns until within one
 * degree, then switches to repeated LoockAtTargetMove calls. The action ends after
 * PerformStrafeProperties.Duration seconds or when the enemy is gone, and OnStop restores forward
 * movement and stops movement and fire.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class StrafeAttackAction : ActionTask<AIAgent>
    {
        private TELRATO.AI.PerformAttackProp _performAction;
        private float _elapsedTime;
        /// <summary>
        /// Remaining turn, in degrees, at which rotating gives way to moving.
        /// </summary>
        const float _DeltaAngle = 1.0f;
        private EState _state;
        private EMoveDirection _eMoveDirection = EMoveDirection.eRight;

        enum EState
        {
            eStop,
            eRotate,
            eMove
        }

        protected override void OnExecute()
        {
            base.OnExecute();

            _performAction = agent.performAction as TELRATO.AI.PerformAttackProp;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            if (agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }

            _elapsedTime = 0;
            agent.canStartAction = false;
            agent.StartFire();
            _eMoveDirection = ClacMoveDirection();
            agent.MoveDirection = _eMoveDirection;
            _state = EState.eRotate;
        }

        private EMoveDirection ClacMoveDirection()
        {
            Vector3 targetPoint = agent.GetEnemyTransform().position;
            Vector3 targetDir = (targetPoint - agent.transform.position).normalized;
            // Only the sign of AngleDir is used: positive selects eRight, zero or negative selects
            // eLeft.
            float angle = Utility.AngleDir(agent.transform.forward, targetDir, agent.transform.up);
            EMoveDirection eMoveDirection = angle > 0 ? EMoveDirection.eRight : EMoveDirection.eLeft;

            return eMoveDirection;
        }

        private void UpdateRotate()
        {
            Vector3 targetPoint = agent.GetEnemyTransform().position;
            Vector3 targetDir = (targetPoint - agent.transform.position).normalized;
            // Copying the agent's forward height into the target direction keeps the enemy's
            // height difference from holding the remaining angle above one degree.
            targetDir.y = agent.transform.forward.y;

            float angleRemain = Vector3.Angle(agent.transform.forward, targetDir);

            agent.RotateTo(targetPoint);

            //set _DeltaAngle 이면 회전 종료!
            if (angleRemain <= _DeltaAngle)
            {
                _state = EState.eMove;
                // The first move order is issued on the same frame the turn finishes.
                agent.LoockAtTargetMove(targetPoint, targetPoint);
            }
        }

        private void UpdateMove()
        {
            Vector3 targetPoint = agent.GetEnemyTransform().position;
            float distanceRemain = Vector3.Distance(agent.transform.position, targetPoint);

            // Move orders stop within 0.1 units of the enemy, while fire and the duration check go
            // on.
            if (distanceRemain > 0.1f)
            {
                agent.LoockAtTargetMove(targetPoint, targetPoint);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            _elapsedTime += Time.deltaTime;
            if (_elapsedTime >= agent.PerformStrafeProperties.Duration)
            {
                EndAction();
                return;
            }

            if (agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }

            switch (_state)
            {
                case EState.eRotate:
                    UpdateRotate();
                    break;
                case EState.eMove:
                    UpdateMove();
                    break;
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            agent.MoveDirection = EMoveDirection.eForward;
            agent.StopMovement();
            agent.StopFire();
            agent.DoneAction();
            agent.canStartAttack = false;
        }
    }
}
