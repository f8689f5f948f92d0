/*
 * Builds a table of factions and their relations to other teams from a JSON resource, then fills
 * in missing relations so that each faction names every other faction in the table in at least one
 * relation list. Each JSON row arrives as a FactionJson whose relation lists are strings, and
 * LoadJson converts them to lists of ETeam on a FactionData. After the rows are read, a second
 * pass adds to each faction's neutral list every table team the row does not mention. GetData,
 * GetAllTable and GetDataCount read the result. The editor-only CheckEnsure checks that no team
 * appears twice across one faction's relation lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class FactionTable
    {
        /// <summary>
        /// This is a list, not a dictionary, and GetData scans it for the first faction with the
        /// requested team.
        /// </summary>
        private List<FactionData> _table = new List<FactionData>();

        public FactionTable()
        {
        }

        /// <summary>
        /// Linear search that returns null when no loaded faction has that team.
        /// </summary>
        public FactionData GetData(ETeam ekTeam)
        {
            int count = this._table.Count;
            for (int index = 0; index < count; ++index)
            {
                if (this._table[index]._Team == ekTeam)
                    return this._table[index];
            }
            return (FactionData)null;
        }

        /// <summary>
        /// Returns the live list itself, so changes made by a caller change the table.
        /// </summary>
        public List<FactionData> GetAllTable()
        {
            return this._table;
        }

        public int GetDataCount()
        {
            return this._table.Count;
        }

        /// <summary>
        /// Appends to the existing list, so calling it twice duplicates every faction.
        /// </summary>
        public void LoadJson()
        {
            TextAsset textAsset = Singleton<ResourceManager>.instance.LoadResource<TextAsset>("table_Faction", false, true);
            if ((UnityEngine.Object)textAsset != (UnityEngine.Object)null)
            {
                try
                {
                    LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(textAsset.text);
                    for (int index1 = 0; index1 < jsonData.Count; ++index1)
                    {
                        FactionJson factionJson = LitJson.JsonMapper.ToObject<FactionJson>(jsonData[index1].ToJson());
                        FactionData factionData = new FactionData();
                        factionData._FactionIndex = factionJson.FactionIndex;
                        // The team is the faction index cast to ETeam, so a faction with index 3
                        // gets the ETeam whose numeric value is 3.
                        factionData._Team = (ETeam)factionJson.FactionIndex;
                        factionData._Memo = factionJson.Memo;
                        // Each relation string goes through TableManager.ConvertStringToIntList,
                        // and every resulting number is cast to ETeam in order.
                        List<int> intList1 = TableManager.ConvertStringToIntList(factionJson.OpposedTo);
                        for (int index2 = 0; index2 < intList1.Count; ++index2)
                            factionData._OpposedTo.Add((ETeam)intList1[index2]);
                        List<int> intList2 = TableManager.ConvertStringToIntList(factionJson.FriendlyTo);
                        for (int index2 = 0; index2 < intList2.Count; ++index2)
                            factionData._FriendlyTo.Add((ETeam)intList2[index2]);
                        List<int> intList3 = TableManager.ConvertStringToIntList(factionJson.NeutralTo);
                        for (int index2 = 0; index2 < intList3.Count; ++index2)
                            factionData._NeutralTo.Add((ETeam)intList3[index2]);
                        this._table.Add(factionData);
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged and keeps the rows read before it; the completion pass
                    // below still runs over those rows.
                    Debug.LogError((object)(this.ToString() + "Exception caught: " + ex.Message));
                }
            }
            // Collects the team of every loaded faction. This pass runs even when the resource was
            // missing; the table is then empty and nothing happens.
            List<ETeam> etoTeams1 = new List<ETeam>();
            int count1 = this._table.Count;
            for (int index = 0; index < count1; ++index)
                etoTeams1.Add(this._table[index]._Team);
            int count2 = this._table.Count;
            for (int index1 = 0; index1 < count2; ++index1)
            {
                FactionData factionData = this._table[index1];
                // Gathers every team this faction already names in any of its three lists.
                List<ETeam> etoTeams2 = new List<ETeam>();
                int count3 = factionData._OpposedTo.Count;
                for (int index2 = 0; index2 < count3; ++index2)
                    etoTeams2.Add(factionData._OpposedTo[index2]);
                int count4 = factionData._FriendlyTo.Count;
                for (int index2 = 0; index2 < count4; ++index2)
                    etoTeams2.Add(factionData._FriendlyTo[index2]);
                int count5 = factionData._NeutralTo.Count;
                for (int index2 = 0; index2 < count5; ++index2)
                    etoTeams2.Add(factionData._NeutralTo[index2]);
                int count6 = etoTeams1.Count;
                for (int index2 = 0; index2 < count6; ++index2)
                {
                    // Any table team that is neither this faction's own team nor already named is
                    // appended to _NeutralTo. For example, with factions 0, 1 and 2, where faction
                    // 0 lists only 1 as opposed, team 2 is added to faction 0's neutral list. This
                    // pass never adds teams that are outside the table.
                    if (etoTeams1[index2] != factionData._Team && !etoTeams2.Contains(etoTeams1[index2]))
                        factionData._NeutralTo.Add(etoTeams1[index2]);
                }
            }
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method at compile time unless
        /// UNITY_EDITOR is defined, so its checks run only in editor builds.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        public void CheckEnsure()
        {
            List<ETeam> etoTeams1 = new List<ETeam>();
            int count1 = this._table.Count;
            for (int index = 0; index < count1; ++index)
                etoTeams1.Add(this._table[index]._Team);
            int count2 = this._table.Count;
            for (int index1 = 0; index1 < count2; ++index1)
            {
                FactionData factionData = this._table[index1];
                List<ETeam> etoTeams2 = new List<ETeam>();
                int count3 = factionData._OpposedTo.Count;
                for (int index2 = 0; index2 < count3; ++index2)
                    etoTeams2.Add(factionData._OpposedTo[index2]);
                int count4 = factionData._FriendlyTo.Count;
                for (int index2 = 0; index2 < count4; ++index2)
                    etoTeams2.Add(factionData._FriendlyTo[index2]);
                int count5 = factionData._NeutralTo.Count;
                for (int index2 = 0; index2 < count5; ++index2)
                    etoTeams2.Add(factionData._NeutralTo[index2]);
                int count6 = etoTeams2.Count;
                for (int index2 = 0; index2 < count6; ++index2)
                {
                    int count7 = etoTeams2.Count;
                    for (int index3 = 0; index3 < count7; ++index3)
                    {
                        // Compares every pair of entries across the three lists. A team listed
                        // twice, whether in one list or in two, logs an error with the faction
                        // index, and each duplicate pair is reported twice, once per order. The
                        // completion pass in LoadJson only adds unnamed teams, so any error here
                        // comes from the JSON rows.
                        if (etoTeams2[index2] == etoTeams2[index3] && index2 != index3)
                            Debug.LogError((object)("테이블 검수 에러- 데이터 중복: " + this.ToString() + factionData._FactionIndex.ToString()));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runtime form of a faction. The three lists start empty and are filled by LoadJson, and
    /// _NeutralTo also receives the table teams that the JSON row left out.
    /// </summary>
    public class FactionData
    {
        public int _FactionIndex;
        public ETeam _Team;
        public string _Memo;
        public List<ETeam> _OpposedTo = new List<ETeam>();
        public List<ETeam> _FriendlyTo = new List<ETeam>();
        public List<ETeam> _NeutralTo = new List<ETeam>();
    }

    /// <summary>
    /// Raw JSON shape of a faction row; the relation lists are strings here and become ETeam lists
    /// only in LoadJson.
    /// </summary>
    public class FactionJson
    {
        public int FactionIndex;
        public string Memo;
        public string OpposedTo;
        public string FriendlyTo;
        public string NeutralTo;
    }

}
