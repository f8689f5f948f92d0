/*
 * Registry of MissionAreaGroups keyed by GameObject instance ID, plus a global log of destroyed
 * units and world objects. DestroyUnit builds a DestroyUnitData record and attaches it to the
 * first registered group whose areas currently contain the object. It always appends the record to
 * the global list, so global counts include objects destroyed outside every area. Clear drops both
 * collections.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class MissionAreaGroupManager : Singleton<MissionAreaGroupManager>
    {
        Dictionary<int, MissionAreaGroup> _dicMissionAreaGroup = new Dictionary<int, MissionAreaGroup>();

        private List<DestroyUnitData> _listDestroyUnitData = new List<DestroyUnitData>();

        public void Clear()
        {
            _dicMissionAreaGroup.Clear();
            _listDestroyUnitData.Clear();
        }

        public void AddMissionAreaGroup(MissionAreaGroup missionAreaGroup)
        {
            // A repeated registration of the same GameObject is ignored.
            if (_dicMissionAreaGroup.ContainsKey(missionAreaGroup.gameObject.GetInstanceID()) == false)
            {
                _dicMissionAreaGroup.Add(missionAreaGroup.gameObject.GetInstanceID(), missionAreaGroup);
            }
        }

        public void ReleaseMissionAreaGroup(MissionAreaGroup missionAreaGroup)
        {
            if (_dicMissionAreaGroup.ContainsKey(missionAreaGroup.gameObject.GetInstanceID()) == true)
            {
                _dicMissionAreaGroup.Remove(missionAreaGroup.gameObject.GetInstanceID());
            }
        }
        public bool FindObject(Unit unit, out MissionAreaGroup outMissionAreaGroup)
        {
            bool bRet = false;
            outMissionAreaGroup = null;
            // Dictionary enumeration order is unspecified, so with overlapping groups this code
            // does not define which one is returned.
            foreach (var tmp in _dicMissionAreaGroup)
            {
                MissionAreaGroup missionAreaGroup = tmp.Value;
                bool bFind = missionAreaGroup.Find(unit.gameObject);
                if (bFind == true)
                {
                    bRet = true;
                    outMissionAreaGroup = missionAreaGroup;
                    break;
                }
            }

            return bRet;
        }

        /// <summary>
        /// Must run while the unit still exists. Find purges destroyed objects before matching, so
        /// a destroyed unit would attach to no group.
        /// </summary>
        public void DestroyUnit(Unit unit)
        {
            var destroyUnitData = new DestroyUnitData();

            // Tags are copied into a new list, so later edits to unit.UnitTag leave the record
            // unchanged. A null UnitTag makes AddRange throw ArgumentNullException.
            destroyUnitData._listUnitTag.AddRange(unit.UnitTag);
            destroyUnitData._groupUnitList = unit.GetComponentInParent<GroupUnitList>();

            foreach (var tmp in _dicMissionAreaGroup)
            {
                var missionAreaGroup = tmp.Value;
                bool bFind = missionAreaGroup.Find(unit.gameObject);
                if (bFind == true)
                {
                    missionAreaGroup.AddDestroyUnit(destroyUnitData);

                    // Only the first matching group receives the record, even if the unit lies in
                    // several.
                    break;
                }
            }

            _listDestroyUnitData.Add(destroyUnitData);
        }
        public void DestroyUnit(WorldObject obj)
        {
            var destroyUnitData = new DestroyUnitData();

            destroyUnitData._listUnitTag.AddRange(obj.UnitTag);
            // World objects get no group, so the GroupUnitList-based counts in MissionAreaGroup
            // treat them as null.
            destroyUnitData._groupUnitList = null;

            foreach (var tmp in _dicMissionAreaGroup)
            {
                var missionAreaGroup = tmp.Value;
                bool bFind = missionAreaGroup.Find(obj.gameObject);
                if (bFind == true)
                {
                    missionAreaGroup.AddDestroyUnit(destroyUnitData);

                    break;
                }
            }

            _listDestroyUnitData.Add(destroyUnitData);
        }

        public int GetDestroyUnitCount(string strUnitTag)
        {
            int iCount = 0;
            for (int i = 0; i < _listDestroyUnitData.Count; ++i)
            {
                for (int j = 0; j < _listDestroyUnitData[i]._listUnitTag.Count; ++j)
                {
                    if (_listDestroyUnitData[i]._listUnitTag[j] == strUnitTag)
                    {
                        ++iCount;
                        break;
                    }
                }
            }

            return iCount;
        }

    }
}
