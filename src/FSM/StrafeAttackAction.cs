/*
 * Strafes the enemy while firing. The agent first turns until it faces the enemy within one
 * degree, then moves with MoveDirection set to the side chosen from where the enemy lies. The task
 * ends after PerformStrafeProperties.Duration seconds or when the enemy is lost, and OnStop
 * restores forward movement and stops firing.
 */
using TELRATO.AI;
using UnityEngine;
namespace TELRATO.FSM
{
	public class StrafeAttackAction : ActionTask<AIAgent>
	{
        /// <summary>
        /// eStop is only the initial value; OnUpdate acts only on eRotate and eMove.
        /// </summary>
        enum EState
        {
            eStop,
            eRotate,
            eMove
        }

        PerformAttackProp _performAction;

        EState _state = EState.eStop;

        EMoveDirection _eMoveDirection = EMoveDirection.eRight;
        float  _elapsedTime = 0;

        /// <summary>
        /// Facing tolerance, in degrees, for leaving eRotate.
        /// </summary>
        const float _DeltaAngle = 1.0f;

        public StrafeAttackAction()
		{
		}

		/// <summary>
		/// 动作执行一次
		/// </summary>
		protected override void OnExecute()
		{
            base.OnExecute();

            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
            {
                _performAction = agent.PerformAttackProperties[0] as PerformAttackProp;
            }

            // Without an enemy, firing and movement are never started.
            if( agent.GetEnemyTransform() == null )
            {
                EndAction();
                return;
            }

            _elapsedTime = 0;
            agent.canStartAction = false;
			agent.StartFire();

            _eMoveDirection = ClacMoveDirection();        
            // The side is chosen once per execution and does not change if the enemy later crosses
            // over.
            agent.MoveDirection = _eMoveDirection;

            _state = EState.eRotate;
        }

        EMoveDirection ClacMoveDirection()
        {
            Vector3 targetPos = agent.GetEnemyTransform().position;

            Vector3 dir = (targetPos - agent.transform.position).normalized;

            // A positive Utility.AngleDir result picks right; zero or negative picks left.
            float dot = Utility.AngleDir(agent.transform.forward, dir, agent.transform.up);

            EMoveDirection eMoveDirection = dot > 0 ? EMoveDirection.eRight : EMoveDirection.eLeft;
            return eMoveDirection;
        }
        
		void UpdateRotate()
        {
            Vector3 targetPos = agent.GetEnemyTransform().position;

            Vector3 dir = (targetPos - agent.transform.position).normalized;

            // The vertical component is copied from the current forward, so the angle test
            // compares mainly heading.
            dir.y = agent.transform.forward.y;

            float angle = Vector3.Angle(agent.transform.forward, dir);

            agent.RotateTo(targetPos);

            // Within 1 degree the state switches to eMove, and movement starts in the same frame.
            if ( angle <= _DeltaAngle )
            {
                _state = EState.eMove;
                agent.LoockAtTargetMove( targetPos , targetPos);
            }
        }

        void UpdateMove()
        {
            Vector3 targetPos = agent.GetEnemyTransform().position;

            float dis = Vector3.Distance(agent.transform.position, targetPos);

            // Within 0.1 units no new move order is issued.
            if ( dis > 0.1f)
            {
                agent.LoockAtTargetMove(targetPos, targetPos);
            }
        }

		/// <summary>
		/// 动作跟新
		/// </summary>
		protected override void OnUpdate()
        {
            base.OnUpdate();

            _elapsedTime += Time.deltaTime;

            // Duration is checked before the enemy, so the timeout wins when both apply.
            if( _elapsedTime >= agent.PerformStrafeProperties.Duration )
            {
                EndAction();
                return;
            }
            
            if (agent.GetEnemyTransform() == null)
            {
                EndAction();
                return;
            }
            
            switch ( _state )
            {
                case EState.eRotate:
                    {
                        UpdateRotate();
                    }
                    break;
                case EState.eMove:
                    {
                        UpdateMove();
                    }
                    break;
            }
        }

        /// <summary>
        /// 动作退出一次
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            // MoveDirection goes back to forward so later movement is not left sideways.
            agent.MoveDirection = EMoveDirection.eForward;
            agent.StopMovement();

            agent.StopFire();

            agent.DoneAction();
            agent.canStartAttack = false;
        }
    }
}
