/*
 * Makes the owning unit's child units fire while this agent walks its attack path with a pause at
 * each point. OnExecute starts fire on each child agent that has attack settings, using its first
 * PerformAttackProp, and builds this agent's path if it is empty. With no path, the agent faces
 * the enemy and waits in eStop; otherwise it begins in eReached. eReached waits for
 * TransitionDelayTime and then moves to the current point with ArrivedCallback, and that callback
 * advances the index, faces the enemy and returns to eReached. OnStop stops movement and the
 * children's fire.
 */
using System.Linq;
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM;

public class ChildUnitFire : ActionTask<AIAgent>
{
    #region FIELD

    private enum EState
    {
        eStop,
        eMoveTo,
        eReached
    }

    private EState _state;
    /// <summary>
    /// Flipped after every build, so successive builds of the path alternate the inverse flag:
    /// false, true, false and so on.
    /// </summary>
    private bool _moveInverse;
    private PerformAttackProp _performAction;

    private Vector3 _targetPos = Vector3.zero;

    #endregion

    #region ACTION_TASK

    /// <summary>
    /// Times the pause at each reached point; it is stopped at execution so the first pause starts
    /// fresh.
    /// </summary>
    private StopWatchTimer _idleTimer = new StopWatchTimer();

    public ChildUnitFire() { }

    protected override void OnExecute()
    {
        base.OnExecute();

        var childList = agent.Owner.childUnitList;
        int cnt = childList.Count;

        Unit unit = null;
        for (int i = 0; i < cnt; ++i)
        {
            unit = childList[i];
            // Child units without an agent or without attack settings are skipped.
            if (unit.agent != null && unit.agent.PerformAttackProperties.Any())
            {
                unit.agent.StartFire(CopyToPerfomAttack(unit.agent.PerformAttackProperties[0]));
            }
        }

        _moveInverse = false;
        _performAction = agent.performAction as PerformAttackProp;
        if (_performAction == null)
        {
            _performAction = agent.PerformAttackProperties[0];
        }

        // The path and index are rebuilt only when the path is empty, so a later execution resumes
        // at the agent's current CurrentPatrolIndex.
        if (!agent.attackMovePathList.Any())
        {
            agent.CurrentPatrolIndex = 0;
            BuildAttackMovePathList();
        }

        if (!agent.attackMovePathList.Any())
        {
            var EnemyTransform = agent.GetEnemyTransform();
            if (EnemyTransform != null)
            {
                agent.RotateTo(EnemyTransform.transform.position);
            }

            _state = EState.eStop;
        }
        else
        {
            // Starting in eReached makes the agent wait the transition delay before moving to the
            // first point.
            _state = EState.eReached;
        }

        _idleTimer.Stop();
    }

    private AttackProperty CopyToPerfomAttack(PerformAttackProp performAttack)
    {
        if (performAttack == null)
        {
            // A null entry gives a null AttackProperty instead of throwing.
            return null;
        }

        var attackProperty = new AttackProperty();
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

    #endregion

    #region UPDATE

    public void ArrivedCallback()
    {
        // Given to MoveTo as the arrival callback; advancing the index here is what makes the next
        // eReached pass head to the following point.
        agent.CurrentPatrolIndex++;
        var EnemyTransform = agent.GetEnemyTransform();
        if (EnemyTransform != null)
        {
            agent.RotateTo(EnemyTransform.transform.position);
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
        //AI Adjustment - Process by setting idle time when unit reaches destination position
        if (!_idleTimer.IsStarted())
        {
            // The timer is started once per pause, because later frames see it as already started.
            _idleTimer.Start(_performAction.TransitionDelayTime);
        }
        
        // Because && binds tighter than ||, a delay of 0 moves on at once; otherwise the pause
        // lasts until the started timer times out.
        if (_performAction.TransitionDelayTime == 0f || _idleTimer.IsStarted() && _idleTimer.IsTimedOut())
        {
            _idleTimer.Stop();

            bool isNextPoint = false;
            // The body runs once per call, since isNextPoint starts false and is only set to
            // false. A refused move leaves the state at eReached with the timer stopped, so the
            // next frame starts a new pause and retries the same point.
            do
            {
                if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                {
                    // The end-of-path rule is read from the agent's patrol properties rather than
                    // from the attack settings.
                    if (agent.PerformPatrolProperties.PatrolType == EAIMoveType.eOnce)
                    {
                        _state = EState.eStop;
                        return;
                    }
                    else
                    {
                        // Rebuilding also flips _moveInverse, so a repeating path alternates its
                        // direction on each pass.
                        BuildAttackMovePathList();
                        if (!agent.attackMovePathList.Any())
                        {
                            _state = EState.eStop;
                            return;
                        }
                        agent.CurrentPatrolIndex = 0;
                    }
                }

                var element = agent.attackMovePathList[agent.CurrentPatrolIndex];
                _targetPos = element.vPos;
                // Each path point can carry its own speed, applied before the move starts.
                agent.SetVelocityControl(element.fVelocity);
                if (agent.MoveTo(_targetPos, ArrivedCallback, true))
                {
                    isNextPoint = false;
                    _state = EState.eMoveTo;
                    Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                }
            }
            while(isNextPoint);
        }
    }

    #endregion

    #region PATROL_POINT

    private void BuildAttackMovePathList()
    {
        // Uses the current inverse flag, then flips it for the next build.
        PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList,
                                   _moveInverse);
        _moveInverse = !_moveInverse;
    }

    #endregion
}
