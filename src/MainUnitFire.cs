/*
 * Starts the main unit's weapon with an AttackProperty copied from the attack settings, keeps
 * firing until the agent reports it is reloading, then ends. OnStop stops firing and clears
 * canMainUnitFire.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using TELRATO.AI;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class MainUnitFire : ActionTask<AIAgent>
    {
        private PerformAttackProp _performAction;
        public MainUnitFire() { }
        protected override void OnExecute()
        {
            base.OnExecute();

            // A handed-over attack setting is preferred; otherwise the agent's first attack entry
            // is used.
            _performAction = (PerformAttackProp)agent.performAction;
            if (_performAction == null)
                _performAction = agent.PerformAttackProperties[0];

            // The prewarm fields carry the prearrange effect, its socket and its duration into the
            // fire call.
            AttackProperty attackProp = new AttackProperty();
            attackProp.weaponIndex = _performAction.WeaponNo;
            attackProp.attkType = _performAction.WeaponActionType;
            attackProp.attackRange = _performAction.AttackRange;
            attackProp.weaponBody = _performAction.WeaponBody;
            attackProp.effectPath = _performAction.PrearrangeActionEffect;
            attackProp.effectSocket = _performAction.PrearrangeActionEffectSocket;
            attackProp.prewarmDuration = _performAction.PrearrangeActionDuration;
            
            agent.StartFire(attackProp);

        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

     
            // Reloading marks the end of one firing burst.
            if (agent.IsReloading)
            {
                EndAction();
            }
        }

        protected override void OnStop()
        {
            agent.StopFire();

            agent.canMainUnitFire = false;
            base.OnStop();
        }
    }
}
