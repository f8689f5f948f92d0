/*
 * Plays the "match begins" intro, and nothing starts until Init sets _iState to 1. Update then
 * spends two seconds shrinking the left and right bars from 640 to 440 wide while typing out the
 * caption. It then sets the final sizes and text, and hides the panel once three seconds have
 * passed in total.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PvPMatchBeginsUI : MonoBehaviour
    {
        public RectTransform _rtfLeft   = null;
        public RectTransform _rtfRight  = null;
        public Text _textMatchBegins    = null;

        public Image _imageBG1  = null;
        public Text _text1      = null;

        public Image _imageBG2  = null;
        public Text _text2      = null;

        public int _iState  = 0;
        float _fTime        = 0.0f;

        string _strMatchBegins = "Match Begins";

        void Start()
        {

        }

        public void Init()
        {
            _iState = 1;
        }

        // Update is called once per frame
        void Update()
        {
            if (_iState == 1)
            {
                _fTime += Time.deltaTime;
                if (_fTime <= 2.0f)
                {
                    float fRatio = _fTime / 2.0f;

                    // Width is 640 - 200 * ratio; at 1 second the ratio of 0.5 gives 540, with 6
                    // of the 12 caption characters shown.
                    float fX = 200.0f - 200.0f * fRatio + 440.0f;
                    Vector2 v2Size = _rtfLeft.sizeDelta;
                    v2Size.x = fX;
                    _rtfLeft.sizeDelta = v2Size;

                    // The right bar takes the same size vector as the left, height included.
                    _rtfRight.sizeDelta = v2Size;

                    int iLen = (int)(_strMatchBegins.Length * fRatio);
                    _textMatchBegins.text = _strMatchBegins.Substring(0, iLen);
                }
                else
                {
                    _iState = 2;

                    Vector2 v2Size = _rtfLeft.sizeDelta;
                    v2Size.x = 440.0f;
                    _rtfLeft.sizeDelta = v2Size;

                    _rtfRight.sizeDelta = v2Size;

                    _textMatchBegins.text = _strMatchBegins;
                }
            }
            else if (_iState == 2)
            {
                _fTime += Time.deltaTime;
                if (_fTime >= 3.0f)
                {
                    SetActive(false);
                }
            }
        }

        public void SetActive(bool bActive)
        {
            if (gameObject.activeSelf != bActive)
            {
                gameObject.SetActive(bActive);
            }
        }
    }
}
