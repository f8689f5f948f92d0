/*
 * Static helper that returns immediately on null arguments and otherwise does no work.
 */
using UnityEngine;

namespace TELRATO
{
  public class AttributeFactory
  {
    public AttributeFactory() { }

    public static void SetExtraBaseAbility(Unit unit, ExtraBaseAbilityElem baseAbility)
    {
      if (unit == null || baseAbility == null)
        return;
    }
  }
}
