/*
 * Plays the death sequence for light and heavy naval ships as an AI action task. On execute it
 * resets weapons, stops movement, shows the owner's death effect and clears its DamageEffector. It
 * then swaps the hull under "dum_Body" for a destroyed model, starts a death animation and
 * disables every collider in the owner's list. The task waits for the animator's NavalDeathState
 * behaviour to report an exit event through AnimCallback, or ends at once when no such behaviour
 * exists. OnStop unregisters that callback, hands the agent to AIAgentMgr as dead and returns the
 * destroyed model to the ResourceManager.
 */
using System;
using UnityEngine;

namespace TELRATO.FSM
{
    /// <summary>
    /// 舰船死亡播放的动画
    /// </summary>
    public class NavalShipDeathMotion : ActionTask<AIAgent> 
    {
        /// <summary>
        /// Animator state behaviour whose exit event ends the task; OnStop fetches it again from
        /// the animator.
        /// </summary>
        private NavalDeathState _animBehavior = null;
        /// <summary>
        /// True only while AnimCallback is registered with the behaviour, so OnStop unregisters
        /// only what OnExecute added.
        /// </summary>
        private bool _registerdCallback = false;
		/// <summary>
		/// Destroyed model instance loaded for this death; it is parented under the body and
		/// returned to the ResourceManager in OnStop.
		/// </summary>
		private GameObject goDestroyedModelPrefab = null;

        public NavalShipDeathMotion()
        {

        }

		private void VisibleBody( bool visible )
		{
			Transform body = Utility.SearchHierarchyForTransform (agent.transform, "dum_Body");
			if (body != null) {
				// Passing true includes inactive children, so meshes that are currently hidden are
				// switched as well.
				Transform[] destroyMeshList = body.gameObject.GetComponentsInChildren<Transform> (true);
				for (int i = 0, length = destroyMeshList.Length; i < length; i++) {
					MeshRenderer renderer = destroyMeshList [i].GetComponent<MeshRenderer> ();
					if (renderer != null)
						renderer.enabled = visible;
				}
			} 
		}

		private void ChangeToDestoryModel()
		{
			Transform body = Utility.SearchHierarchyForTransform (agent.transform,"dum_Body");
			// Both the body dummy and a destroyed prefab are required; otherwise the intact hull
			// stays visible and no model is loaded.
			if( body != null && agent.Owner.DestroyedModelPrefab != null )
			{
				//将老的身体换成断裂的身体
				VisibleBody( false );

				goDestroyedModelPrefab = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject> ( agent.Owner.DestroyedModelPrefab, false );
				goDestroyedModelPrefab.transform.position = agent.transform.position;
				goDestroyedModelPrefab.transform.rotation = agent.transform.rotation;
				// The ship's world pose is copied before parenting under the body, so the wreck
				// lines up with the ship and moves with it.
				goDestroyedModelPrefab.transform.SetParent (body);
			}
		}

        /// <summary>
        /// 在这播放死亡动画
        /// </summary>
        protected override void OnExecute()
        {
            base.OnExecute();

            agent.ResetWeapon();

            agent.StopMovement();

            // Other unit types skip the effects, the model swap and the collider changes, and end
            // immediately.
            if (agent.AiBehaviourProperty.UnitType != EUnitType.LightNavalShip &&
                agent.AiBehaviourProperty.UnitType != EUnitType.HeavyNavalShip )
            {
                EndAction();
                return;
            }

            if (agent.Owner != null)
            {
                agent.Owner.DisplayDeathEffect();
            }

            // 清除自身的特效
            var damageEffector = agent.Owner.GetComponent<DamageEffector>();
            if (damageEffector != null)
            {
                damageEffector.Clear();
            }

			//播断裂模型
			ChangeToDestoryModel();

            _registerdCallback = false;

            // 播放动画
            if (agent.Owner.animator != null)
            {
                // Integer Random.Range excludes its upper bound, so playState is set to 5.
                agent.Owner.animator.SetInteger("playState", UnityEngine.Random.Range(5,6) );
                _animBehavior = agent.Owner.animator.GetBehaviour<NavalDeathState>();
                if (_animBehavior != null )
                {
                    _animBehavior.RegisterEventCallback(AnimCallback);
                    _registerdCallback = true;
                }
            }

            Collider[] colllist = agent.Owner._Collider;
            if( colllist != null )
            {
                for( int i = 0 , length = colllist.Length ; i < length ; i++ )
                {
                    Collider coll = colllist[i];
                    if( coll != null )
                    {
                        coll.enabled = false;
                    }
                }
            }

            // With no exit callback registered nothing else would end the task, so it ends here.
            if (!_registerdCallback)
            {
                EndAction();
            }
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                Singleton<AIAgentMgr>.instance.AddDeathAgent( agent );

                if (agent.Owner.animator != null )
                {
                    _animBehavior = agent.Owner.animator.GetBehaviour<NavalDeathState>();
                }
                if (_animBehavior != null && _registerdCallback )
                {
                    _animBehavior.UnRegisterEventCallback(AnimCallback);
                }
            }

            _registerdCallback = false;

			ResourceManager.ReturnObject (goDestroyedModelPrefab);
        }

        /// <summary>
        /// 动作跟新
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// 回调，用于控制结束动作
        /// </summary>
        public void AnimCallback(int layIndex,EAnimEventType eventType)
        {
            // Other animation events are ignored; only the exit of the death state ends the
            // action.
            if (eventType == EAnimEventType.eExit)
            {
                EndAction();
            }
        }
    }
}

/* eof */
