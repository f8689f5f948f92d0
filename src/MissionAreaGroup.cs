/*
 * Combines the MissionAreas beneath one GameObject into a single queryable region and keeps the
 * destruction records assigned to it. Awake collects the child areas once and registers the group
 * with MissionAreaGroupManager, which later appends DestroyUnitData records through
 * AddDestroyUnit. Boolean queries return true as soon as any area matches, and counts are summed
 * across areas.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    /// <summary>
    /// Record of one destroyed unit or world object: its owning GroupUnitList (null for world
    /// objects) and a copy of its tags.
    /// </summary>
    public class DestroyUnitData
    {
        public GroupUnitList _groupUnitList;
        public List<string> _listUnitTag = new List<string>();
    }
    public class MissionAreaGroup : MonoBehaviour
    {
        List<MissionArea> _listMissionArea = new List<MissionArea>();
        public List<DestroyUnitData> _listDestroyUnitData =  new List<DestroyUnitData>();

        void Awake()
        {
            // Also returns a MissionArea on this GameObject itself. Areas added later are not
            // picked up, because the list is built only here.
            var arrayMissionArea = this.GetComponentsInChildren<MissionArea>();

            for (int i = 0; i < arrayMissionArea.Length; ++i)
            {
                _listMissionArea.Add(arrayMissionArea[i]);
            }
            // Registration happens in Awake, so queries through the manager see this group only
            // after it has awakened.
            Singleton<MissionAreaGroupManager>.instance.AddMissionAreaGroup(this);
        }

        public bool Find(GameObject obj)
        {
            bool bRet = false;
            for ( int i = 0; i < _listMissionArea.Count; ++i)
            {
                bool bFind = _listMissionArea[i].Find(obj);
                if (bFind == true)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        public bool FindTag(string strTag)
        {
            bool bRet = false;
            for (int i = 0; i < _listMissionArea.Count; ++i)
            {
                bool bFind = _listMissionArea[i].FindTag(strTag);
                if (bFind == true)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        public bool FindPlayer()
        {
            bool bRet = false;
            for (int i = 0; i < _listMissionArea.Count; ++i)
            {
                bool bFind = _listMissionArea[i].FindPlayer();
                if (bFind == true)
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }

        public bool FindUnit(int iUnitIndex)
        {
            bool bRet = false;
            for (int i = 0; i < _listMissionArea.Count; ++i)
            {
                bRet = _listMissionArea[i].FindUnit(iUnitIndex);
                if (bRet == true)
                {
                    break;
                }
            }

            return bRet;
        }

        public int FindUnitCount(int iUnitIndex)
        {
            int iCount = 0;
            for (int i = 0; i < _listMissionArea.Count; ++i)
            {
                // An object inside two overlapping areas is counted once per area, so the sum can
                // exceed the number of distinct objects.
                iCount += _listMissionArea[i].FindUnitCount(iUnitIndex);
            }

            return iCount;
        }

        public void AddDestroyUnit(DestroyUnitData destroyUnitData)
        {
            _listDestroyUnitData.Add(destroyUnitData);
        }

        public int GetDestroyUnitCount(GroupUnitList groupUnitList)
        {
            int iCount = 0;
            for (int i = 0; i < _listDestroyUnitData.Count; ++i)
            {
                // Reference comparison. Passing null counts world-object records and units that
                // had no GroupUnitList.
                if (_listDestroyUnitData[i]._groupUnitList == groupUnitList)
                {
                    ++iCount;
                }
            }

            return iCount;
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
                        // Stops at the first matching tag so each record counts once. For example,
                        // tags ["A","A"] add 1, not 2.
                        break;
                    }
                }
            }

            return iCount;
        }
    }
}
