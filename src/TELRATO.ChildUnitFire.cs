/*
 * Starts fire on the owner's child units and walks the parent along its attack path, pausing at
 * each waypoint. Each child with an agent and attack settings fires with its first
 * PerformAttackProp. The parent's path is built if empty; with no path, the parent only turns to
 * the enemy and stays stopped. Arrival comes through ArrivedCallback, and the reached state waits
 * TransitionDelayTime before the next move.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using System.Linq;
using UnityEngine;
using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class ChildUnitFire : ActionTask<AIAgent>
    {
        private enum EState
        {
            eStop = 0,
            eMoveTo,
            eReached,
        }

        private EState _state;
        private Vector3 _targetPos = Vector3.zero;
        private bool _moveInverse;
        private StopWatchTimer _idleTimer = new StopWatchTimer();
        private PerformAttackProp _performAction;

        protected override void OnExecute()
        {
            base.OnExecute();

            var childList = agent.Owner.childUnitList;
            int count = childList.Count;
            Unit u = null;
            for (int i = 0; i < count; ++i)
            {
                u = childList[i];
                if (u.agent != null && u.agent.PerformAttackProperties.Any())
                {
                    u.agent.StartFire(CopyToPerfomAttack(u.agent.PerformAttackProperties[0]));
                }
            }

            _moveInverse = false;
            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0];
            }

            // The path is rebuilt only when empty, which resets the index; a leftover path keeps
            // its current index.
            if (!agent.attackMovePathList.Any())
            {
                agent.CurrentPatrolIndex = 0;
                BuildAttackMovePathList();
            }

            if (!agent.attackMovePathList.Any())
            {
                Transform tr = agent.GetEnemyTransform();
                if (tr != null)
                {
                    agent.RotateTo(tr.transform.position);
                }

                _state = EState.eStop;
            }
            else
            {
                // Starting in eReached makes the first ticks move to the waypoint at the current
                // index after the delay.
                _state = EState.eReached;
            }


            // The timer is stopped so the reached state starts a fresh wait.
            _idleTimer.Stop();
        }

        private AttackProperty CopyToPerfomAttack(PerformAttackProp performAttack)
        {
            // A null entry gives null here rather than an AttackProperty.
            if (performAttack == null)
            {
                return null;
            }

            AttackProperty attackProperty = new AttackProperty();
            attackProperty.weaponIndex = performAttack.WeaponNo;
            attackProperty.attkType = performAttack.WeaponActionType;
            attackProperty.attackRange = performAttack.AttackRange;
            attackProperty.weaponBody = performAttack.WeaponBody;
            attackProperty.effectPath = performAttack.PrearrangeActionEffect;
            attackProperty.effectSocket = performAttack.PrearrangeActionEffectSocket;
            attackProperty.prewarmDuration = performAttack.PrearrangeActionDuration;
            return attackProperty;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            switch (_state)
            {
                case EState.eStop:
                    UpdateStop();
                    break;
                case EState.eMoveTo:
                    UpdateMove();
                    break;
                case EState.eReached:
                    UpdateReached();
                    break;
            }
        }

        protected override void OnStop()
        {
            agent.StopMovement();
            agent.StopFireChild();

            base.OnStop();
        }

        public void ArrivedCallback()
        {
            // The index advances only on arrival, so a move that fails to start keeps the same
            // waypoint.
            agent.CurrentPatrolIndex++;

            Transform tr = agent.GetEnemyTransform();
            if (tr != null)
            {
                agent.RotateTo(tr.transform.position);
            }

            _state = EState.eReached;
        }

        private void UpdateStop()
        {

        }


        private void UpdateMove()
        {

        }

        private void UpdateReached()
        {
            // The timer starts on the first reached tick; a zero delay skips the wait entirely.
            if (!_idleTimer.IsStarted())
            {
                _idleTimer.Start(_performAction.TransitionDelayTime);
            }

            if (_performAction.TransitionDelayTime == 0.0f ||
                (_idleTimer.IsStarted() && _idleTimer.IsTimedOut()))
            {
                _idleTimer.Stop();

                bool needVaildCheck = false;
                // needVaildCheck begins false, so the body runs once per tick; if MoveTo fails,
                // the state stays eReached and the next tick waits a fresh delay before retrying.
                do
                {
                    if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                    {
                        // The end-of-path rule is read from the agent's patrol settings: eOnce
                        // stops, and other types rebuild the path in the flipped direction and
                        // restart at index 0.
                        if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                        {
                            _state = EState.eStop;
                            return;
                        }
                        else
                        {
                            BuildAttackMovePathList();
                            if (!agent.attackMovePathList.Any())
                            {
                                _state = EState.eStop;
                                return;
                            }
                            agent.CurrentPatrolIndex = 0;
                        }
                    }

                    PatrolPointAttribute info = agent.attackMovePathList[agent.CurrentPatrolIndex];
                    _targetPos = info.vPos;
                    agent.SetVelocityControl(info.fVelocity);
                    if (agent.MoveTo(_targetPos, new System.Action(ArrivedCallback), true))
                    {
                        needVaildCheck = false;
                        _state = EState.eMoveTo;
                        Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                    }
                }
                while (needVaildCheck);
            }
        }

        private void BuildAttackMovePathList()
        {
            PatrolPointerBuilder.Build(agent, _performAction.MovePath,
                _performAction.MoveType, agent.attackMovePathList, _moveInverse);

            // pingpong 방식이면서 이전에 구성이 끝났다면 direction에 따라서 좌, 우 비트를 스위치
            _moveInverse = !_moveInverse;
        }
    }

}
