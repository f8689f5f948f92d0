/*
 * Makes the agent dodge in two phases: a random prewarm wait, then a move to a point off to one
 * side and a little ahead, while the mesh child rolls around its Z axis. OnExecute takes the dodge
 * settings from the agent's current performAction, or from its default dodge properties, blocks
 * new actions through canStartAction and switches the move direction to right. OnUpdate drives the
 * state, and UpdatePrewarm computes the target and starts the move. OnStop reports the finished
 * action to the agent, clears the dodge target and restores forward movement.
 */
using System;
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM;

public class AirplaneDodgeAction : ActionTask<AIAgent>
{
    private PerformDodgeProp _performAction;
    /// <summary>
    /// Random wait in seconds, drawn once per execution between PrewarmTimeMin and PrewarmTimeMax;
    /// _elapsedTime counts up from 0 until it reaches this value.
    /// </summary>
    private float _prewarmTimer;
    private float _elapsedTime;
    private EDodgeState _State;
    private Transform _meshObject;
    private Transform _Projectile;
    /// <summary>
    /// Measured straight-line length of the dodge, used as the denominator of the roll progress
    /// ratio.
    /// </summary>
    private float _totalDistance;

    private enum EDodgeState
    {
        None,
        ePrewarm,
        eDodge
    }

    public AirplaneDodgeAction()
    {
    }

    private Vector3 _targetPos = Vector3.zero;
    private Vector3 _startPos = Vector3.zero;
    private int _RotationDir = 1;  //Rotation Direction Z axis(양수 인경우 cw (-1 인경우ccw)

    protected override void OnExecute()
    {
        base.OnExecute();

        _performAction = agent.performAction as PerformDodgeProp;
        if (_performAction == null)
        {
            _performAction = agent.PerformDodgeProperties;
        }

        agent.canStartAction = false;
        _prewarmTimer = UnityEngine.Random.Range(_performAction.PrewarmTimeMin, _performAction.PrewarmTimeMax);
        _State = EDodgeState.ePrewarm;

        agent.MoveDirection = EMoveDirection.eRight;
        _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");

        _Projectile = _performAction.Target;
        _elapsedTime = 0.0f;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        switch (_State)
        {
            case EDodgeState.ePrewarm:
                UpdatePrewarm();
                break;
            case EDodgeState.eDodge:
                UpdateDodge();
                break;
        }
    }

    private Vector3 ComputeDirection()
    {
        Vector3 targetDir = Vector3.forward;

        // The integer range excludes 2, so this yields 0 or 1: a dodge to the left or to the
        // right, each equally likely.
        int sideDir = UnityEngine.Random.Range(0, 2);  //플레이어, 오브젝트 회피
        targetDir = sideDir == 0 ? -agent.transform.right : agent.transform.right;

        //전면 성분
        targetDir += agent.transform.forward * 0.5f;

        // The result is not normalized: a unit side vector plus half of forward has length about
        // 1.118, so a DodgeDistance of 10 moves the agent about 11.18.
        return targetDir;
    }

    private void UpdatePrewarm()
    {
        _elapsedTime += Time.deltaTime;
        if (_elapsedTime >= _prewarmTimer)
        {
            _State = EDodgeState.eDodge;
            _startPos = agent.transform.position;

            //회피 방향계산
            Vector3 targetDir = ComputeDirection();

            _targetPos = _startPos + targetDir * _performAction.DodgeDistance;
            // Measured from the points rather than taken from DodgeDistance, because the direction
            // vector is longer than 1.
            _totalDistance = Vector3.Distance(_startPos, _targetPos);

            Vector3 crossResult = Vector3.Cross(agent.transform.forward, targetDir);
            // The y sign of forward × direction tells which side was chosen: a dodge to the right
            // gives y > 0 and rotation direction 1, and a dodge to the left gives -1.
            _RotationDir = crossResult.y > 0 ? 1 : -1;

            // If the agent refuses the move, the dodge ends at once instead of waiting in eDodge
            // for an arrival that never comes.
            if (!agent.MoveTo(_targetPos, null, false))
            {
                EndAction();
            }
        }
    }
    private void UpdateDodge()
    {
        PlayRollMotion();
        // The roll is applied every frame before the arrival test, so the final frame still sets
        // the mesh rotation.
        if (agent.IsReachedTargetPos())
        {
            EndAction();
        }
    }

    //끝낼때 뿐만 아니라 다른 task 가 실행될 때도 강제로 불려지기때문에 종료시점에 호출을 하면 다됨
    protected override void OnStop()
    {
        //회피가 끝났을 때 다음 실행될 Action에 대한 AI 처리 호출
        if (agent != null)
        {
            agent.DoneAction();
        }

        // Clears the projectile or target that triggered this dodge, so the same dodge properties
        // don't keep an old target for the next run.
        _performAction.Target = null;
        agent.MoveDirection = EMoveDirection.eForward;
        base.OnStop();
    }

    private void PlayRollMotion()
    {
        if (_meshObject == null)
        {
            return;
        }
        // Total roll angle for the whole dodge; for example, RollCount 2 to the right gives 720
        // degrees.
        float angle = _performAction.RollCount * 360.0f * _RotationDir; 
        float remainDist = Vector3.Distance(agent.transform.position, _targetPos) - agent.AiBehaviourProperty._StoppingDistance;

        // The ratio falls from nearly 1 at the start to 0 at the stopping distance. For example,
        // with a total of 11.18, a stopping distance of 1 and 6.59 remaining, it is about 0.5, so
        // two rolls show 360 degrees. The clamp keeps it at 0 inside the stopping distance, where
        // remainDist turns negative.
        float lerpRatio = remainDist / _totalDistance;
        lerpRatio = Mathf.Clamp(lerpRatio, 0.0f, 1.0f);

        _meshObject.localRotation = Quaternion.Euler(0, 0, angle* lerpRatio);
    }
}
