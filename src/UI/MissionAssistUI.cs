using UnityEngine;

namespace TELRATO.Contents.UI
{
    /// <summary>
    /// Mission assist of the VR stages: an arrow on the world-space indicator panel for each
    /// mission object, and the assist dots and the mission area on the radar.
    /// </summary>
    public class MissionAssistUI
    {
        /// <summary>
        /// Radar key of the one mission area; no object has this instance id.
        /// </summary>
        private const int AREA_ID = int.MinValue;

        public TargetIndicatorWS _targetIndicatorWS = new TargetIndicatorWS();

        public void Show()
        {
            _targetIndicatorWS.Show();
        }

        public void Hide()
        {
            _targetIndicatorWS.Hide();
        }

        public void Clear()
        {
            _targetIndicatorWS.Clear();
        }

        /// <summary>
        /// Only objects with a Unit are marked, as the arrows follow the unit's visibility. isIn
        /// false keeps the object tracked but shows no arrow and no radar dot for it.
        /// </summary>
        public void AddMissionAssistObj(GameObject obj, ETeam team, bool isIn)
        {
            if (obj == null)
                return;

            Unit unit = obj.GetComponent<Unit>();
            if (unit == null)
                return;

            _targetIndicatorWS.AddMissionAssistObj(obj, team, isIn);

            RadarUI radar = GetRadar();
            if (radar != null && isIn)
            {
                radar.EnterAssistData(unit);
            }
        }

        public void RemoveMissionAssistObj(GameObject obj)
        {
            if (obj == null)
                return;

            _targetIndicatorWS.RemoveMissionAssistObj(obj);

            RadarUI radar = GetRadar();
            Unit unit = obj.GetComponent<Unit>();
            if (radar != null && unit != null)
            {
                radar.RemoveData(unit.GetInstanceID(), true);
            }
        }

        /// <summary>
        /// Marks the next mission area on the radar; a new area replaces the last one.
        /// </summary>
        public void AddMissionAssistArea(Vector3 pos, float radius)
        {
            RadarUI radar = GetRadar();
            if (radar == null)
                return;

            radar.RemoveData(AREA_ID, true);
            radar.EnterAreaData(AREA_ID, pos);
        }

        public void RemoveMissionAssistArea()
        {
            RadarUI radar = GetRadar();
            if (radar == null)
                return;

            radar.RemoveData(AREA_ID, true);
        }

        private RadarUI GetRadar()
        {
            if (TSingleton<ContentsManager>.IsExist() == false)
                return null;

            return TSingleton<ContentsManager>.instance._radarUI.Radar;
        }
    }
}
