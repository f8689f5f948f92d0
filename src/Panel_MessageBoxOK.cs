/*
 * Drives a message dialog that shows either one OK button or a yes/no pair, with its text in a
 * plain layout or beside an icon. Awake wires every button first to the click sound and then to
 * _onOk or _onYesNo, so callers assign those fields and call Message plus one of the two type
 * methods. Both text fields receive the same string, so switching layout later needs no new
 * Message call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_MessageBoxOK : TELRATO.UI.Panel
    {
        /// <summary>
        /// Holds the scene references; the text-only and with-image parts are alternatives that the
        /// type methods enable as opposite pairs.
        /// </summary>
        [Serializable]
        public class Inspactor
        {
            [Header("[TextOnly]")]
            public Text _descText;
            public Image _textBG;

            [Header("[WithImage]")]
            public Text _descImage;
            public Image _imageBG;
            public Image _spriteIconBG;


            [Header("Public")]
            public Image _imageSprite;
            public Button _ok;

            public Button _yes;
            public Button _no;
        }

        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        #region Action
        public Action _onOk = null;
        public Action<bool> _onYesNo = null;
        #endregion

        #region LifeCycle
        public override void Awake()
        {
            base.Awake();

            // Sound listeners are added before the action listeners, and Unity runs listeners in
            // the order added, so the sound is played first on each click.
            _inspactor._ok.onClick.AddListener(OnClickSound);
            _inspactor._yes.onClick.AddListener(OnClickSound);
            _inspactor._no.onClick.AddListener(OnClickSound);

            _inspactor._ok.onClick.AddListener(OnOk);
            // Each lambda binds a fixed result, so yes passes true and no passes false to the same
            // handler.
            _inspactor._yes.onClick.AddListener(() => { OnYesNo(true); });
            _inspactor._no.onClick.AddListener(() => { OnYesNo(false); });
        }
        #endregion
        public void Message(string desc)
        {
            // Writes both labels so whichever layout a type method enables already holds the text,
            // whatever order Message and the type method are called in.
            _inspactor._descImage.text = desc;
            _inspactor._descText.text = desc;
        }

        public void MessageBoxOKType(Sprite sprite = null)
        {
            _inspactor._ok.gameObject.SetActive(true);
            _inspactor._yes.gameObject.SetActive(false);
            _inspactor._no.gameObject.SetActive(false);

            if (sprite != null )
            {
                // Here the icon image is enabled with its sprite and size set, like the yes/no
                // variant.
                _inspactor._imageSprite.enabled = true;
                _inspactor._imageSprite.sprite = sprite;
                // SetNativeSize resizes the icon to the sprite's own pixel size, which SetOffset
                // later copies to the icon background.
                _inspactor._imageSprite.SetNativeSize();

                _inspactor._imageBG.enabled = true;
                _inspactor._textBG.enabled = false;
                _inspactor._descImage.enabled = true;
                _inspactor._descText.enabled = false;
            }
            else
            {
                // Without a sprite the old icon is cleared as well as hidden, so it can't reappear
                // in a later message.
                _inspactor._imageSprite.sprite = null;
                _inspactor._imageSprite.enabled = false;
                _inspactor._imageBG.enabled = false;
                _inspactor._textBG.enabled = true;
                _inspactor._descImage.enabled = false;
                _inspactor._descText.enabled = true;
            }
        }

        public void MessageBoxYesNoType(Sprite sprite = null)
        {
            _inspactor._ok.gameObject.SetActive(false);
            _inspactor._yes.gameObject.SetActive(true);
            _inspactor._no.gameObject.SetActive(true);

            if (sprite != null)
            {
                _inspactor._imageSprite.enabled = true;
                _inspactor._imageSprite.sprite = sprite;
                _inspactor._imageSprite.SetNativeSize();

                _inspactor._imageBG.enabled = true;
                _inspactor._textBG.enabled = false;
                _inspactor._descImage.enabled = true;
                _inspactor._descText.enabled = false;
            }
            else
            {
                _inspactor._imageSprite.sprite = null;
                _inspactor._imageSprite.enabled = false;
                _inspactor._imageBG.enabled = false;
                _inspactor._textBG.enabled = true;
                _inspactor._descImage.enabled = false;
                _inspactor._descText.enabled = true;
            }
        }

        /// <summary>
        /// Sizes the icon background to the icon's current size, or to zero when there is no
        /// sprite; call it after a type method so SetNativeSize has already run.
        /// </summary>
        public void SetOffset(Sprite sprite)
        {
            if (sprite != null)
            {
                _inspactor._spriteIconBG.rectTransform.sizeDelta = _inspactor._imageSprite.rectTransform.sizeDelta;
            }
            else
            {
                _inspactor._spriteIconBG.rectTransform.sizeDelta = Vector2.zero;
            }
        }

        #region Button
        private void OnOk()
        {
            // A missing action is skipped, so the click then only plays the sound.
            if (_onOk != null)
                _onOk();
        }
        private void OnYesNo(bool result)
        {
            if (_onYesNo != null)
                _onYesNo(result);
        }
        #endregion
    }
}
