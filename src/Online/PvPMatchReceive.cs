/*
 * Parses the PvP defender-match response into up to four enemy player records and hands them to
 * PvPStageManager. Entry i of the "result" array is read under key slot(i+1), giving a unit index,
 * level, class and an optional list of weapon indexes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
namespace TELRATO.Online
{
    public class PvPMatchReceive : ReceivePacket
    {
        const int P_MATCH_DOES_NOT_EXIST = 2001;
        string[] _Slots = { "slot1", "slot2", "slot3", "slot4"};
        public PvPMatchReceive() : base() { }

        public override EPACKET GetCode()
        {
            return EPACKET.PK_COM_MATCH_DEFENDER;
        }

        public override void OnCommand(int ret, JsonData jsonData)
        {
            // ret 2001 only logs. Any other value, including 0, goes to ParseData.
            switch (ret)
            {
                case P_MATCH_DOES_NOT_EXIST:
                {
                    Debug.LogError("매치 리스트가 하나도 존재하지 않습니다.");
                    break;
                }
                default:
                {
                    ParseData(jsonData);
                    break;
                }
            }
        }

        void ParseData(JsonData jsonData)
        {
            // Without a "result" key the stored enemy data is left as it was. Otherwise it is
            // always replaced, possibly with an empty list.
            if (jsonData.Keys.Contains("result") == false)
            { 
                return; 
            }

            List<PvPPlayerData> listEnemyData = new List<PvPPlayerData>();

            JsonData jsonResult = jsonData["result"];

            if (jsonResult != null)
            {
                // Extra entries are ignored. For example, a six-entry result yields at most four
                // players, with entry 3 read via "slot4".
                int iCount = Math.Min(jsonResult.Count, _Slots.Length);

                for (int i = 0; i < iCount; ++i)
                {
                    var tmpEnemy = _Slots[i];

                    var pvPData = DataToPlayerData(tmpEnemy, jsonResult[i]);
                    // Slots whose value is JSON null produce no player, so the list can be shorter
                    // than iCount.
                    if (pvPData == null)
                    {
                        continue;
                    }
                    

                    listEnemyData.Add(pvPData);
                }
            }
            Singleton<PvPStageManager>.instance.PlayerData.SetEnemyPvPPlayerData(listEnemyData);
        }

        PvPPlayerData DataToPlayerData(string slot, JsonData jsonData)
        {
            PvPPlayerData pvpPlayerData = null;

            JsonData jsonPlayerData = jsonData[slot];

            if (jsonPlayerData != null)
            {
                pvpPlayerData = new PvPPlayerData();

                pvpPlayerData._unitElem.ItemIndex = Utility.GetInt(jsonPlayerData, "index");
                pvpPlayerData._unitElem.MyUnitLevel = Utility.GetInt(jsonPlayerData, "level");
                pvpPlayerData._unitElem.classId = Utility.GetInt(jsonPlayerData, "classId");

                EquipWeapons(jsonPlayerData["weaponIndex"], pvpPlayerData._listWeaponElem);
                
            }

            return pvpPlayerData;

        }

        void EquipWeapons(JsonData jsonWeapon, List<WeaponElem> weaponElem)
        {
            if (jsonWeapon == null)
            {
                return;
            }

            int iCount = jsonWeapon.Count;

            for (int i = 0; i < iCount; ++i)
            {
                WeaponElem tmp = new WeaponElem();
                // Elements are converted through their string form, so both 101 and "101" become
                // index 101. A non-numeric value throws FormatException.
                tmp.ItemIndex = System.Convert.ToInt32(jsonWeapon[i].ToString());
                // Appends to the given list without clearing it.
                weaponElem.Add(tmp);
            }
        }
    }
}
