/*
 * Drives one episode entry in the campaign list. Start caches the Button, builds the shared label
 * colour tables once, and fills the lock and complete captions from the language table. Callers
 * then use SetLabel for the localized title and subtitle, SetState to pick colours, clickability
 * and which of the lock, in-progress and complete overlays show, and SetStageInfo and SetStarInfo
 * for the progress and star texts. SetState must run after Start, because Start assigns
 * _btnEpisode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class CampainEpItem : MonoBehaviour
    {
        public int index; 
        private Button                  _btnEpisode;
        public Text                     _epText;
        public Text                     subLabel;

        //상태별로 UI가 달라지므로 각각 따로 선언해준다.
        private static Color[]   _SubLabelColor;
        /// <summary>
        /// Shared by every instance. SetState uses entry 0 for Ing and Complate and entry 2 for
        /// Lock; the two are both black and differ only in alpha, 0.9 against 0.6.
        /// </summary>
        private static Color[]   _LabelColor;

        public GameObject          complateObj;
        public Text                  complateLabel;
        
        public GameObject          ingObj;
        public Text                 ingLabel;

        public GameObject          disableObj;
        public Text                disableLabel;

        public GameObject          starPointObj;
        public Text                starPointValue;
        public Text                starPointMax;

        /// <summary>
        /// Fixed denominator of the progress text, so stage 3 shows as "3/10" whatever the
        /// episode's real stage count.
        /// </summary>
        private int _iMaxStage = 10;

        void Start()
        {
            _btnEpisode = GetComponent<Button>();

            // Because the arrays are static, only the first instance to start builds them and
            // later instances reuse them.
            if (_LabelColor == null)
            {
                _LabelColor = new Color[3];
                _LabelColor[0] = Color.black;
                // Color is a struct, so setting alpha on the array element changes the stored
                // entry in place, giving black at 90% opacity.
                _LabelColor[0].a = 0.9f;
                _LabelColor[1] = new Color32(245, 164, 9, 255);
                _LabelColor[2] = Color.black;
                _LabelColor[2].a = 0.6f;
            }

            if (_SubLabelColor == null)
            {
                _SubLabelColor = new Color[3];
                _SubLabelColor[0] = new Color32(7, 62, 78, 255);
                _SubLabelColor[0].a = 0.9f;
                _SubLabelColor[1] = new Color32(232, 90, 25, 255);
                _SubLabelColor[2] = new Color32(7, 62, 78, 255);
                _SubLabelColor[2].a = 0.6f;
            }

            // The disabled label is given the lock string and the complete label the complete
            // string.
            disableLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.EpSelect_Lock);
            complateLabel.text = Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_Complete);
        }

        public void SetLabel(int main, int sub)
        {
            _epText.text = Singleton<TableManager>.instance.language.GetLanguage(main);
            subLabel.text = Singleton<TableManager>.instance.language.GetLanguage(sub);
        }

        /// <summary>
        /// A state not listed here leaves the entry unchanged. Only Lock hides the star panel; Ing
        /// and Complate differ only in which overlay shows.
        /// </summary>
        public void SetState(EEpiState state)
        {
            switch (state)
            {
                case EEpiState.Lock:
                {
                    // Turning off the Button component stops the entry responding to clicks while
                    // it is locked.
                    _btnEpisode.enabled = false;

                    subLabel.color = _SubLabelColor[2];
                    _epText.color = _LabelColor[2];

                    disableObj.SetActive(true);
                    ingObj.SetActive(false);
                    complateObj.SetActive(false);
                    starPointObj.SetActive(false);
                }
                break;
                case EEpiState.Ing:
                {
                    _btnEpisode.enabled = true;

                    subLabel.color = _SubLabelColor[0];
                    _epText.color = _LabelColor[0];

                    disableObj.SetActive(false);
                    ingObj.SetActive(true);
                    complateObj.SetActive(false);
                    starPointObj.SetActive(true);
                }
                break;
                case EEpiState.Complate:
                {
                    _btnEpisode.enabled = true;

                    subLabel.color = _SubLabelColor[0];
                    _epText.color = _LabelColor[0];

                    disableObj.SetActive(false);
                    ingObj.SetActive(false);
                    complateObj.SetActive(true);
                    starPointObj.SetActive(true);
                }
                break;
            }
        }

        public void SetStageInfo(int stage)
        {
            // For example, stage 4 gives "4/10".
            ingLabel.text = string.Format("{0}/{1}", stage, _iMaxStage);
        }

        /// <summary>
        /// The current and maximum stars go into separate Text fields, for example "7" and "30",
        /// with no combined format.
        /// </summary>
        public void SetStarInfo(int cur, int max)
        {
            starPointValue.text = cur.ToString();
            starPointMax.text = max.ToString();
        }
    }
}
