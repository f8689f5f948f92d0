/*
 * A part that, on initialization, passes its radar data to the current player's RadarMgr. Both
 * setters return early when InGameUI has no instance.
 */
using UnityEngine;

namespace TELRATO
{
    public class RadarParts : Parts
    {
         public RadarData _radarData;         
                  
        public override void Initialize(GameObject parentObj,  PartsData partsData)
        {
            base.Initialize(parentObj, partsData);

            SetRadarData();
            SetAutoTargetData();
        }

        public void SetRadarData()
        {
            if (null == InGameUI.instance)
            {
                return;
            }

            // With no radar data on the part, the player's radar is left unchanged.
            if (_radarData != null)
            {
                // RadarMgr.SetRadarData replaces its data and re-initializes the detector and
                // radar UI.
                GameManager.instance.GetCurPlayer()._radarMgr.SetRadarData(_radarData);
            }
        }

        public void SetAutoTargetData()
        {
            if (null == InGameUI.instance)
            {
                return;
            }
        }      
    }
}
