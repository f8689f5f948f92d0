/*
 * Keeps one arrow per tracked mission object. Adding loads an arrow, parents it to the panel and
 * binds it to the object; removing returns its object. Each UpdateProcess shows an arrow only
 * while its unit renders and it is flagged as inside.
 */
using UnityEngine;
using System.Collections.Generic;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_TargetIndicatorWS : Panel
    {
        List<MissionAssistArrow> _AssistList = new List<MissionAssistArrow>();
        public override void Awake()
        {
            base.Awake();
        }

        public void AddMissionAssistObj( GameObject obj, ETeam team, bool isIn )
        {
            // At most one arrow per object; repeated calls are ignored.
            if( true == HasObject( obj ) ) return;

            MissionAssistArrow arrow = ResourceManager.instance.LoadResource<MissionAssistArrow>("ui_MissionAssistArrow", true, true);
            if( null != arrow )
            {
                arrow.transform.SetParent(transform);
                arrow.SetObject( obj, team, isIn );
                _AssistList.Add( arrow );
            }
            else
            {
                Debug.LogError( "ui_MissionAssistArrow Load Failed" );
            }
        }

        public void RemoveMissionAssistObj( GameObject obj )
        {
            MissionAssistArrow arrow = null;

            for( int i = 0, iCount = _AssistList.Count; i < iCount; i++ )
            {
                arrow = _AssistList[i];

                if( obj == arrow._Object )
                {
                    ResourceManager.ReturnObject( arrow.gameObject );
                    // The break is required: iCount was cached and the list has just shrunk.
                    _AssistList.Remove( arrow );
                    break;
                }
            }
        }

        public override void UpdateProcess()
        {
            base.UpdateProcess();

            MissionAssistArrow arrow = null;

            for (int i = 0, iCount = _AssistList.Count; i < iCount; i++)
            {
                arrow = _AssistList[i];

                // Arrows whose target is gone keep their last visibility until removed.
                if (arrow._Object == null)
                    continue;

                bool isVisible = ( arrow._unit.RenderVisible && arrow._isIn ) ? true : false;
                arrow.SetVisible( isVisible );
            }
        }

        bool HasObject( GameObject obj )
        {
            for( int i = 0, iCount = _AssistList.Count; i < iCount; i++ )
            {
                if( obj == _AssistList[i]._Object )
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Only forgets the arrows; their objects are not returned here.
        /// </summary>
        public void Clear()
        {
            _AssistList.Clear();
        }

        public bool Visible
        {
            get { return _gameObject.activeSelf; }
            set { _gameObject.SetActive( value ); }
        }
    }
}
