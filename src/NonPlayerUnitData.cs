/*
 * Describes one non-player unit as a plain set of settable properties with no logic of its own.
 * NonPlayerUnitTableManager.CreateTable creates one per table row, copies the scalar columns
 * across unchanged and fills the list properties by converting string columns to int lists, then
 * stores it keyed by Index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Instances returned by the manager's GetData are the stored objects themselves, so setting a
    /// property on one changes what every later lookup of that Index sees.
    /// </summary>
    public class NonPlayerUnitData
    {
        public NonPlayerUnitData()
        {
        }

        /// <summary>
        /// The manager uses this as the dictionary key, so it must be unique across rows or loading
        /// stops at the duplicate.
        /// </summary>
        public int Index
        {
            get;
            set;
        }

        public int UnitType
        {
            get;
            set;
        }

        public ETeam Faction
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public int HP
        {
            get;
            set;
        }

        public int ArmorPower
        {
            get;
            set;
        }

        public int ShieldIndex
        {
            get;
            set;
        }

        public int SensorRadius
        {
            get;
            set;
        }

        public int ResponseRange
        {
            get;
            set;
        }

        public int DetectionResistance
        {
            get;
            set;
        }

        public int VehicleMoveIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Each of the four weapon slots holds a single int copied straight from the row, not a
        /// list.
        /// </summary>
        public int WeaponIndexList1
        {
            get;
            set;
        }

        public int WeaponIndexList2
        {
            get;
            set;
        }

        public int WeaponIndexList3
        {
            get;
            set;
        }

        public int WeaponIndexList4
        {
            get;
            set;
        }

        public int UnitIndicatorLength
        {
            get;
            set;
        }

        public int HpBarLength
        {
            get;
            set;
        }

        public int SpBarLength
        {
            get;
            set;
        }

        /// <summary>
        /// These three flags are stored as int, exactly as read, rather than as bool.
        /// </summary>
        public int isDisplayRadarDot
        {
            get;
            set;
        }

        public int isAutoTargetable
        {
            get;
            set;
        }

        public int isAimAssistTarget
        {
            get;
            set;
        }

        public int DestructionDamageIndex
        {
            get;
            set;
        }

        public string DestructionSound
        {
            get;
            set;
        }

        public string EMPDamageFX
        {
            get;
            set;
        }

        /// <summary>
        /// The six item lists and DropProbabilityList are the only properties converted during
        /// loading; each comes from TableManager.ConvertStringToIntList applied to the row's string
        /// column.
        /// </summary>
        public List<int> ItemBaseIndexList0
        {
            get;
            set;
        }

        public List<int> ItemBaseIndexList1
        {
            get;
            set;
        }

        public List<int> ItemBaseIndexList2
        {
            get;
            set;
        }

        public List<int> ItemBaseIndexList3
        {
            get;
            set;
        }

        public List<int> ItemBaseIndexList4
        {
            get;
            set;
        }

        public List<int> ItemBaseIndexList5
        {
            get;
            set;
        }

        public int DropBaseHeight
        {
            get;
            set;
        }

        public int DropRadius
        {
            get;
            set;
        }

        public List<int> DropProbabilityList
        {
            get;
            set;
        }
    }
}
