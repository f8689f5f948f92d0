using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Debug lines shown over the screen: messages scroll (the newest MAX_LINES are kept), and a
    /// numbered line is replaced by the next Add with the same number, so values can be watched
    /// every frame.
    /// </summary>
    public class OnScreenLog : MonoBehaviour
    {
        private const int MAX_LINES = 20;

        private static List<string> _lines = new List<string>();
        private static SortedDictionary<int, string> _slots = new SortedDictionary<int, string>();

        public static void Add(string message)
        {
            _lines.Add(message);
            if (_lines.Count > MAX_LINES)
            {
                _lines.RemoveAt(0);
            }

            Debug.Log(message);
        }

        public static void Add(int id, string format, params object[] args)
        {
            _slots[id] = string.Format(format, args);
        }

        private void OnGUI()
        {
            float y = 0f;
            foreach (string line in _slots.Values)
            {
                GUI.Label(new Rect(0f, y, Screen.width, 20f), line);
                y += 20f;
            }
            for (int i = 0; i < _lines.Count; ++i)
            {
                GUI.Label(new Rect(0f, y, Screen.width, 20f), _lines[i]);
                y += 20f;
            }
        }
    }
}
