/*
 * Plays the end-of-round banner. Init picks the win or defeat art and text and sets _iState to 1.
 * Update then spends two seconds widening the center image and typing out the result string, sets
 * state 2 to hold it, and hides the banner once three seconds have passed in total, setting state
 * 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class PvPCompleteDefeatUI : MonoBehaviour
    {
        public Image _imageComplete     = null;
        public Image _imageDefeat       = null;
        public Image _imageCenterBG     = null;
        public Image _imageCenterImage  = null;
        public Text _textCenter         = null;

        public Sprite _spriteCompleteBG     = null;
        public Sprite _spriteCompleteImage  = null;
        public Sprite _spriteDefeatBG       = null;
        public Sprite _spriteDefeatImage    = null;

        string _strComplete = "Stage Complete";
        string _strDefeat   = "Defeat";
        string _strResult   = string.Empty;

        public int _iState  = 0;
        /// <summary>
        /// Shared by both phases, so the hold ends three seconds after Init, one second after the
        /// reveal.
        /// </summary>
        float _fTime        = 0.0f;
        bool _bWin          = false;

        // Use this for initialization
        void Start()
        {
            SetActive(false);
        }

        public void Init(bool bWin)
        {
            SetActive(true);
            _iState = 1;

            _bWin = bWin;

            if (_bWin)
            {
                _imageComplete.enabled = true;
                _imageDefeat.enabled = false;

                _imageCenterBG.sprite = _spriteCompleteBG;
                _imageCenterImage.sprite = _spriteCompleteImage;

                _strResult = _strComplete;
            }
            else
            {
                _imageComplete.enabled = false;
                _imageDefeat.enabled = true;

                _imageCenterBG.sprite = _spriteDefeatBG;
                _imageCenterImage.sprite = _spriteDefeatImage;

                _strResult = _strDefeat;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (_iState == 1)
            {
                _fTime += Time.deltaTime;
                if (_fTime <= 2.0f)
                {
                    // Example at 1 second: the ratio is 0.5 and the width is 550 * 0.5 + 20 = 295,
                    // so the 6-character "Defeat" shows its first 3 characters.
                    float fRatio = _fTime / 2.0f;

                    float fX = 550.0f * fRatio + 20.0f;
                    Vector2 v2Size = _imageCenterImage.rectTransform.sizeDelta;
                    v2Size.x = fX;
                    _imageCenterImage.rectTransform.sizeDelta = v2Size;

                    int iLen = (int)(_strResult.Length * fRatio);
                    _textCenter.text = _strResult.Substring(0, iLen);
                }
                else
                {
                    // Past two seconds, the final width of 570 (550 + 20) and the full string are
                    // set exactly, since the last reveal frame can stop short of them.
                    _iState = 2;

                    Vector2 v2Size = _imageCenterImage.rectTransform.sizeDelta;
                    v2Size.x = 570.0f;
                    _imageCenterImage.rectTransform.sizeDelta = v2Size;

                    _textCenter.text = _strResult;
                }
            }
            else
            {
                _fTime += Time.deltaTime;
                if (_fTime >= 3.0f)
                {
                    _iState = 3;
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
