/*
 * An in-game log viewer plus a gunship position readout. While enabled, it subscribes to Unity's
 * log event and pushes each message into a fixed list of Text lines, newest on top, each with a
 * running number and a colour by log type. Disabling it unsubscribes and wipes both the lines and
 * the counter. UpdateProcess keeps a child named VR_POS floating in front of the main camera and
 * rewrites the player's position text on every call.
 */
using TELRATO;
using TELRATO.UI;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_DebugWindow : Panel
    {
        /// <summary>
        /// Display lines in top-to-bottom order. Index 0 holds the newest entry, so the list needs
        /// at least one Text.
        /// </summary>
        [SerializeField]
        List<Text> _listText = new List<Text>();

        [SerializeField]
        Text _gunshipPosition;

        /// <summary>
        /// The number shown before each message, counting entries since the window was last
        /// enabled.
        /// </summary>
        int _logCount;

        StringBuilder _builder = new StringBuilder();

        void OnEnable()
        {
            // The handler stays attached only while the window is active. The synthetic first
            // entry takes number 0.
            Application.logMessageReceived += CaptureLogThread;
            CaptureLogThread("ON DebugWindow", string.Empty, LogType.Log);
        }

        void OnDisable()
        {
            Application.logMessageReceived -= CaptureLogThread;
            // Clearing also resets _logCount, so the next OnEnable starts numbering at 0 again.
            ClearLog();
        }

        /// <summary>
        /// Called through logMessageReceived, which fires on the main thread, so this can set Text
        /// components directly.
        /// </summary>
        void CaptureLogThread(string condition, string stackTrace, LogType type)
        {
            // Shifts each line down one slot, working from the bottom up so every line copies its
            // upper neighbour before that neighbour changes. The oldest entry falls off the last
            // slot. For example, three lines holding "2", "1", "0" become "3", "2", "1" after a
            // new message.
            for (int i = _listText.Count - 1; i >= 1; i--)
            {
                _listText[i].text = _listText[i - 1].text;
                _listText[i].color = _listText[i - 1].color;
            }

            // Red is the default, so Error, Assert and Exception all show red. Only Log (white)
            // and Warning (yellow) change it.
            Color color = Color.red;
            switch (type)
            {
                case LogType.Log:
                    color = Color.white;
                    break;

                case LogType.Warning:
                    color = Color.yellow;
                    break;
            }

            _listText[0].text = _logCount.ToString() + " : " + condition;
            _listText[0].color = color;
            ++_logCount;
        }

        void ClearLog()
        {
            for (int i = 0, imax = _listText.Count; i < imax; ++i)
            {
                _listText[i].text = string.Empty;
                _listText[i].color = Color.red;
            }

            _logCount = 0;
        }

        public override void UpdateProcess()
        {
            // The anchor is looked up by name on every call. If no child has that name,
            // positioning is skipped but the position text still updates.
            Transform VR_POS = Utility.SearchHierarchyForTransform(this.transform, "VR_POS");

            if (VR_POS != null)
            {
                VR_POS.transform.rotation = Camera.main.transform.rotation;

                // Places the anchor 450 units ahead of the camera and 300 units above it, measured
                // along the camera's own axes.
                Vector3 pos = Camera.main.transform.position
                                                    + Camera.main.transform.forward * 450f
                                                    + Camera.main.transform.up * 300f;

                VR_POS.transform.position = pos;
                // LookAt turns the anchor's forward toward the camera. Negating it then points the
                // forward away from the camera, along the viewing direction.
                VR_POS.transform.LookAt(Camera.main.transform.position);
                VR_POS.transform.forward = -VR_POS.transform.forward;
            }

            // Each of these guards ends the update early and leaves the last position text in
            // place.
            if ( _gunshipPosition == null)
            {
                return;
            }

            if(GameManager.instance == null)
            {
                return;
            }

            if (GameManager.instance.GetCurPlayer() == null)
            {
                return;
            }

            // Setting Length to 0 empties the reused builder. The result is two lines: a player at
            // (12.5, 0, -3) gives "Gunship Position" then "(12.50,0.00,-3.00)", using the "F"
            // format's culture default of two decimals.
            _builder.Length = 0;
            _builder.AppendLine("Gunship Position");
            _builder.Append("(");
            _builder.Append(GameManager.instance.GetCurPlayer().transform.position.x.ToString("F"));
            _builder.Append(",");
            _builder.Append(GameManager.instance.GetCurPlayer().transform.position.y.ToString("F"));
            _builder.Append(",");
            _builder.Append(GameManager.instance.GetCurPlayer().transform.position.z.ToString("F"));
            _builder.Append(")");

            _gunshipPosition.text = _builder.ToString();



        }
    }
}
