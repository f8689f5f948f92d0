/*
 * Tracks pickups placed in a scene. Each GameObjectItem registers itself with one manager in
 * Awake. When a collider belonging to a User enters the item's trigger, the manager adds one to
 * the count of every tag on the item, and the item's GameObject is destroyed. The manager keeps
 * the registered items, the starting total and the per-tag pickup counts until Clear.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class GameObjectItem : MonoBehaviour
    {
        public List<string> _listTag = new List<string>();
        
        void Awake()
        {
            Singleton<GameObjectItemManager>.instance.AddGameObjectItem(this);
        }

        /// <summary>
        /// 사용자가 충돌시 획득.
        /// </summary>
        void OnTriggerEnter(Collider collider)
        {
            // Searches the collider's own object and its parents, so touching a child collider of
            // the user also counts.
            User user = collider.transform.GetComponentInParent<User>();
            if (user)
            {
                Singleton<GameObjectItemManager>.instance.AcquisitionItem(this);
                Destroy(gameObject);
            }
        }
    }

    public class GameObjectItemManager : Singleton<GameObjectItemManager>
    {
        public int _iMaxCount = 0;
        public List<GameObjectItem> _listGameObjectItem = new List<GameObjectItem>();
        public Dictionary<string, int> _listAcquisitionCount = new Dictionary<string, int>();

        public void Start()
        {
            // Captures how many items have registered at this point; items that register later are
            // not counted in _iMaxCount.
            _iMaxCount = _listGameObjectItem.Count;
        }

        public int GetGameObjectItemCount()
        {
            // Picked-up items are never removed from the list, so this stays at the registered
            // total.
            return _listGameObjectItem.Count;
        }

        public void AddGameObjectItem(GameObjectItem gameObjectItem)
        {
            _listGameObjectItem.Add(gameObjectItem);
        }

        /// <summary>
        /// 아이템 획득시.
        /// </summary>
        public void AcquisitionItem(GameObjectItem gameObjectItem)
        {
            // Each tag on the item adds one, and a tag listed twice on one item adds two. Example:
            // a first pickup with tags coin and gold sets both counts to 1.
            for (int i = 0; i < gameObjectItem._listTag.Count; ++i )
            {
                if (_listAcquisitionCount.ContainsKey(gameObjectItem._listTag[i]) == false)
                {
                    _listAcquisitionCount.Add(gameObjectItem._listTag[i], 1);
                }
                else
                {
                    _listAcquisitionCount[gameObjectItem._listTag[i]]++;
                }
            }            
        }

        public int GetAcquisitionItemCount(string strTag)
        {
            int rtnValue = 0;
            if( _listAcquisitionCount.ContainsKey(strTag) )
            {
                rtnValue = _listAcquisitionCount[strTag];
            }
            return rtnValue;
        }

        public void Clear()
        {
            _listGameObjectItem.Clear();
            _listAcquisitionCount.Clear();
            _iMaxCount = 0;
        }
    }
}
