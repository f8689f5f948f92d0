/*
 * Drives a self-destructing unit. It orders one move to the enemy, waits until within
 * ExplosionTriggerRange, stops, counts down ExplosionCountDown seconds and then destroys its
 * owner. The action never calls EndAction itself; after the owner is destroyed it idles in eEnd. A
 * move sound, if one is configured, plays from OnExecute until OnStop stops and releases it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class SuicideAttack : ActionTask<AIAgent>
    {
        enum EState
        {
            eNone,
            eRushToEnemy,
            eExplosionCountDown,
            eEnd
        }
        private EState _eState;
        private TELRATO.AI.PerformSuicideAttackProp _performAction;
        private StopWatchTimer _timerCountDown = new StopWatchTimer();
        /// <summary>
        /// These defaults are overwritten from PerformSuicideAttackProperties on every execute.
        /// </summary>
        private float _fExplosionCountDown = 2.0f;
        private float _fExplosionTriggerRange = 50.0f;

        private SoundSource _SoundMove;

        protected override void OnExecute()
        {
            base.OnExecute();
            _performAction = agent.PerformSuicideAttackProperties ;
            _fExplosionCountDown = _performAction.ExplosionCountDown;
            _fExplosionTriggerRange = _performAction.ExplosionTriggerRange;
            _eState = EState.eNone;
            agent.MoveDirection = EMoveDirection.eDirection;

            if (!string.IsNullOrEmpty(_performAction.SoundPathMove))
            {
                // The sound is placed at the player's position, not the agent's.
                _SoundMove = Singleton<SoundManager>.instance.Play(_performAction.SoundPathMove, EAudioGroup.PlayerWeaponFire, false, true, GameManager.Player.transform.position);
            }
        }

        private bool IsWithInDistance()
        {
            // Example: with a trigger range of 50, an enemy 49 units away starts the countdown,
            // while one 50.5 units away keeps the rush going.
            float distance = Vector3.Distance(agent.transform.position, agent.GetEnemyTransform().position);
            if (distance <= _fExplosionTriggerRange)
            {
                return true;
            }

            return false;
        }

        private void UpdateRushToEnemy()
        {
            if (this.IsWithInDistance())
            {
                _eState = EState.eExplosionCountDown;
                agent.StopMovement();
            }
        }

        private void UpdateExplosionCountDown()
        {
            // The timer starts on the first countdown tick, so the delay runs from when the range
            // was reached or the enemy vanished.
            if (_timerCountDown.IsStarted() == false)
            {
                _timerCountDown.Start(_fExplosionCountDown);
            }

            if (_timerCountDown.IsStarted() && _timerCountDown.IsTimedOut())
            {
                _timerCountDown.Stop();
                _eState = EState.eEnd;
                agent.Owner.DestoryOneSelf();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Transform targetTransform = agent.GetEnemyTransform();
            if (targetTransform == null)
            {
                // Losing the enemy jumps straight to the countdown, which also keeps the eNone
                // branch from reading a null transform; nothing leads back to rushing.
                _eState = EState.eExplosionCountDown;
            }

            switch (_eState)
            {
                case EState.eNone:
                    // MoveTo is called only here, with the enemy's position at this moment.
                    agent.MoveTo(targetTransform.position, null);
                    _eState = EState.eRushToEnemy;
                    break;

                case EState.eRushToEnemy:
                    UpdateRushToEnemy();
                    break;

                case EState.eExplosionCountDown:
                    UpdateExplosionCountDown();
                    break;

                case EState.eEnd:
                    break;
            }
        }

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
