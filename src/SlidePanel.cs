/*
 * Fades and slides a UI panel. Initialize collects the Image and Text components under the object
 * and records each one's alpha in a list at the same index. UpdateEffect, UpdateSlide and
 * ResetAlpha then write each alpha as a multiple of that recorded value or as the value itself,
 * and UpdateSlide also sets the horizontal position. Initialize has to run before the others,
 * because until it runs the component arrays are null and every update skips its loops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class SlidePanel : MonoBehaviour
    {
        private Image[] _Imgs;
        private Text[] _Texts;
        private List<float> _OriImgAlpha = new List<float>();
        private List<float> _OriTextAlpha = new List<float>();

        /// <summary>
        /// GetComponentsInChildren without arguments finds components on this object and on its
        /// active descendants. Alphas are read as they are at the moment of the call, so calling
        /// this while the panel is faded makes the faded value the new baseline.
        /// </summary>
        public virtual void Initialize()
        {
            _Imgs = gameObject.GetComponentsInChildren<Image>();
            _Texts = gameObject.GetComponentsInChildren<Text>();

            _OriImgAlpha.Clear();
            if (_Imgs != null)
            {
                for(int i = 0; i < _Imgs.Length; ++i)
                {
                    var col = _Imgs[i].color;
                    _OriImgAlpha.Add(col.a);
                }
            }
            _OriTextAlpha.Clear();
            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    var col = _Texts[i].color;
                    _OriTextAlpha.Add(col.a);
                }
            }
        }

        public virtual void SetActive(bool active)
        {
            if (gameObject.activeSelf != active)
            {
                gameObject.SetActive(active);
            }
        }


        /// <summary>
        /// colorDelta scales the recorded alpha rather than replacing it. A recorded 0.8 with
        /// colorDelta 0.5 gives 0.4, a colorDelta of 1 restores 0.8 and 0 hides the element. The
        /// null checks skip components destroyed since Initialize.
        /// </summary>
        public virtual void UpdateEffect(float colorDelta)
        {
            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    if (_Imgs[i] != null)
                    {
                        Color col = _Imgs[i].color;
                        col.a = colorDelta * _OriImgAlpha[i];
                        _Imgs[i].color = col;
                    }
                }
            }

            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color col = _Texts[i].color;
                        col.a = colorDelta * _OriTextAlpha[i];
                        _Texts[i].color = col;
                    }
                }
            }
        }

        /// <summary>
        /// Sets x outright instead of adding to it, and keeps y and z. With moveDelta 300 the panel
        /// goes to x = 300 when sliding out and to x = -300 otherwise, and the alpha is scaled the
        /// same way as in UpdateEffect.
        /// </summary>
        public void UpdateSlide(float moveDelta, float colorDelta, bool slideOut)
        {
            Vector3 pos = transform.localPosition;
            if (slideOut)
            {
                pos.x = moveDelta;
            }
            else
            {
                pos.x = -moveDelta;
            }
            transform.localPosition = pos;

            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    if (_Imgs[i] != null)
                    {
                        Color col = _Imgs[i].color;
                        col.a = colorDelta * _OriImgAlpha[i];
                        _Imgs[i].color = col;
                    }
                }
            }

            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color col = _Texts[i].color;
                        col.a = colorDelta * _OriTextAlpha[i];
                        _Texts[i].color = col;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the recorded alphas back unscaled, which matches UpdateEffect with colorDelta 1.
        /// </summary>
        public void ResetAlpha()
        {
            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    if (_Imgs[i] != null)
                    {
                        Color col = _Imgs[i].color;
                        col.a = _OriImgAlpha[i];
                        _Imgs[i].color = col;

                    }
                }
            }

            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color col = _Texts[i].color;
                        col.a = _OriTextAlpha[i];
                        _Texts[i].color = col;
                    }
                }
            }

        }

    }
}
