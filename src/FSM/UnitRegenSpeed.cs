/*
 * Applies a one-shot change to a unit's shield regeneration speed, using the
 * PerformRegenSpeedAction component on the agent. OnExecute picks the target (the owner or its
 * parent unit), then adjusts _regenSpeed by a flat value, by a fraction of the table's RegenSpeed,
 * or by a fraction of the current speed. It clamps the result at zero and ends the action in the
 * same call, so OnUpdate does no work.
 */
using UnityEngine;
using System;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
namespace TELRATO.FSM
{
    public class UnitRegenSpeed : ActionTask<AIAgent>
    {
        PerformRegenSpeedAction _performRegenSpeedAction = null;
        //=================================================
        public UnitRegenSpeed() : base()
        { }

        protected override void OnExecute()
        {
            // Without the component there is nothing to apply, so the action ends before
            // base.OnExecute runs.
            _performRegenSpeedAction = agent.GetComponent<PerformRegenSpeedAction>();
            
            if (_performRegenSpeedAction == null)
            {
                EndAction();
                return;
            }

            base.OnExecute();
            Unit target = null;
            switch (_performRegenSpeedAction._target)
            {
                case PerformRegenSpeedAction.Target.Agent: target = agent.Owner; break;
                case PerformRegenSpeedAction.Target.ParentUnit: target = agent.Owner.ParentUnit; break;
            }

            // Target is null when ParentUnit is chosen and the owner has no parent, or when the
            // target value matches neither case.
            if (target == null)
            {
                EndAction();
                return;
            }

            switch (_performRegenSpeedAction._type)
            {
                // Example: _regenSpeed 10 with _value -15 gives -5, which is clamped to 0.
                case PerformRegenSpeedAction.Type.Value:
                    if (target._UnitShield != null)
                    {
                        target._UnitShield._regenSpeed += _performRegenSpeedAction._value;
                        if (target._UnitShield._regenSpeed < 0) target._UnitShield._regenSpeed = 0;
                    }
                    break;
                // Example: table RegenSpeed 20 and _value 0.5 raise the current speed by 10,
                // whatever it is now.
                case PerformRegenSpeedAction.Type.PercentMax:
                    if (target._UnitShield != null)
                    {
                        target._UnitShield._regenSpeed += target._UnitShield._TableData.RegenSpeed * _performRegenSpeedAction._value;
                        if (target._UnitShield._regenSpeed < 0) target._UnitShield._regenSpeed = 0;
                    }
                    break;
                // Example: current 8 with _value -0.25 gives 8 - 2 = 6; a current speed of 0 stays
                // 0 for any value.
                case PerformRegenSpeedAction.Type.PercentCurrent:
                    if (target._UnitShield != null)
                    {
                        target._UnitShield._regenSpeed += target._UnitShield._regenSpeed * _performRegenSpeedAction._value;
                        if (target._UnitShield._regenSpeed < 0) target._UnitShield._regenSpeed = 0;
                    }
                    break;
            }
            // A target without a shield is skipped, but the action still ends here.
            EndAction();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
        }

        protected override void OnStop()
        {
            base.OnStop();
        }
    }
}
