/*
 * Selects a starting button for the current lobby mode when enabled: the mode's enum value indexes
 * _firstSelectList, and a coroutine waits until that button is active and enabled before selecting
 * it. A lazily found static instance is exposed and cleared on destroy.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace TELRATO {
    public class ButtonNavigation : MonoBehaviour {
        private static ButtonNavigation _Instance;
        /// <summary>
        /// Needs a slot for every EGameMode value used; a null slot skips selection.
        /// </summary>
        public Button[] _firstSelectList = new Button[17];

        public void ChangeButtonNavigation(EGameMode mode) {
            if (_firstSelectList[(int)mode] == null) {
                return;
            }

            StartCoroutine(EnableButton(mode));
        }

        IEnumerator EnableButton(EGameMode mode) {
            int i = (int)mode;

            while (true) {
                if (_firstSelectList[i].isActiveAndEnabled == true) {
                    _firstSelectList[i].enabled = false;
                    _firstSelectList[i].enabled = true;
                    _firstSelectList[i].Select();
                    break;
                }

                // Checks again once a second for as long as the button stays inactive.
                yield return new WaitForSeconds(1.0f);
            }
        }

        void OnEnable() {
            ChangeButtonNavigation(TSingleton<ContentsManager>.instance._tmpLobbyUI._mode);
        }

        public static ButtonNavigation instance {
            get {
                if (null == _Instance) {
                    _Instance = FindObjectOfType<ButtonNavigation>();
                }
                
                return _Instance;
            }
        }

        private void OnDestroy()
        {
            _Instance = null;
        }
    }
}
