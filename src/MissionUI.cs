/*
 * Stacks MissionUIItem rows vertically. Awake publishes the instance through a static field and
 * OnDestroy clears it. UpdateLayout places each row directly below the previous one using the
 * heights the rows store, then sets this rect's height to the total.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class MissionUI : MonoBehaviour
    {
        //-----------------------------------------------------------------------------
        // public field
        //-----------------------------------------------------------------------------
        static public MissionUI _instance = null;
        public RectTransform _rtf;
        
        //-----------------------------------------------------------------------------
        // private field
        //-----------------------------------------------------------------------------
        private float _fHeight;
        public List<MissionUIItem> _listMissionUIItem = new List<MissionUIItem>();
        
        //-----------------------------------------------------------------------------
        // method : system
        //-----------------------------------------------------------------------------
        private void Awake()
        {
            _instance = this;
            // _rtf is taken from this object in Awake, replacing any inspector value.
            _rtf = GetComponent<RectTransform>();
        }
        private void OnDestroy()
        {
            _instance = null;
        }
        //-----------------------------------------------------------------------------
        // public method
        //-----------------------------------------------------------------------------
        public void SetMission( TELRATO.Mission mission )
        {
            UpdateLayout();
        }
        /// <summary>
        /// Example: rows with heights 30 and 45 go to y 0 and -30, and the container height becomes
        /// 75. Only the height of sizeDelta is changed.
        /// </summary>
        public void UpdateLayout()
        {
            float fMaxWidth = 0.0f;
            float fHeight = 0.0f;
            for (int index = 0; index < _listMissionUIItem.Count; ++index)
            {
                _listMissionUIItem[index]._rtf.anchoredPosition = new Vector2(0f, -fHeight);
                if (fMaxWidth < _listMissionUIItem[index]._fWidth)
                {
                    fMaxWidth = _listMissionUIItem[index]._fWidth;
                }
                fHeight += _listMissionUIItem[index]._fHeight;
            }
            _fHeight = fHeight;
            Vector2 v = _rtf.sizeDelta;
            v.y = _fHeight;
            _rtf.sizeDelta = v;
        }
    }
}
