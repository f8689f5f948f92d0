/*
 * Keeps a registry of WorldObjects keyed by instance ID. Add ignores an ID that is already
 * present. Remove and Clear also return each object's game object through ResourceManager. The tag
 * queries count or collect registered objects that are alive and carry a given tag.
 */
using UnityEngine;
using System.Collections.Generic;
namespace TELRATO
{
    public class WorldObjectManager : Singleton<WorldObjectManager>
    {
        Dictionary<int, WorldObject> _dicWorldObjects = new Dictionary<int, WorldObject>();
        public Dictionary<int, WorldObject> WorldObjests { get { return _dicWorldObjects; } }
        public void Initialize()
        {
        }
        public void Add(WorldObject worldobject)
        {
            if (_dicWorldObjects.ContainsKey(worldobject.GetInstanceID()) == false)
            {
                _dicWorldObjects.Add(worldobject.GetInstanceID(), worldobject);
            }
        }

        /// <summary>
        /// An unregistered object is ignored, so its game object is returned at most once per
        /// registration.
        /// </summary>
        public void Remove(WorldObject worldobject)
        {
            if (_dicWorldObjects.ContainsKey(worldobject.GetInstanceID()))
            {
                ResourceManager.ReturnObject(worldobject.gameObject);
                _dicWorldObjects.Remove(worldobject.GetInstanceID());
            }
        }

        /// <summary>
        /// Returns null for an unknown ID.
        /// </summary>
        public WorldObject TryGetValue(int instanceID)
        {
            WorldObject worldObject = null;
            if (_dicWorldObjects.ContainsKey(instanceID))
                _dicWorldObjects.TryGetValue(instanceID, out worldObject);
            return worldObject;
        }

        public void Clear()
        {
            foreach (KeyValuePair<int, WorldObject> pair in _dicWorldObjects)
            {
                ResourceManager.ReturnObject(pair.Value.gameObject);
            }
            _dicWorldObjects.Clear();
        }

        public bool HasUnitTag(WorldObject worldobject, string unitTag)
        {
            bool bFind = false;
            for (int i = 0; i < worldobject.UnitTag.Count; ++i)
            {
                // An object whose death flag is set never matches, whatever its tags.
                if (worldobject.death == false && worldobject.UnitTag[i].Equals(unitTag))
                {
                    bFind = true;
                    break;
                }
            }

            return bFind;
        }

        public int GetUnitTagCount(string strUnitTag)
        {
            int iCount = 0;
            foreach (KeyValuePair<int, WorldObject> pair in _dicWorldObjects)
            {
                if (HasUnitTag(pair.Value, strUnitTag))
                {
                    iCount += 1;
                }
            }

            return iCount;
        }

        /// <summary>
        /// Every GetUnitTagList call reuses and clears this one list, so a caller still holding an
        /// earlier result sees its contents replaced.
        /// </summary>
        List<WorldObject> _listTagUnit = new List<WorldObject>();
        public List<WorldObject> GetUnitTagList(string strUnitTag)
        {
            _listTagUnit.Clear();
            foreach (KeyValuePair<int, WorldObject> pair in _dicWorldObjects)
            {
                if (HasUnitTag(pair.Value, strUnitTag))
                {
                    _listTagUnit.Add(pair.Value);
                }
            }

            return _listTagUnit;
        }
    }
}
