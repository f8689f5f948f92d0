/*
 * Keeps a singleton list of mission area objects, filled by AddMissionAreaObject, pruned of null
 * entries by Init, and searched by tag.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TELRATO
{
    public class MissionAreaObjectManager : Singleton<MissionAreaObjectManager>
    {
        private List<MissionAreaObject> _listMissionAeraObject = new List<MissionAreaObject>();

        protected MissionAreaObjectManager()
        {
        }

        public void Init()
        {
            _listMissionAeraObject.RemoveAll(x => x == null);
        }

        public void AddMissionAreaObject(MissionAreaObject missionAreaObject)
        {
            // There is no duplicate check, so an object added twice is returned twice.
            _listMissionAeraObject.Add(missionAreaObject);
        }

        public List<MissionAreaObject> GetMissionAeraObject(string strTag)
        {
            // Returns a new list, which is empty when nothing matches.
            return _listMissionAeraObject.FindAll(x => Calc(x, strTag));
        }
        private bool Calc(MissionAreaObject x, string y)
        {
            bool bRet = false;
            // Stops at the first matching tag; an empty tag list yields false.
            for (int i = 0; i < x._Tag.Count; ++i)
            {
                if (x._Tag[i].Equals(y))
                {
                    bRet = true;
                    break;
                }
            }

            return bRet;
        }
    }
}
