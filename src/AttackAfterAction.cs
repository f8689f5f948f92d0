/*
 * Starts firing with the agent's attack settings, then keeps the agent moving around a loop of
 * attack path points while the weapon reloads, and ends once reloading is over. OnExecute takes
 * the PerformAttackProp from the current performAction, or else the agent's first one, builds the
 * agent's attack path and calls StartFire. In the Fire state the task waits for reloading and then
 * heads to the current path point; in the MoveTo state each arrival advances the shared
 * CurrentPatrolIndex and wraps it around. OnStop stops fire and movement and lowers both attack
 * flags.
 */
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM;

public class AttackAfterAction : ActionTask<AIAgent>
{
    #region ENUM

    enum EState
    {
        None,
        Fire,
        MoveTo
    }

    #endregion

    #region FIELD

    private PerformAttackProp _performAction;
    private EState _state;
    private Vector3 _targetPos = Vector3.zero;

    #endregion

    #region ACTION_TASK

    protected override void OnExecute()
    {
        base.OnExecute();
        _performAction = agent.performAction as PerformAttackProp;
        if (_performAction == null)
        {
            // The fallback takes the first configured attack property of the agent.
            _performAction = agent.PerformAttackProperties[0];
        }

        // The path is filled into the agent's attackMovePathList before firing starts, so it is
        // ready when the first reload begins.
        BuildAttackMovePathList();
        var attackProperty = new AttackProperty();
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
        // Without a main enemy the update returns early, but the task stays active.
        if (agent.mainEnemy == null)
        {
            return;
        }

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

    /// <summary>
    /// 발사 이후 동작
    /// </summary>
    private void UpdateFire()
    {
        // Nothing moves until the weapon starts reloading; the firing itself is handled by the
        // agent after StartFire.
        if (agent.IsReloading)
        {
            if (agent.attackMovePathList.Count > 0)
            {
                // CurrentPatrolIndex lives on the agent and may still hold a value from earlier
                // use; an index of 5 on a 3-point path restarts at 0.
                if(agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
                {
                    agent.CurrentPatrolIndex = 0;
                }

                PatrolPointAttribute element = agent.attackMovePathList[agent.CurrentPatrolIndex];
                _targetPos = element.vPos;
                if (agent.MoveTo(_targetPos, null, true))
                {
                    Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
                }

                // The state becomes MoveTo whether or not the move was accepted; the pivot is
                // drawn only for accepted moves.
                _state = EState.MoveTo;
            }
            else
            {
                // With an empty path, the task ends as soon as the first reload starts.
                EndAction();
            }
        }
    }
    

    private void UpdateMove()
    {
        // When reloading is over, the task ends and control passes to whatever the FSM runs next.
        if (!agent.IsReloading)
        {
            EndAction();
            return;
        }

        if (agent.IsReachedTargetPos())
        {
            // Advances and wraps around the loop; on a 3-point path, index 2 becomes 3 and then 0.
            ++agent.CurrentPatrolIndex;
            if (agent.CurrentPatrolIndex >= agent.attackMovePathList.Count)
            {
                agent.CurrentPatrolIndex = 0;
            }
            
            PatrolPointAttribute element = agent.attackMovePathList[agent.CurrentPatrolIndex];
            _targetPos = element.vPos;
            if (agent.MoveTo(_targetPos, null, true))
            {
                Utility.DebugDrawPivot(_targetPos, 5.0f, 5.0f);
            }
        }
    }

    protected override void OnStop()
    {
        // Firing, movement and both attack flags are reset however the task ends.
        agent.StopFire();
        agent.StopMovement();
        agent.canMainUnitFire = false;
        agent.canStartAttack = false;
        base.OnStop();
    }

    #endregion

    #region PATROL_POINT

    private void BuildAttackMovePathList()
    {
        // Fills agent.attackMovePathList from the attack's MovePath and MoveType.
        PatrolPointerBuilder.Build(agent, _performAction.MovePath, _performAction.MoveType, agent.attackMovePathList, false);
    }

    #endregion
}
