/*
 * Plays a vehicle's death fall. On start it resets weapon and movement, shows the death effect,
 * looks up the unit's death row and its move-effect rows, and nests the mesh under two pivot
 * objects so pitch and roll can be applied apart from yaw. Each frame it rotates those pivots from
 * elapsed time and moves the agent horizontally away from the hit point while vertical speed
 * changes over two timed phases, raycasting each step against Terrain and Water. A ground hit pins
 * the agent at the hit point and ends the action one second later; otherwise it ends at the row's
 * LimitTime. OnStop restores the mesh parent and registers the agent with AIAgentMgr as dead.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace TELRATO.FSM
{
    public class VehicleDeathMotion : ActionTask<AIAgent>
    {
        /// <summary>
        /// Phases of the position motion: Increase uses the first-phase speeds and times, Decrease
        /// the second-phase ones, and Fix stops changing velocities.
        /// </summary>
        public enum EMoveType
        {
            Increase      = 0,
            Decrease      = 1,
            Fix           = 2,
        }
        //===================================
        UnitDeathEffectElem _UnitDeathEffectElem = null;

        /// <summary>
        /// Move-effect rows named by the death row for horizontal drift and vertical motion.
        /// </summary>
        UnitMoveEffectElem _ForwardMoveEffectElem = null;
        UnitMoveEffectElem _UpMoveEffectElem = null;
        
        /// <summary>
        /// Rotation rows for the X, Y and Z axes, sampled every frame by UpdateDeathRotate.
        /// </summary>
        UnitMoveEffectElem _PitchMoveEffectElem = null;
        UnitMoveEffectElem _YawMoveEffectElem = null;
        UnitMoveEffectElem _RollMoveEffectElem = null;
        
        /// <summary>
        /// Phase timers for the vertical and forward speed curves; the phase changes only when both
        /// have timed out.
        /// </summary>
        StopWatchTimer VelocityUp = new StopWatchTimer();
        StopWatchTimer VelocityForward = new StopWatchTimer();

        /// <summary>
        /// Horizontal direction away from the hit point; y is zeroed after normalizing.
        /// </summary>
        Vector3 _MoveDirection = Vector3.zero;

        EMoveType _eMoveType = EMoveType.Increase;

        /// <summary>
        /// After OnExecute the chain is XZ pivot, then Y pivot, then meshObject: the XZ pivot
        /// carries pitch and roll and the Y pivot carries yaw.
        /// </summary>
        Transform _AddXZShaftObj = null;
        Transform _AddYShaftObj = null;
        Transform _meshObject = null;

        /// <summary>
        /// Time since the action started, used for rotation and LimitTime; on a ground hit it is
        /// reset to zero and then times the one-second wait.
        /// </summary>
        float _fElapsedTime = 0.0f;
        float _UpVelocity = 0.0f;
        float _ForwardVelocity = 0.0f;
        
        /// <summary>
        /// Set once a step hits terrain or water; from then on rotation and movement stop.
        /// </summary>
        bool _bCollision = false;

        public VehicleDeathMotion() : base()
        { }

        /// <summary>
        /// Reuses a transform of this name anywhere under the agent, or creates one as a child
        /// placed at the agent's BoxCollider center when there is one, so a later run finds and
        /// reuses the same pivot.
        /// </summary>
        void CreateShaftObject(ref Transform shaftObj, string name)
        {
            shaftObj = Utility.SearchHierarchyForTransform(agent.transform, name);
            if(shaftObj == null)
            {
                GameObject obj = new GameObject(name);
                obj.transform.SetParent(agent.transform);
                BoxCollider boxCollider = agent.GetComponent<BoxCollider>();
                if(boxCollider != null)
                {
                    obj.transform.localPosition = boxCollider.center;
                }
                shaftObj = obj.transform;
            }
        }


        protected override void OnExecute()
        {
            base.OnExecute();
            _bCollision = false;
            _fElapsedTime = 0.0f;
            _UpVelocity = 0.0f;
            _ForwardVelocity = 0.0f;
            agent.ResetWeapon();
            agent.ResetMovement();

            _meshObject = Utility.SearchHierarchyForTransform(agent.transform, "meshObject");
            if (_meshObject == null)
            {
                //没找到，丢弃该行为。
                EndAction();
                return;
            }
            
            if (agent.Owner != null)
            {
                agent.Owner.DisplayDeathEffect();
                _UnitDeathEffectElem = TableManager.instance.unitDeathEffect.FindIndex(agent.Owner.UnitIndex);
                if (_UnitDeathEffectElem != null)
                {
                    // Each of these ids must resolve to a row, because the rows are used below and
                    // every frame without null checks.
                    _ForwardMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XZMoveId);
                    _UpMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YMoveId);
                    
                    _PitchMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.XRotatingId);
                    _YawMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.YRotatingId);
                    _RollMoveEffectElem = TableManager.instance.unitMoveEffect.FindIndex(_UnitDeathEffectElem.ZRotatingId);

                    // Example: the agent at (10,5,0) and the hit at (8,5,0) give direction
                    // (1,0,0), so the wreck drifts away from the side that was hit.
                    _MoveDirection = (agent.transform.position - agent.damageInfo.hitPoint).normalized;
                    _MoveDirection.y = 0.0f;

                    // Both timers start the Increase phase with their first-phase durations.
                    VelocityUp.Start(_UpMoveEffectElem.MaxTimeFst);
                    VelocityForward.Start(_ForwardMoveEffectElem.MaxTimeFst);
                }
                else
                {
                    EndAction();
                    return;
                }
                _eMoveType = EMoveType.Increase;

                CreateShaftObject(ref _AddXZShaftObj, "AddXZShaftObj");
                CreateShaftObject(ref _AddYShaftObj, "AddYShaftObj");
                // After reparenting, turning the pivots turns the mesh around the pivots' origin,
                // which for newly created pivots is the BoxCollider center.
                if(_AddYShaftObj != null)
                {
                    _meshObject.SetParent(_AddYShaftObj);
                    _AddYShaftObj.SetParent(_AddXZShaftObj);
                }
            }
            else
            {
                EndAction();
            }

        }

        /// <summary>
        /// Resets both pivot rotations and moves the mesh back under the agent, leaving the pivots
        /// in place for reuse, then hands the agent to AIAgentMgr as a dead agent.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                if (_meshObject != null)
                {
                    if (_AddXZShaftObj != null) _AddXZShaftObj.localRotation = Quaternion.identity;
                    if (_AddYShaftObj != null) _AddYShaftObj.localRotation = Quaternion.identity;
                    _meshObject.SetParent(agent.transform);
                }
                AIAgentMgr.instance.AddDeathAgent(agent);
            }
        }

        /// <summary>
        /// Animates only when a death row was found: after a ground hit it just waits one second,
        /// and otherwise it rotates and moves the unit until LimitTime. Example: LimitTime 4 with
        /// no hit ends the action after about four seconds.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_UnitDeathEffectElem != null)
            {   
                _fElapsedTime += Time.deltaTime;

                if(_bCollision)
                {
                    if(_fElapsedTime >= 1.0f)
                    {
                        EndAction();
                    }
                }
                else
                {
                    UpdateDeathRotate();
                    UpdateDeathPosition();
                    
                    if(_fElapsedTime >= _UnitDeathEffectElem.LimitTime)
                    {
                        EndAction();
                    }
                }
            }
        }

        /// <summary>
        /// Turns elapsed time into angles with Utility.TimePerValue, using each row's MaxTimeFst
        /// and BaseRot; because the Y pivot sits inside the XZ pivot, yaw turns within the tilted
        /// frame.
        /// </summary>
        void UpdateDeathRotate()
        {
            float fPitch = Utility.TimePerValue(_fElapsedTime, _PitchMoveEffectElem.MaxTimeFst, _PitchMoveEffectElem.BaseRot);
            float fYaw = Utility.TimePerValue(_fElapsedTime, _YawMoveEffectElem.MaxTimeFst, _YawMoveEffectElem.BaseRot);
            float fRoll = Utility.TimePerValue(_fElapsedTime, _RollMoveEffectElem.MaxTimeFst, _RollMoveEffectElem.BaseRot);
            
            if(_AddXZShaftObj != null)
            {
                _AddXZShaftObj.localRotation = Quaternion.Euler(fPitch, 0.0f, fRoll);
            }

            if (_AddYShaftObj != null)
            {
                _AddYShaftObj.localRotation = Quaternion.Euler(0.0f, fYaw, 0.0f);
            }
        }

        void UpdateDeathPosition()
        {
            switch (_eMoveType)
            {
                case EMoveType.Increase:
                    // Increase passes IncrementTowards the pair 0 to MaxSpeedFst for forward speed
                    // and the reverse pair for vertical speed, each with its timer's elapsed time;
                    // once both timers expire, Decrease starts at full forward speed and zero
                    // vertical speed.
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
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
                case EMoveType.Decrease:
                    if (VelocityUp.IsTimedOut() && VelocityForward.IsTimedOut())
                    {
                        // Fix keeps the last vertical speed and zeroes forward speed, so the wreck
                        // keeps falling straight down until a ground hit or LimitTime.
                        _eMoveType = EMoveType.Fix;
                        VelocityUp.Stop();
                        VelocityForward.Stop();
                        _ForwardVelocity = 0.0f;
                    }
                    else
                    {
                        _ForwardVelocity = Utility.IncrementTowards(_ForwardMoveEffectElem.MaxSpeedSnd, 0.0f, VelocityForward.GetElapseTime(), _ForwardMoveEffectElem.MaxTimeSnd);
                        // The vertical value is negated, so this phase moves the agent downward
                        // while forward speed runs from MaxSpeedSnd toward 0.
                        _UpVelocity = -Utility.IncrementTowards(0.0f, _UpMoveEffectElem.MaxSpeedSnd, VelocityUp.GetElapseTime(), _UpMoveEffectElem.MaxTimeSnd);
                    }
                    break;
                default:
                break;
            }

            // The step is this frame's velocity times Time.deltaTime; the raycast covers exactly
            // this segment, so a fast fall is tested against the whole distance moved this frame.
            var pos = agent.transform.position;
            pos += _MoveDirection * _ForwardVelocity * Time.deltaTime;
            pos += Vector3.up * _UpVelocity * Time.deltaTime;
            Vector3 crashPos;
            if (!CheckGround(agent.transform.position, pos, out crashPos))
            {
                agent.transform.position = pos;
            }
            else
            {
                agent.transform.position = crashPos;
                _bCollision = true;
                _fElapsedTime = 0.0f;
            }
        }

        /// <summary>
        /// Casts a ray along the frame's movement segment and reports a hit only on the Terrain or
        /// Water layer; a zero-length step returns false, and a first hit on any other layer also
        /// returns false, so the move goes ahead.
        /// </summary>
        bool CheckGround(Vector3 start, Vector3 end, out Vector3 crashPos)
        {
            crashPos = start;
            Vector3 dirVector = end - start;
            if (dirVector.sqrMagnitude == 0.0f)
            {
                return false;
            }

            Ray ray = new Ray(start, dirVector.normalized);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, dirVector.magnitude))
            {
                int nLayer_terrain = LayerMask.NameToLayer("Terrain");
                int nLayer_water = LayerMask.NameToLayer("Water");
                if (hitInfo.collider.gameObject.layer == nLayer_terrain || hitInfo.collider.gameObject.layer == nLayer_water)
                {
                    crashPos = hitInfo.point;
                    return true;
                }
            }

            return false;
        }
    }
}
