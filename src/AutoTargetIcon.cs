using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class AutoTargetIcon : MonoBehaviour {
        public Image[] _ImageType;

        AutoTargetData _autotargetData;

        // Update is called once per frame
        void Update() {
        }
    
        void Clear() {
            for (int i = 0, iMax = _ImageType.Length; i < iMax; ++i) {
                if (_ImageType[i].gameObject.activeSelf == true) {
                    _ImageType[i].gameObject.SetActive(false);
                }
            }
            _autotargetData = null;
        }

        public void SetAutotargetItem(AutoTargetData autotargetdata) {
            Clear();

            _autotargetData = autotargetdata;
            Image img = null;

            // Reads exactly three type flags; a nonzero flag at index i shows _ImageType[i].
            int[] iTypes = _autotargetData.AutoTargetTypes;
            for (int i = 0; i < 3; ++i) {
                // Needs at least three entries and at least three images, or indexing
                // throws.
                if (iTypes[i] == 0) continue;
                img = _ImageType[i];
                img.gameObject.SetActive(true);
            }
        }
    }
}
