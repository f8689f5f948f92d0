/*
 * Tracks which objects are currently inside a trigger volume and answers membership queries about
 * them. Trigger enter and exit add and remove entries keyed by the instance ID of the Unit found
 * up the parent chain, or of the object itself when there is none. Several colliders of one unit
 * therefore share a single entry. Every query first calls ModifyList to purge entries whose
 * GameObject has been destroyed, then scans the remaining entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TELRATO
{
    /// <summary>
    /// Snapshot of one object inside an area. Tag is copied at entry time, so later tag changes are
    /// not seen by queries.
    /// </summary>
    public class MissionAreaElement
    {
        public GameObject Object;
        public List<string> UnitTag;
        public int UnitIndex = -1;
        public string Tag = string.Empty;

        public MissionAreaElement(int index, GameObject obj, List<string> unitTag)
        {
            UnitIndex = index;
            Object = obj;

            Tag = obj.tag;
            UnitTag = unitTag;
        }
    }
    public class MissionArea : MonoBehaviour
    {
        const string strPlayer = "Player";

		Dictionary<int, MissionAreaElement> _dicItem = new Dictionary<int, MissionAreaElement>();
        public List<int> _listIndex = new List<int>();

        public MissionArea()
        {
           
        }

        void Awake()
        {
            // Needs a Collider on the same GameObject. Forcing isTrigger makes Unity deliver
            // OnTrigger events instead of physical collisions.
            var col = this.GetComponent<Collider>();
            col.isTrigger = true;
        }

		void OnTriggerEnter(Collider other)
		{
			AddObject(other.gameObject);
		}

		void OnTriggerExit(Collider other)
		{
			// Any single exit removes the whole entry, even if another collider of the same unit
			// is still inside.
			RemoveObject(other.gameObject);
		}

        public bool Find(GameObject obj)
        {
            ModifyList();
            int cnt = 0;

            foreach (var item in _dicItem)
            {
                if (item.Value.Object == obj)
                {
                    ++cnt;
                }
            }
            return (cnt > 0 ? true : false);
        }
        public bool FindTag(string strTag)
        {
            ModifyList();
            int cnt = 0;

            foreach (var item in _dicItem)
            {
                if (item.Value.Tag == strTag)
                {
                    ++cnt;
                }
            }
            return (cnt > 0 ? true : false);
        }

        public bool FindUnitTag(string strUnitTag)
        {
            ModifyList();
            int cnt = 0;

            foreach (var item in _dicItem)
            {
                if (HasUnitTag(item.Value, strUnitTag))
                {
                    ++cnt;
                }
            }
            return (cnt > 0 ? true : false);
        }

        public bool FindPlayer()
        {
            ModifyList();
            int cnt = 0;

            foreach (var item in _dicItem)
            {
                if (HasTag(item.Value, strPlayer))
                {
                    ++cnt;
                }
            }
            return (cnt > 0 ? true : false);
        }

        /// <summary>
        /// Entries added by AddObject always carry UnitIndex -1, so this matches only when iIndex
        /// is -1 and the area holds at least one entry.
        /// </summary>
        public bool FindUnit(int iIndex)
        {
            ModifyList();
            int cnt = 0;

            foreach (var item in _dicItem)
            {
                if (item.Value.UnitIndex == iIndex)
                {
                    ++cnt;
                }
            }

            return (cnt > 0 ? true : false);
        }

        bool HasIndex(MissionAreaElement elem, int index)
        {
            return (elem.UnitIndex == index);
        }

        bool HasTag(MissionAreaElement elem, string tag)
        {
            return (elem.Tag == tag);
        }

        /// <summary>
        /// Null or empty tag lists never match. Comparison is exact, case-sensitive string
        /// equality.
        /// </summary>
        bool HasUnitTag(MissionAreaElement elem, string strUnitTag)
        {
            if (elem.UnitTag == null || elem.UnitTag.Any() == false)
            {
                return false;
            }

            var count = elem.UnitTag.Count;
            for (int i = 0; i < count; ++i)
            {
                if (elem.UnitTag[i] == strUnitTag)
                {
                    return true;
                }
            }

            return false;
        }

        bool HasObject(MissionAreaElement elem, GameObject obj)
        {
            return (elem.Object == obj);
        }

        /// <summary>
        /// Unity's overloaded == makes destroyed objects compare equal to null, which is how
        /// vanished objects are detected. Keys are gathered first and removed in a second pass,
        /// because removing from a Dictionary during foreach throws InvalidOperationException.
        /// </summary>
        void ModifyList()
        {
            _listIndex.Clear();

            foreach (var item in _dicItem)
            {
                if (item.Value.Object == null)
                {
                    _listIndex.Add(item.Key);
                }
            }

            int arrayCount = _listIndex.Count;
            for (int i = 0; i < arrayCount; ++i)
            {
                _dicItem.Remove(_listIndex[i]);
            }
        }

        /// <summary>
        /// Counts entries with the given UnitIndex. Because AddObject assigns -1, FindUnitCount(-1)
        /// equals the number of tracked entries.
        /// </summary>
        public int FindUnitCount(int iUnitIndex)
        {
            ModifyList();
            int iCount = 0;

            foreach (var item in _dicItem.Values)
            {
                if (HasIndex(item, iUnitIndex))
                {
                    ++iCount;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Checks for a Unit on the object itself first, then a WorldObject. Returns null when
        /// neither exists, which HasUnitTag treats as having no tags.
        /// </summary>
        private List<string> GetObjectUnitTag(GameObject obj)
        {
            var unit = obj.GetComponent<Unit>();

            if (unit != null)
            {
                return unit.UnitTag;
            }
            else
            {
                var worldObject = obj.GetComponent<WorldObject>();
                if (worldObject != null)
                {
                    return worldObject.UnitTag;
                }
            }

            return null;
        }

        void AddObject(GameObject obj)
        {
            // The search includes obj itself, so a collider on a unit or on any of its children
            // resolves to the same Unit key.
            var unit = obj.GetComponentInParent<Unit>();

            if (unit != null)
            {
                // A repeated enter for a key already tracked is ignored, keeping the first
                // snapshot.
                if (_dicItem.ContainsKey(unit.GetInstanceID()) == false)
                {
                    var elem = new MissionAreaElement(-1, unit.gameObject, unit.UnitTag);
                    _dicItem.Add(unit.GetInstanceID(), elem);
                }
            }
            else
            {
                if (_dicItem.ContainsKey(obj.GetInstanceID()) == false)
                {
                    var elem = new MissionAreaElement(-1, obj, GetObjectUnitTag(obj));
                    _dicItem.Add(obj.GetInstanceID(), elem);
                }
            }
        }

        void RemoveObject(GameObject obj)
        {
            var unit = obj.GetComponentInParent<Unit>();

            if (unit != null)
            {
                if (_dicItem.ContainsKey(unit.GetInstanceID()) == true)
                {
                    _dicItem.Remove(unit.GetInstanceID());
                }
            }
            else
            {
                if (_dicItem.ContainsKey(obj.GetInstanceID()) == true)
                {
                    _dicItem.Remove(obj.GetInstanceID());
                }
            }
        }
    }
}
