/*
 * The lobby's on-screen log viewer. While enabled, it mirrors Unity log messages into a fixed list
 * of Text lines, newest first, numbered and coloured by log type, and it clears them when
 * disabled. It has no position readout or per-frame update.
 */
using TELRATO;
using TELRATO.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_DebugWindow_Lobby : Panel
    {
        /// <summary>
        /// Index 0 is the newest line and is written on every message, so at least one Text must be
        /// assigned.
        /// </summary>
        [SerializeField]
        List<Text> _listText = new List<Text>();

        int _logCount;

        void OnEnable()
        {
            Application.logMessageReceived += CaptureLogThread;
            CaptureLogThread("ON DebugWindow", string.Empty, LogType.Log);
        }

        void OnDisable()
        {
            Application.logMessageReceived -= CaptureLogThread;
            ClearLog();
        }

        /// <summary>
        /// Shifts the lines down from the bottom so each copies its upper neighbour before being
        /// overwritten, then writes "count : message" at the top. Log messages are white, Warning
        /// yellow, and every other type red.
        /// </summary>
        void CaptureLogThread(string condition, string stackTrace, LogType type)
        {
            for (int i = _listText.Count - 1; i >= 1; i--)
            {
                _listText[i].text = _listText[i - 1].text;
                _listText[i].color = _listText[i - 1].color;
            }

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

        /// <summary>
        /// Also resets the counter, so numbering restarts at 0 on the next enable.
        /// </summary>
        void ClearLog()
        {
            for (int i = 0, imax = _listText.Count; i < imax; ++i)
            {
                _listText[i].text = string.Empty;
                _listText[i].color = Color.red;
            }

            _logCount = 0;
        }
    }
}
