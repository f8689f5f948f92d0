/*
 * Applies a one-shot change to a unit's shield regeneration speed, read from the agent's
 * PerformRegenSpeedAction component, and ends within the same OnExecute. The target is the owner
 * or its parent unit. The change is a flat value, a fraction of the table regen speed, or a
 * fraction of the current regen speed, and the result is floored at zero in every case.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class UnitRegenSpeed : ActionTask<AIAgent>
    {
        PerformRegenSpeedAction _performRegenSpeedAction;

        protected override void OnExecute()
        {
            // Without the component, the action ends before base.OnExecute runs.
            _performRegenSpeedAction = agent.GetComponent<PerformRegenSpeedAction>();
            if (_performRegenSpeedAction == null)
            {
                EndAction();
                return;
            }

            base.OnExecute();

            Unit targetUnit = null;
            switch (_performRegenSpeedAction._target)
            {
                case PerformRegenSpeedAction.Target.Agent:
                    targetUnit = agent.Owner;
                    break;
                case PerformRegenSpeedAction.Target.ParentUnit:
                    targetUnit = agent.Owner.ParentUnit;
                    break;
            }

            // Also reached for an unmatched target kind, which leaves targetUnit null.
            if (targetUnit == null)
                {
                    EndAction();
                    return;
                }

            switch (_performRegenSpeedAction._type)
            {
                case PerformRegenSpeedAction.Type.Value:
                    if (targetUnit._UnitShield != null)
                    {
                        // Example: regen speed 3 and _value -5 give -2, which is clamped to 0.
                        targetUnit._UnitShield._regenSpeed += _performRegenSpeedAction._value;
                        if (targetUnit._UnitShield._regenSpeed < 0)
                        {
                            targetUnit._UnitShield._regenSpeed = 0;
                        }
                    }
                    break;

                case PerformRegenSpeedAction.Type.PercentMax:
                    if (targetUnit._UnitShield != null)
                    {
                        // Example: table RegenSpeed 10 and _value 0.2 add 2, whatever the current
                        // speed is.
                        targetUnit._UnitShield._regenSpeed += (targetUnit._UnitShield._TableData.RegenSpeed * _performRegenSpeedAction._value);
                        if (targetUnit._UnitShield._regenSpeed < 0)
                        {
                            targetUnit._UnitShield._regenSpeed = 0;
                        }
                    }
                    break;

                case PerformRegenSpeedAction.Type.PercentCurrent:
                    if (targetUnit._UnitShield != null)
                    {
                        // Example: current speed 4 with _value 0.5 gives 6; _value -1.5 gives -2,
                        // which is clamped to 0.
                        targetUnit._UnitShield._regenSpeed += (targetUnit._UnitShield._regenSpeed * _performRegenSpeedAction._value);
                        if (targetUnit._UnitShield._regenSpeed < 0)
                        {
                            targetUnit._UnitShield._regenSpeed = 0;
                        }
                    }
                    break;
            }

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
