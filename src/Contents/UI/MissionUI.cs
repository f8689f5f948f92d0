/*
 * Shows the latest mission's sub-missions in a panel that only opens in VR mode. SetMission caches
 * the mission and fills the rows only while the panel is visible. Show hides every row and then
 * replays the cached mission.
 */
using UnityEngine;

namespace TELRATO.Contents.UI
{
    public class MissionUI : TELRATO.UI.Base<Panel_Mission>
    {
        private Mission missionData;    // 마지막으로 들어온 미션 저장(show되었을 때 표시);
        public MissionUI()
        {
            panelVRName = "ui_Panel_Mission_WS";
            panelName = "ui_Panel_Mission";
        }

        public override void Show()
        {
            // Outside VR mode Show does nothing, so the panel stays hidden and its rows are never
            // filled.
            if (!UIManager.instance.IsVRMode())
                return;

            base.Show();

            // Every row is turned off first so rows from a longer earlier mission don't linger;
            // SetMission then turns on one row per sub-mission.
            for (int i = 0, count = _panel._listItem.Length; i < count; ++i)
                _panel._listItem[i].gameObject.SetActive(false);

            // show되지 않았을 때 미션이 들어왔다면 표시
            if (missionData != null)
                SetMission(missionData);
        }

        public void SetMission(Mission mission)
        {
            missionData = mission;
            // The mission is cached before this check, so a call made while hidden is not lost and
            // Show applies it later.
            if (!IsVisible())
            {
                return;
            }

            // Row i shows sub-mission i, so the panel needs at least as many rows as the mission
            // has sub-missions.
            for (int i = 0, count = mission._listSubMission.Count; i < count; ++i)
            {
                mission._listSubMission[i].SetMissionItemText(_panel._listItem[i]);
                _panel._listItem[i].Visible = true;
            }
        }
        public void Clear()
        {
            missionData = null;

            for (int i = 0, count = _panel._listItem.Length; i < count; ++i)
            {
                _panel._listItem[i].Clear();
                _panel._listItem[i].Visible = false;
            }
        }
    }
}
