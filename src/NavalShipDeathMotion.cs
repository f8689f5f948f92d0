/*
 * Plays a naval ship's death. On execute it stops weapons and movement and ends at once for any
 * unit that is not a light or heavy naval ship. Otherwise it shows the death effect, hides the
 * body meshes, parents a destroyed-model instance under the body node, sets the animator's
 * playState and disables colliders. The NavalDeathState behaviour's exit callback ends the action,
 * and if no such behaviour is found it ends right away. On stop the agent goes to AIAgentMgr as
 * dead, the callback is removed, the body meshes are shown again and the destroyed model is
 * returned to ResourceManager.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using System;
using UnityEngine;

/// <summary>
/// 배 파괴 모션만 수행하는 Action Node
/// </summary>

namespace TELRATO
{
	[Category("★ TELRATO AI Actions")]
	public class NavalShipDeathMotion : ActionTask<AIAgent>
	{
        public NavalShipDeathMotion()
        {

        }

        /// <summary>
        /// Animator state behaviour whose exit event ends this action; OnStop fetches it again
        /// before unregistering.
        /// </summary>
        private NavalDeathState _animBehavior;

        /// <summary>
        /// Sets enabled on each MeshRenderer under the "dum_Body" node, inactive children included
        /// because GetComponentsInChildren is passed true; does nothing if the node isn't found.
        /// </summary>
        private void VisibleBody(bool visible)
        {
            Transform node = Utility.SearchHierarchyForTransform(agent.transform, "dum_Body");

            if (node != null )
            {
                var list = node.gameObject.GetComponentsInChildren<Transform>(true);

                for( int i = 0, count = list.Length; i < count; ++i )
                {
                    var meshRenderer = list[i].GetComponent<MeshRenderer>();

                    if (meshRenderer != null)
                    {
                        meshRenderer.enabled = visible;
                    }
                }
            }
        }

        private GameObject _goDestroyedModelPrefab;

        /// <summary>
        /// Hides the body renderers first, then places the loaded instance at the agent's position
        /// and rotation and parents it under dum_Body so it moves with the ship.
        /// </summary>
        private void ChangeToDestoryModel()
        {
            VisibleBody(false);

            Transform node  = Utility.SearchHierarchyForTransform(agent.transform, "dum_Body");

            if (node != null)
            {
                _goDestroyedModelPrefab = Singleton<ResourceManager>.instance
                    .LoadResourceByObject<GameObject>(
                        agent.Owner.DestroyedModelPrefab, false);

                _goDestroyedModelPrefab.transform.position  = agent.transform.position;
                _goDestroyedModelPrefab.transform.rotation  = agent.transform.rotation;
                _goDestroyedModelPrefab.transform.SetParent( node );
            }
        }

        /// <summary>
        /// True only while AnimCallback is registered on _animBehavior, so OnStop removes only what
        /// was added.
        /// </summary>
        private bool _registerdCallback;

        protected override void OnExecute()
        {
            base.OnExecute();

            agent.ResetWeapon();
            agent.StopMovement();

            // Only light and heavy naval ships play this motion; other unit types end the action
            // right away.
            switch(agent.AiBehaviourProperty.UnitType)
            {
                case EUnitType.LightNavalShip:
                case EUnitType.HeavyNavalShip:
                    break;
                default:
                    EndAction();
                    return;
            }

            if (agent.Owner != null)
                agent.Owner.DisplayDeathEffect();

            DamageEffector damageEffector = agent.Owner.GetComponent<DamageEffector>();
            if (damageEffector != null)
            {
                damageEffector.Clear();
            }

            ChangeToDestoryModel();

            _registerdCallback  = false;

            if (agent.Owner.animator != null)
            {
                // Random.Range with int arguments excludes the upper bound, so this sets playState
                // to 5.
                agent.Owner.animator.SetInteger("playState", UnityEngine.Random.Range(5, 6));
                _animBehavior       = agent.Owner.animator.GetBehaviour<NavalDeathState>();

                if (_animBehavior != null)
                {
                    _animBehavior.RegisterEventCallback(AnimCallback);
                    _registerdCallback = true;
                }
            }

            Collider[] arrCols         = agent.Owner._Collider;

            if (arrCols != null)
            {
                for (int i = 0, count = arrCols.Length; i < count; ++i)
                {
                    if( arrCols[i] != null )
                        arrCols[i].enabled  = false;
                }
            }

            // With no registered exit callback nothing else would end the action, so it ends here.
            if (!_registerdCallback)
                EndAction();
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);

                if (agent.Owner.animator != null)
                    _animBehavior       = agent.Owner.animator.GetBehaviour<NavalDeathState>();

                if (_animBehavior != null && _registerdCallback)
                    _animBehavior.UnRegisterEventCallback(AnimCallback);
            }

            _registerdCallback  = false;
            VisibleBody(true);

            // Returns the destroyed model after VisibleBody(true) above has turned the original
            // body renderers back on.
            ResourceManager.ReturnObject(_goDestroyedModelPrefab);
        }

		protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        /// <summary>
        /// Ends the action when the death animation state reports its exit event; other event types
        /// are ignored.
        /// </summary>
        public void AnimCallback(int layIndex, EAnimEventType eventType)
        {
            if (eventType == EAnimEventType.eExit)
            {
                EndAction();
            }
        }
	}
}
