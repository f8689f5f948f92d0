/*
 * Drives one message row with an optional progress bar: one SetText overload shows the bar with a
 * fill ratio, the other hides it, SetRate updates the fill, and Clear empties both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class MissionItem2 : MonoBehaviour {
        public Text message;
        public Image progress;

        GameObject cachedObject;

        public bool Visible {
            // Uses the GameObject cached in Awake, so it needs Awake to have run.
            get { return cachedObject.activeSelf; }
            set { cachedObject.SetActive(value); }
        }

        void Awake() {
            cachedObject = gameObject;
        }

        public void SetRate(float rate) {
            progress.fillAmount = rate;
        }

        public void SetText(string strText, string strName, float fRatioHP) {
            message.text = strText;
            progress.gameObject.SetActive(true);
            progress.fillAmount = fRatioHP;
        }

        public void SetText(string strText, bool bEffect = false) {
            message.text = strText;
            progress.gameObject.SetActive(false);   //끄기
        }

        public void Clear() {
            message.text = null;
            progress.gameObject.SetActive(false);
            progress.fillAmount = 0.0f;
        }
    }
}
