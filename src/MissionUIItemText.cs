/*
 * Displays one mission text line, optionally with a name and an HP bar. The text-only overload
 * hides the name and bar and caches the text's preferred size for layout. The HP overload shows
 * the name and bar. Effect flips the text's visibility for blinking.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------------------------------------
// class
//-----------------------------------------------------------------------------
namespace TELRATO
{
    public class MissionUIItemText : MonoBehaviour
    {
        //-----------------------------------------------------------------------------
        // public (inspector)
        //-----------------------------------------------------------------------------
        public RectTransform _rtf;
        public Text _text;
        public Text _textName;
        public Image _fgImage;
        public Image _bgImage;
        public float _fWidth;
        public float _fHeight;
        private bool _bEffect;

        //-----------------------------------------------------------------------------
        // public method
        //-----------------------------------------------------------------------------
        public void SetMissionText(string strText, bool bEffect=false)
        {
            if (null == _text)
            {
                return;
            }

            // Re-enables text hidden by Effect, unless the caller passes bEffect.
            if (!bEffect && !_text.enabled)
            {
                _text.enabled = true;
            }

            // When the text is unchanged, the method returns before updating the size cache and
            // before hiding the name and bar.
            if (_text.text.Equals(strText))
            {
                return;
            }
            _text.text = strText;
            _fWidth = _text.preferredWidth;
            _fHeight = _text.preferredHeight;

            _textName.enabled = false;
            _fgImage.enabled = false;
            _bgImage.enabled = false;
        }
        
        public void SetMissionText(string strText, string strName , float fRatioHP)
        {
            // The fill is set before the equality check, so the bar follows HP on every call. This
            // overload leaves _fWidth and _fHeight unchanged.
            _fgImage.fillAmount = fRatioHP;

            if (_text.text.Equals(strText) && _textName.text.Equals(strName))
            {
                return;
            }
            _text.text = strText;
            _textName.text = strName;

            _textName.enabled = true;
            _fgImage.enabled = true;
            _bgImage.enabled = true;
        }

        public void Effect()
        {
            // Each call inverts the text's visibility, so two calls restore it.
            _bEffect = !_bEffect;
            if (_bEffect)
            {
                _text.enabled = false;
            }
            else
            {
                _text.enabled = true;
            }
        }
    }
}
