/*
 * Keeps an Image's width equal to a Text's preferred width plus 50 units of padding, resizing only
 * when that width changes.
 */
using TELRATO;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    [System.Serializable]
    public class Inspector {
        //참조 및 타겟
        public Image targetImage;
        public Text baseText;
    }

    public class AutoSizeImage : MonoBehaviour {
        /// <summary>
        /// Starts at 0, so the first frame with any nonzero preferred width applies the size.
        /// </summary>
        float lastSizeX;
        [SerializeField]
        private Inspector _inspector = new Inspector();

        // Update is called once per frame
        void Update() {
            if (_inspector.baseText.preferredWidth != lastSizeX) {
                _inspector.targetImage.rectTransform.sizeDelta = new Vector2(_inspector.baseText.preferredWidth + 50, _inspector.targetImage.rectTransform.sizeDelta.y);
                lastSizeX = _inspector.baseText.preferredWidth;
            }
        }
    }
}
