/*
 * Plays a table-driven death tumble for infantry agents. On execute it looks up the owner's
 * death-effect row and its five move-effect rows, then builds a chain of two pivot transforms
 * above the mesh. Each update spins the pivots by elapsed time and pushes the agent away from the
 * hit point through a speed-up phase, a slow-down phase and a fixed phase, stepping with a
 * raycast. A Terrain or Water hit switches to a one-second ease into the hit pose. OnStop returns
 * the mesh to the agent and hands the agent to AIAgentMgr.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]

    public class SoldierDeathMotion : ActionTask<AIAgent>
    {

        /// <summary>
        /// Looked up by the owner's UnitIndex; while it is null, OnUpdate ends the action on its
        /// first tick.
        /// </summary>
        private UnitDeathEffectElem _UnitDeathEffectElem;
        private UnitMoveEffectElem _ForwardMoveEffectElem; 
        private UnitMoveEffectElem _UpMoveEffectElem;
    
        private UnitMoveEffectElem _PitchMoveEffectElem; 
        private UnitMoveEffectElem _YawMoveEffectElem; 
        private UnitMoveEffectElem _RollMoveEffectElem;
    
        /// <summary>
        /// Times the current velocity phase of the vertical and horizontal push; both must time out
        /// before the phase changes.
        /// </summary>
        private StopWatchTimer VelocityUp = new StopWatchTimer();
        private StopWatchTimer VelocityForward = new StopWatchTimer();
    
        private Vector3 _MoveDirection = Vector3.zero;
    
        private EMoveType _eMoveType;   
        private float _fElapsedTime;
        private float _UpVelocity;
        private float _ForwardVelocity;
        /// <summary>
        /// Either 1 or -1, chosen on each execute, so the pitch tumble goes one way or the other at
        /// random.
        /// </summary>
        private int iRandomRot = 1;

        /// <summary>
        /// Set once the step ray hits Terrain or Water; from then on OnUpdate only eases toward
        /// _endPos and _endRot.
        /// </summary>
        private bool _bCollision;
        /// <summary>
        /// Starts as the agent's pose at execute time and is replaced by the hit point and a
        /// surface-facing rotation on ground contact.
        /// </summary>
        private Vector3 _endPos = Vector3.zero;
        private Quaternion _endRot = Quaternion.identity;
    
        /// <summary>
        /// Pivot chain: _AddXZShaftObj holds _AddYShaftObj, which holds the mesh, so the yaw spin
        /// happens inside the pitch and roll frame.
        /// </summary>
        private Transform _AddXZShaftObj;
        private Transform _AddYShaftObj;
        private Transform _meshObject; 

        public enum EMoveType
        {
            Increase,
            Decrease,
            Fix     
        }
    
        /// <summary>
        /// Reuses a transform with this name anywhere under the agent, so repeated executions don't
        /// stack new pivots. Otherwise it creates a child of the agent placed at the BoxCollider
        /// center, so the tumble pivots around the collider rather than the agent origin.
        /// </summary>
        private void CreateShaftObject(ref Transform shaftObj, string name)
        {
            shaftObj = Utility.SearchHierarchyForTransform(agent.transform, name);
            if (shaftObj == null)
            {
                GameObject newObj = new GameObject(name);
                newObj.transform.SetParent(agent.transform);
                BoxCollider CollObj = agent.GetComponent<BoxCollider>();

                if (CollObj != null)
                {
                    newObj.transform.localPosition = CollObj.center;
                }

                shaftObj = newObj.transform;
            }
        }
    

        protected override void OnExecute()
        {
            base.OnExecute();
        
            // These resets run before the unit-type check, so even agents that leave at once stop
            // firing and moving.
            agent.ResetWeapon();
            agent.ResetMovement();

            //Comple SoldierInfantry Only
            if (agent.AiBehaviourProperty.UnitType != EUnitType.Infantry)
            {
                EndAction();
                return;
            }

            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");

            // Comple No meshObject
            if (_meshObject == null)
            {
                EndAction();
                return;
            }

            if (agent.Owner != null)
            {
                agent.Owner.DisplayDeathEffect();
                _UnitDeathEffectElem = Singleton<TableManager>.instance.unitDeathEffect.FindIndex(agent.Owner.UnitIndex);
                if (_UnitDeathEffectElem != null)
                {
                    _ForwardMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XZMoveId);
                    _UpMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YMoveId);
                
                    _PitchMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XRotatingId);
                    _YawMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YRotatingId);
                    _RollMoveEffectElem = Singleton<TableManager>.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.ZRotatingId);
                
                    // Points from the hit point to the agent, then drops the height part without
                    // renormalizing. A direction of (0.6, 0.8, 0) becomes (0.6, 0, 0), so the
                    // forward push is 60% of the table speed.
                    _MoveDirection = (agent.transform.position - agent.damageInfo.hitPoint).normalized;
                    _MoveDirection.y = 0;
                
                    // Both timers start with the first-phase durations; UpdateDeathPosition
                    // restarts them with the second-phase ones.
                    VelocityUp.Start(_UpMoveEffectElem.MaxTimeFst);
                    VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeFst);
                }
            
                _eMoveType = EMoveType.Increase;
                iRandomRot = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;

                CreateShaftObject(ref _AddXZShaftObj, "AddXZShaftObj");
                CreateShaftObject(ref _AddYShaftObj, "AddYShaftObj");

                if (_AddYShaftObj != null)
                {
                    // The mesh now hangs under the pivots, which is why OnStop must put it back
                    // under the agent.
                    _meshObject.SetParent(_AddYShaftObj);
                    _AddYShaftObj.SetParent(_AddXZShaftObj);
                }

                _endPos = agent.transform.position;
                _endRot = agent.transform.rotation;
            }
        }


        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                if (_meshObject != null)
                {
                    // Undoes the reparenting from OnExecute; the pivot objects themselves stay
                    // under the agent.
                    _meshObject.SetParent(agent.transform);
                }
                // This also runs after the early exits for non-infantry agents or a missing mesh.
                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_UnitDeathEffectElem != null)
            {
                // Counts from action start, and counts again from zero after ground contact.
                _fElapsedTime += Time.deltaTime;

                if (_bCollision)
                {
                    // After contact the settle lasts one second. Each frame lerps by deltaTime ×
                    // 10, so at 60 fps about a sixth of the remaining gap closes per frame.
                    if (_fElapsedTime >= 1.0f)
                    {
                        EndAction();
                    }
                    else
                    {
                        agent.transform.position = Vector3.Lerp(agent.transform.position, _endPos, Time.deltaTime * 10f);
                        agent.transform.rotation = Quaternion.Lerp(agent.transform.rotation, _endRot, Time.deltaTime * 10f);

                        if (_AddYShaftObj != null)
                        {
                            // The Y pivot's local rotation is eased toward the same rotation
                            // target as the agent.
                            _AddYShaftObj.localRotation = Quaternion.Lerp(_AddYShaftObj.localRotation, _endRot, Time.deltaTime * 10f);
                        }
                    }
                }
                else
                {
                    UpdateDeathRotate();
                    UpdateDeathPosition();

                    // Ends the fall after LimitTime seconds even if no ground was hit.
                    if (_fElapsedTime >= _UnitDeathEffectElem.LimitTime)
                    {
                        EndAction();
                    }
                }
            }
            else
            {
                EndAction();
            }
        }


        /// <summary>
        /// Angles come from Utility.TimePerValue on total elapsed time, using each axis row's own
        /// MaxTimeFst and BaseRot. Pitch and roll go on the outer pivot and yaw on the inner one.
        /// </summary>
        private void UpdateDeathRotate()
        {
            //피격 회전 
            float RollX = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTimeFst, _PitchMoveEffectElem.BaseRot);
            // Flips the pitch direction for this execution.
            RollX *= iRandomRot;
            float YawY = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTimeFst, _YawMoveEffectElem.BaseRot);
            float RollZ = Utility.TimePerValue(_fElapsedTime, _RollMoveEffectElem.MaxTimeFst, _RollMoveEffectElem.BaseRot);

            if (_AddXZShaftObj != null)
            {
                _AddXZShaftObj.localRotation = Quaternion.Euler(RollX, 0, RollZ);
            }
            if (_AddYShaftObj != null)
            {
                _AddYShaftObj.localRotation = Quaternion.Euler(0, YawY, 0);
            }
        }

        private void UpdateDeathPosition()
        {
            //피격 이동
            switch (_eMoveType)
            {
                // Speed-up phase: the arguments ask IncrementTowards to take forward speed from 0
                // to MaxSpeedFst, and upward speed from the up row's MaxSpeedFst to 0, each over
                // its MaxTimeFst.
                case EMoveType.Increase:
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        // When both timers expire, forward speed is pinned at its peak, upward
                        // speed is zeroed and both timers restart with MaxTimeSnd.
                        _eMoveType = EMoveType.Decrease;
                        _ForwardVelocity = _ForwardMoveEffectElem.MaxSpeedFst;
                        _UpVelocity = 0.0f;
                        VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeSnd);
                        VelocityUp.Start(_UpMoveEffectElem.MaxTimeSnd);
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(0.0f, _ForwardMoveEffectElem.MaxSpeedFst, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeFst);
                        _UpVelocity = Utility.IncrementTowards(_UpMoveEffectElem.MaxSpeedFst, 0.0f, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeFst);
                    }
                    break;

                // Slow-down phase: forward speed falls from MaxSpeedSnd to 0, while the negated up
                // value makes the agent drop faster, toward -MaxSpeedSnd.
                case EMoveType.Decrease:
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        // In Fix, _UpVelocity keeps its last value, so the agent keeps falling at
                        // that speed until the ray hits ground or LimitTime ends the action.
                        _eMoveType = EMoveType.Fix;
                        VelocityUp.Stop();
                        VelocityForward.Stop();
                        _ForwardVelocity = 0.0f;
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(_ForwardMoveEffectElem.MaxSpeedSnd, 0.0f, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeSnd);
                        _UpVelocity = -Utility.IncrementTowards(0.0f, _UpMoveEffectElem.MaxSpeedSnd, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeSnd);
                    }
                    break;

                default:
                    break;
            }

            // Example: forward speed 4 along (1, 0, 0), upward speed -2 and deltaTime 0.02 give a
            // step of (0.08, -0.04, 0).
            Vector3 destination = agent.transform.position;
            destination += _MoveDirection * _ForwardVelocity * Time.deltaTime;
            destination += Vector3.up * _UpVelocity * Time.deltaTime;

            Vector3 crashPos;
            Vector3 normal;
            if (!CheckGround(agent.transform.position, destination, out crashPos, out normal))
            {
                agent.transform.position = destination;
            } 
            else
            {
                _endPos = crashPos;
                // For flat ground, normal (0, 1, 0) gives newUp (0, 0, 1), so the rest pose points
                // the agent's forward along world up and its up along world +Z.
                Vector3 newUp = Vector3.Cross(-normal, Vector3.right);
                _endRot = Quaternion.LookRotation(normal, newUp);
                
                _bCollision = true;
                // Restarts the clock so the settle branch in OnUpdate gets its full second.
                _fElapsedTime = 0;
            }
        }

        /// <summary>
        /// Casts one ray along this frame's step, limited to the step length. It returns true, with
        /// the hit point and normal, only when the nearest hit is on the Terrain or Water layer; a
        /// nearer hit on any other layer means no contact this frame.
        /// </summary>
        private bool CheckGround(Vector3 start, Vector3 end, out Vector3 crashPos , out Vector3 normal)
        {
            crashPos = start;
            normal = Vector3.zero;

            Vector3 dir = end - start;
            // No movement, as in Fix with zero upward speed, means no ray and no contact.
            if (dir.sqrMagnitude == 0)
            {
                return false;
            }

            Ray ray = new Ray(start, dir.normalized);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, dir.magnitude))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("Terrain") ||
                    hit.collider.gameObject.layer == LayerMask.NameToLayer("Water"))
                {
                    crashPos = hit.point;
                    normal = hit.normal;
                
                    return true;
                }
            }
                      
            return false;
        }
    }
}
