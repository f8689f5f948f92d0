/*
 * Holds one non-player unit's values as public settable properties, with no loading or lookup
 * logic in this file. Stats, weapon slots, display lengths, flags, destruction effects and drop
 * settings sit side by side. The list-like columns are kept as raw strings, so readers of this
 * class must parse them.
 */
using UnityEngine;
using System;
using LitJson;

namespace TELRATO
{
    public class NonPlayerUnitTable
    {
        public int Index                    { get; set; }
        public int UnitType                 { get; set; }
        public ETeam Faction                { get; set; }
        public string Name                  { get; set; }
        public int HP                       { get; set; }
        public int ArmorPower               { get; set; }
        public int ShieldIndex              { get; set; }
        public int SensorRadius             { get; set; }
        public int ResponseRange            { get; set; }
        public int DetectionResistance       { get; set; }
        public int VehicleMoveIndex         { get; set; }       


        /// <summary>
        /// Four weapon slots are stored as separate integer columns rather than one list.
        /// </summary>
        public int WeaponIndexList1         { get; set; }
        public int WeaponIndexList2         { get; set; }
        public int WeaponIndexList3         { get; set; }
        public int WeaponIndexList4         { get; set; }

        public int UnitIndicatorLength      { get; set; }
        public int HpBarLength              { get; set; }
        public int SpBarLength              { get; set; }

        /// <summary>
        /// These flags are typed as int, not bool, so consumers compare numbers.
        /// </summary>
        public int isDisplayRadarDot        { get; set; }
        public int isAutoTargetable         { get; set; }
        public int isAimAssistTarget        { get; set; }

        public int DestructionDamageIndex   { get; set; }
        public string DestructionSound      { get; set; }
        public string EMPDamageFX           { get; set; }

        /// <summary>
        /// Item lists per difficulty stay unparsed strings; nothing here converts them, unlike the
        /// tables that call TableManager.ConvertStringToIntList.
        /// </summary>
        public string NorItemBaseIndexList      { get; set; }
        public string HardItemBaseIndexList     { get; set; }
        public string VHardItemBaseIndexList    { get; set; }

        /// <summary>
        /// Six numbered item list columns, also stored as raw strings.
        /// </summary>
        public string ItemBaseIndexList0        { get; set; }
        public string ItemBaseIndexList1        { get; set; }
        public string ItemBaseIndexList2        { get; set; }
        public string ItemBaseIndexList3        { get; set; }
        public string ItemBaseIndexList4        { get; set; }
        public string ItemBaseIndexList5        { get; set; }

        public int DropBaseHeight         { get; set; }
        public int DropRadius       { get; set; }
        /// <summary>
        /// Also kept as a string; nothing here checks that it pairs by position with any item list.
        /// </summary>
        public string DropProbabilityList       { get; set; }

    }
}
