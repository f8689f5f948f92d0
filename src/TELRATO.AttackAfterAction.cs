/*
 * Fires with the agent's chosen attack settings and, once the agent is reloading, walks it along
 * an attack path until reloading ends. The path is built on execute into the agent's shared
 * attackMovePathList. The agent's CurrentPatrolIndex picks each waypoint and wraps to zero.
 * Settings come from the current perform action, or from the first attack properties when that is
 * null.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class AttackAfterAction : ActionTask<AIAgent>
    {
        private PerformAttackProp _performAction;

        private enum EState
        {
            None = 0,
            Fire,
            MoveTo,
        }
        private EState _state;

        private Vector3 _targetPos = Vector3.zero;

        protected override void OnExecute()
        {
            base.OnExecute();

            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            BuildAttackMovePathList();

            // The perform settings are copied field by field into a new AttackProperty for
            // StartFire, with the same mapping as CopyToPerfomAttack in ChildUnitFire.
            AttackProperty attackProperty = new AttackProperty();
            attackProperty.weaponIndex = _performAction.WeaponNo;
            attackProperty.attkType = _performAction.WeaponActionType;
            attackProperty.attackRange = _performAction.AttackRange;
            attackProperty.weaponBody = _performAction.WeaponBody;
            attackProperty.effectPath = _performAction.PrearrangeActionEffect;
            attackProperty.effectSocket = _performAction.PrearrangeActionEffectSocket;
            attackProperty.prewarmDuration = _performAction.PrearrangeActionDuration;
            agent.StartFire(attackProperty);

            _state = EState.Fire;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            switch (_state)
            {
                case EState.Fire:
                    UpdateFire();
                    break;
                case EState.MoveTo:
                    UpdateMove();
                    break;
            }
        }

        private void UpdateFire()
        {
            // 총알 소진 감지 후 도주 시작.
            if (agent.IsReloading)
            {
                if (agent.attackMovePathList.Count > 0)
                {
                    // The index lives on the agent and is not reset on execute, so a stale value
                    // past the end is wrapped to 0 before use.
                    if(agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                    {
                        agent.CurrentPatrolIndex = 0;
                    }

                    PatrolPointAttribute info = agent.attackMovePathList[agent.CurrentPatrolIndex];
                    _targetPos = info.vPos;
                    // The state moves to MoveTo even if the move fails to start; the debug pivot
                    // is drawn only on success.
                    if (agent.MoveTo(_targetPos, null, true))
                    {
                        Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                    }

                    _state = EState.MoveTo;
                }
                else
                {
                    // 더 이상 도주할 곳이 없다.
                    EndAction();
                }
            }
        }




        private void UpdateMove()
        {
            // When reloading finishes the action ends, and OnStop then stops fire and movement.
            if (!agent.IsReloading)
            {
                EndAction();
                return;
            }

            // Each arrival advances and wraps the index, so the agent loops the path until
            // reloading ends; from index 1 with three points it visits 2, 0, 1.
            if (agent.IsReachedTargetPos())
            {
                agent.CurrentPatrolIndex++;
                // The next waypoints keep coming from attackMovePathList, using the same shared index.
                if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                {
                    agent.CurrentPatrolIndex = 0;
                }

                PatrolPointAttribute info = agent.attackMovePathList[agent.CurrentPatrolIndex];
                _targetPos = info.vPos;
                if (agent.MoveTo(_targetPos, null, true))
                {
                    Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                }
            }
        }


        protected override void OnStop()
        {
            agent.StopFire();
            agent.StopMovement();

            agent.canMainUnitFire = false;
            agent.canStartAttack = false;

            base.OnStop();
        }

        private void BuildAttackMovePathList()
        {
            // The path is built forward each time, unlike ChildUnitFire, which alternates
            // direction.
            PatrolPointerBuilder.Build(agent, _performAction.MovePath,
                _performAction.MoveType, agent.attackMovePathList, false);
        }
    }

}
