/*
 * Reuses PlayDeathMotion for this unit, with a death effect that plays nothing.
 */
using TELRATO.AI;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class AchillesDeathMotion : PlayDeathMotion
    {
        // death 모션에서는 표시할 effect가 없다.
        public override void PlayDeathEffect(string fxName)
        {
        }
    }
}
