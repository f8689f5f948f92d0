/*
 * Decides each frame whether an artillery unit may fire at its enemy, by testing both the weapon's
 * aim angle and whether an arced shot clears the scenery. OnExecute reads the layer mask, the
 * candidate arc heights and the bullet spread from PerformArtillery, and takes the agent's first
 * weapon. While an enemy exists, OnUpdate runs UpdateAimTo, which stops the agent and raises
 * canMainUnitFire when UsableFire passes and lowers it otherwise. UsableFire turns the weapon when
 * it is out of angle; otherwise it tries each arc height in order and stores the first clear one
 * in the agent's _fTraceHeightRatio.
 */
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM;

public class ArtilleryCalculate : ActionTask<AIAgent>
{
    /// <summary>
    /// Number of straight segments each arc is sampled into; DisplayTrajectory pairs it with a
    /// hard-coded 0.1 step, so 10 segments and 11 points reach ratio 1.0 at the end.
    /// </summary>
    const int denominator = 10;

    /// <summary>
    /// Candidate arc peak heights, tried in array order; the first clear arc wins, so lower entries
    /// listed first are preferred.
    /// </summary>
    float[] _traceHeight;
    int _layerMasks;
    private AIWeaponBase _weapon;

    private PerformArtillery _performArtillery;
    private EState _state;

    enum EState
    {
        None,
        Priority,
        AimTo,
    };

    public ArtilleryCalculate()
    {
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        // The component is looked up once and reused on later executions of this task.
        if (_performArtillery == null)
            _performArtillery = agent.GetComponent<PerformArtillery>();

        if (_performArtillery == null)
        {
            EndAction();
            return;
        }

        // Only the first weapon is aimed and tested; an agent without weapons ends the task.
        if (agent.WeaponList.Count > 0)
            _weapon = agent.WeaponList[0];
        else
        {
            EndAction();
            return;
        }

        _layerMasks = (int)_performArtillery._LayerMask;
        _traceHeight = _performArtillery._traceHeight;
        agent._bulletSpread = _performArtillery._bulletSpread;

        // AimTo is the only state that OnUpdate handles.
        _state = EState.AimTo;
    }

    protected override void OnUpdate()
    {
        // Losing the enemy ends the task, and OnStop then lowers canMainUnitFire.
        if (agent.GetEnemy() == null)
        {
            EndAction();
            return;
        }

        switch (_state)
        {
            case EState.AimTo:
                UpdateAimTo();
                break;
        }
    }

    /// <summary>
    /// 발사(무기변경) 가능 위치 도착
    /// </summary>
    public void UpdateAimTo()
    {
        Vector3 targetPosition = agent.GetEnemyTransform().position;

        if (UsableFire(targetPosition))
        {
            agent.StopMovement();
            // Firing is left to other code: this task only stops the unit and raises the flag,
            // which a blocked or misaimed update and OnStop clear again.
            agent.canMainUnitFire = true;
        }
        else
        {
            agent.canMainUnitFire = false;
        }
    }

    private bool HasSpecialTarget()
    {
        // True when the agent's behaviour property lists at least one special target.
        if (agent.AiBehaviourProperty.SpecialTarget != null && agent.AiBehaviourProperty.SpecialTarget.Length > 0)
            return true;

        return false;
    }
    protected override void OnStop()
    {
        base.OnStop();
        agent.canMainUnitFire = false;
    }

    private bool UsableFire(Vector3 targetPosition)
    {
        bool isInAngleToFire = IsInAngleToFire(targetPosition);
        if (!isInAngleToFire)
        {
            // Out of angle, the weapon is turned toward the target and this frame reports not
            // usable; the trajectory is tested only once the angle fits.
            _weapon.LegacyAimTo(targetPosition);
            return false;
        }

        bool isTrajectoryArriving = false;
        var targetComponent = agent.GetEnemy().gameObject;

        // Heights are tried in order until one arc is clear; an empty height array leaves the
        // result false.
        for (int i = 0, count = _traceHeight.Length; i < count; i++)
        {
            isTrajectoryArriving = DisplayTrajectory(agent.transform.position, targetPosition, i, targetComponent);
            if (isTrajectoryArriving)
            {
                // Records the chosen height so the agent's shot can use the same arc that was
                // tested here.
                agent._fTraceHeightRatio = _traceHeight[i];
                break;
            }
        }

        if (!isTrajectoryArriving)
        {
            return false;
        }

        return isInAngleToFire && isTrajectoryArriving;
    }

    public bool IsInAngleToFire(Vector3 targetPos)
    {
        Vector3 direction = (targetPos - _weapon.cachedMeshWeaponPos);
        Quaternion newbulletRot = Quaternion.LookRotation(direction.normalized);
        // Degrees between the weapon mesh's current rotation and a rotation looking at the target.
        // For example, a 20 degree gap with an AngleOfAttack of 15 fails.
        float Degree = Quaternion.Angle(_weapon.cachedMeshWeaponRot, newbulletRot);

        if (Degree > _weapon.MoveProperty.AngleOfAttack)
        {
            return false;
        }

        return true;
    }

    private bool DisplayTrajectory(Vector3 StartPoint, Vector3 TargetPoint, int index, GameObject go)
    {
        Vector3 start = StartPoint;
        Vector3 dest = TargetPoint;

        float Length = Vector3.Distance(start, dest);
        Vector3 norm = (dest - start).normalized;
        Vector3 prev = start;

        for (int i = 0; i <= denominator; i++)
        {
            // Ratio runs 0.0, 0.1 … 1.0 along the straight line from start to target.
            float Ratio = i * 0.1f;
            Vector3 pos = start + norm * (Length * Ratio);

            pos.y += TraceHeight(Ratio, _traceHeight[index]);
            // Each segment, from the previous point to the current one, is raycast, and any
            // blocking hit rejects this whole height.
            if (CheckRay(prev, ref pos, go))
            {
                return false;
            }

            prev = pos;
        }

        return true;
    }

    private bool CheckRay(Vector3 vStart, ref Vector3 vDest, GameObject go)
    {
        Vector3 vLayerDir = vDest - vStart;
        Ray ray = new Ray(vStart, vLayerDir.normalized);
        RaycastHit hit;

        // Only colliders in the configured layer mask count, and hits on the agent itself or on
        // the enemy's game object are not treated as blocking.
        if (Physics.Raycast(ray, out hit, vLayerDir.magnitude, _layerMasks) &&
            hit.collider.gameObject != this.agent.gameObject && (hit.collider.gameObject != go))
        {
            return true;
        }
        
        return false;
    }

    private float TraceHeight(float ratio, float height)
    {
        float Rate = ratio * 2.0f;
        // The parabola 1-(2r-1)² is 0 at both ends and peaks at 1 for r = 0.5; for example, r =
        // 0.25 gives 0.75, which is 7.5 for a height of 10.
        float Result = 1.0f - Mathf.Pow((Rate - 1.0f), 2.0f);

        return Result * height;
    }
}
