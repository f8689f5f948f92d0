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

            // Reads exactly three types, each 1-based into _ImageType; type 1 shows _ImageType[0].
            int[] iTypes = _autotargetData.AutoTargetTypes;
            for (int i = 0; i < 3; ++i) {
                // Needs at least three entries, each between 1 and _ImageType.Length, or indexing
                // throws.
                img = _ImageType[iTypes[i  ] -1];
                img.gameObject.SetActive(true);
            }
        }
    }
}
