/*
 * Declares hangar enums: three slot states and eight equipment kinds, each numbered from zero in
 * declaration order.
 */
using UnityEngine;
using TELRATO.Contents;
using TELRATO;

namespace TELRATO
{
    public enum ESlotState
    {
        Normal,
        Select,
        Attach
    }

    public enum ENoMoreType
    {
        Module,
        Weapon,
        Armor,
        Radar,
        Shield,
        Engine,
        Skin,
        Expendable,
    }
}
