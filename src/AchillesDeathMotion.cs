/*
 * Keeps the base death motion but overrides PlayDeathEffect with an empty body, so no death effect
 * is played.
 */
using UnityEngine;
namespace TELRATO.FSM;

public class AchillesDeathMotion : PlayDeathMotion
{
    public AchillesDeathMotion()
    {
    }

    public override void PlayDeathEffect(string fxName)
    {
    }
}
