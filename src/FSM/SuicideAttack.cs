/*
 * Drives a self-destructing unit through a small state machine: it rushes toward an enemy, or
 * scans for one, then counts down and calls the owner's DestoryOneSelf. OnExecute copies the
 * suicide-attack properties, picks the starting state from whether an enemy and a parent unit
 * exist, and starts a move sound. OnUpdate hands each frame to the handler for the current state;
 * rushing re-aims only when the enemy drifts more than one unit, and scanning picks the visible
 * enemy nearest the camera's view direction for up to two seconds. OnStop restores forward
 * movement and stops the sound.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace TELRATO.FSM
{
    public class SuicideAttack :ActionTask<AIAgent>
    {
        /// <summary>
        /// States of the run; OnUpdate does nothing in eNone and eEnd, so only the rush, scan and
        /// countdown states advance the action.
        /// </summary>
        private enum EState
        {
            eNone,

            eRushToEnemy,
            eExplosionCountDown,
            eExploration,
            eEnd,
        }
        //==================================
        StopWatchTimer _timerCountDown = new StopWatchTimer();
        /// <summary>
        /// Bounds the enemy scan to two seconds; UpdateExploration starts it on the first frame
        /// spent scanning.
        /// </summary>
        StopWatchTimer _timerExploration = new StopWatchTimer();
        
        /// <summary>
        /// These defaults are overwritten in OnExecute from PerformSuicideAttackProperties before
        /// any state runs.
        /// </summary>
        float _fExplosionCountDown = 2.0f;
        /// <summary>
        /// Distance from the last recorded target point at which rushing stops and the countdown
        /// begins.
        /// </summary>
        float _fExplosionTriggerRange = 50.0f;
        /// <summary>
        /// Seconds accumulated by ExplorationAnimation toward its half-second turn interval.
        /// </summary>
        float _fExplorationAnimation = 0.0f;

        private EState _eState;

        /// <summary>
        /// True when the owner has a parent unit; decides whether losing the target leads to a scan
        /// or straight to the countdown.
        /// </summary>
        bool IsActiveSkill = false;
        //Enemy.
        private Vector3 _vMoveToTargetPostion = Vector3.zero;
        /// <summary>
        /// Live enemy transform; the position field above holds only the last point passed to
        /// MoveTo and is refreshed when the two drift apart.
        /// </summary>
        private Transform _TargetTransform = null;
        TELRATO.AI.PerformSuicideAttackProp _performAction = null;

        /// <summary>
        /// Handle from SoundManager.Play, kept so OnStop can stop and release it; stays null when
        /// no move sound path is configured.
        /// </summary>
        private SoundSource _SoundMove = null;
        
        public SuicideAttack() : base()
        { }

        protected override void OnExecute()
        {
            base.OnExecute();
            
            // The properties must be present; both tuning values are copied from them here, on
            // every start of the action.
            _performAction = agent.PerformSuicideAttackProperties;
            _fExplosionCountDown = _performAction.ExplosionCountDown;
            _fExplosionTriggerRange = _performAction.ExplosionTriggerRange;
            
            _eState = EState.eNone;
            // Movement switches to eDirection for the run, and OnStop sets it back to eForward.
            agent.MoveDirection = EMoveDirection.eDirection;

            // A unit with no parent and no enemy counts down where it is, as in UpdateRushToEnemy.
            IsActiveSkill = ((agent.Owner.ParentUnit == null) ? false : true);

            // Starting state: no enemy with a parent leads to a scan, no enemy without a parent
            // leads to a countdown in place, and otherwise the unit heads for the enemy's current
            // position.
            _TargetTransform = agent.GetEnemyTransform();
            if (_TargetTransform == null && IsActiveSkill)
            {
                _eState = EState.eExploration;
            }
            else if (_TargetTransform == null)
            {
                _eState = EState.eExplosionCountDown;
            }
            else
            {
                _vMoveToTargetPostion = _TargetTransform.position;
                agent.MoveTo(_vMoveToTargetPostion);
                _eState = EState.eRushToEnemy;
            }


            // The move sound is played at the player's position, not at this unit's.
            if (!string.IsNullOrEmpty(_performAction.SoundPathMove))
            {
                _SoundMove = SoundManager.instance.Play(_performAction.SoundPathMove, EAudioGroup.PlayerWeaponFire, false, true, GameManager.Player.transform.position);
            }
        }

        /// <summary>
        /// Measures from the agent to the last recorded target point, not to the live enemy; with a
        /// 50-unit trigger range the rush ends once within 50 units of where MoveTo was last aimed.
        /// </summary>
        bool IsWithInDistance()
        {
            float fDist = Vector3.Distance(agent.transform.position, _vMoveToTargetPostion);
            if(fDist <= _fExplosionTriggerRange)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Per frame: falls back when the target is lost, re-issues MoveTo when the enemy has moved
        /// more than one unit from the recorded point, then tests the trigger range.
        /// </summary>
        void UpdateRushToEnemy()
        {
            // A destroyed or cleared target falls back the same way OnExecute does, and movement
            // stops so the unit does not keep heading for the stale point.
            if (_TargetTransform == null)
            {
                if(IsActiveSkill)
                {
                    _eState = EState.eExploration;
                }
                else
                {
                    _eState = EState.eExplosionCountDown;
                }
                agent.StopMovement();
                return;
            }

            // Example: the enemy moved 0.8 units, so no new MoveTo; it moved 1.2 units, so the
            // point is updated and MoveTo is called again, keeping path requests to real moves.
            float fDist = Vector3.Distance(_vMoveToTargetPostion, _TargetTransform.position);
            if ( fDist > 1.0f)
            {
                _vMoveToTargetPostion = _TargetTransform.position;
                agent.MoveTo(_vMoveToTargetPostion);
            }

            // Range is tested after the possible refresh, so it uses the newest recorded point.
            if(IsWithInDistance())
            {
                _eState = EState.eExplosionCountDown;
                agent.StopMovement();
            }
        }

        /// <summary>
        /// Starts a two-second window on the first call; until it expires, each frame picks the
        /// best candidate enemy, stores it as mainEnemy and switches to rushing if one was found,
        /// and when the window ends without a find the countdown begins.
        /// </summary>
        void UpdateExploration()
        {
            if (!_timerExploration.IsStarted())
            {
                _timerExploration.Start(2.0f);           //ExplorationTime
            }

            if (_timerExploration.IsStarted())
            {
                if (_timerExploration.IsTimedOut())
                {
                    _timerExploration.Stop();
                    _eState = EState.eExplosionCountDown;
                    return;
                }

                //Exploration Enemy.
                var resultEnemy = ExplorationEnemy();
                // mainEnemy is written even when no candidate was found, so a frame with no result
                // sets it to null.
                agent.mainEnemy = resultEnemy;
                if (resultEnemy != null)
                {
                    _TargetTransform = resultEnemy.transform;
                    _vMoveToTargetPostion = _TargetTransform.position;
                    agent.MoveTo(_vMoveToTargetPostion);
                    _eState = EState.eRushToEnemy;
                }
                return;
            }
        }

        /// <summary>
        /// Every half second of accumulated frame time, turns the agent to a random yaw between -45
        /// and 45 degrees, taken from the y of a random point inside a sphere of radius 45.
        /// </summary>
        void ExplorationAnimation()
        {
            _fExplorationAnimation += Time.deltaTime;
            if (_fExplorationAnimation > 0.5f)
            {
                _fExplorationAnimation = 0.0f;
                Quaternion qRot = agent.transform.rotation;
                Vector3 vtemp = UnityEngine.Random.insideUnitSphere * 45.0f;
                qRot = Quaternion.Euler(qRot.x, vtemp.y, qRot.z);

                agent.transform.rotation = qRot;
            }
        }

        /// <summary>
        /// Starts the countdown with the configured duration on first entry; on timeout the state
        /// becomes eEnd before DestoryOneSelf is called, so later updates do nothing. Example:
        /// ExplosionCountDown 2 means the call comes about two seconds after the state is entered.
        /// </summary>
        void UpdateExplosionCountDown()
        {
            if(!_timerCountDown.IsStarted())
            {
                _timerCountDown.Start(_fExplosionCountDown);
            }

            if(_timerCountDown.IsStarted())
            {
                if (_timerCountDown.IsTimedOut())
                {
                    _timerCountDown.Stop();
                    _eState = EState.eEnd;
                    agent.Owner.DestoryOneSelf();
                }
            }
        }

        /// <summary>
        /// Dispatches to the handler for the current state; eNone and eEnd leave the unit
        /// untouched.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
            switch (_eState)
            {
                case EState.eNone:
                break;
                case EState.eRushToEnemy:
                    UpdateRushToEnemy();
                break;
                case EState.eExploration:
                    UpdateExploration();
                break;
                case EState.eExplosionCountDown:
                    UpdateExplosionCountDown();
                break;
                case EState.eEnd:
                return;
            }
        }

        /// <summary>
        /// Chooses among enemies of the owner's team that are active, alive, detectable and
        /// rendered, keeping the one whose direction from the player makes the smallest angle with
        /// the camera's forward vector; it returns null when none qualify. Example: candidates 10
        /// and 30 degrees off the view axis give the 10-degree unit.
        /// </summary>
        Unit ExplorationEnemy()
        {
            Unit retVal = null;
            List<Unit> listUnit= UnitManager.instance.GetEnemyList(agent.Owner.teamEnum);
            Vector3 vPlayerPosition = GameManager.Player.transform.position;
            Vector3 cameraLook = CameraManager._Instance._Camera.transform.forward;

            float fAngle = float.MaxValue;
            Unit unit = null;
            int nCount = listUnit.Count;
            for (int i = 0; i < nCount; i++)
            {
                unit = listUnit[i];
                if (unit == null || unit.isActiveAndEnabled == false)
                {
                    continue;
                }

                if (unit.death || unit.IsDetectable == false)
                {
                    continue;
                }
                
                if (unit.RenderVisible == false)
                {
                    continue;
                }
                
                // Direction is taken from the player's position, not from this unit, so the choice
                // follows what the player is looking at.
                Vector3 vDirection = (unit.transform.position - vPlayerPosition).normalized;

                // in front of the camera?
                float fDot = Vector3.Dot(cameraLook, vDirection);
                // A negative dot product means the unit is more than 90 degrees from the view
                // direction, that is, behind the camera.
                if (fDot < 0.0f)
                {
                    continue;
                }

                float fCalcAngle = Vector3.Angle(cameraLook, vDirection);
                if (fAngle > fCalcAngle)
                {
                    fAngle = fCalcAngle;
                    retVal = unit;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Runs however the action ends; the move sound is stopped and released only if one was
        /// started.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();
            agent.MoveDirection = EMoveDirection.eForward;
            
            if (_SoundMove != null)
            {
                _SoundMove.Stop();
                _SoundMove.Release();
            }
        }
    }
}
