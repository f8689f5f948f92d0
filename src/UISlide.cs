/*
 * Fades and slides a UI subtree by scaling the alpha of each child Image and Text against the
 * alpha it had at Awake. Awake caches the graphics and their starting alphas in index-aligned
 * lists. UpdateEffect and UpdateSlide multiply those stored alphas by a 0-to-1 factor, and
 * UpdateSlide also sets the local x offset. ResetAlpha restores the cached values. Awake must run
 * before any update call, because the loops read the alpha lists at the same positions as the
 * component arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace TELRATO
{
    public class UISlide : MonoBehaviour
    {
        private Image[] _Imgs = null;
        private Text[] _Texts = null;

        /// <summary>
        /// Entry i holds the alpha _Imgs[i] had at Awake, so each factor scales from the authored
        /// value instead of compounding frame after frame.
        /// </summary>
        private List<float> _OriImgAlpha = new List<float>();
        private List<float> _OriTextAlpha = new List<float>();

        public void Awake()
        {
            // Includes graphics on this object itself as well as its children, gathered once;
            // inactive children are skipped by this call, and graphics added later are never
            // faded.
            _Imgs = gameObject.GetComponentsInChildren<Image>();
            _Texts = gameObject.GetComponentsInChildren<Text>();

            _OriImgAlpha.Clear();
            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    Color color = _Imgs[i].color;
                    _OriImgAlpha.Add(color.a);
                }
            }
            _OriTextAlpha.Clear();
            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    Color color = _Texts[i].color;
                    _OriTextAlpha.Add(color.a);
                }
            }
        }

        /// <summary>
        /// Skips the call when the requested state already matches activeSelf.
        /// </summary>
        public virtual void SetActive(bool active)
        {
            if (active != gameObject.activeSelf)
            {
                gameObject.SetActive(active);
            }
        }

        public void UpdateEffect(float colorDelta)
        {
            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    // The Unity null check skips graphics destroyed since Awake without breaking
                    // the index pairing with _OriImgAlpha.
                    if (_Imgs[i] != null)
                    {
                        Color color = _Imgs[i].color;
                        // Example: a stored alpha of 0.8 with colorDelta 0.5 gives 0.4; colorDelta
                        // 0 hides the graphic and 1 restores it.
                        color.a = colorDelta * _OriImgAlpha[i];
                        _Imgs[i].color = color;
                    }
                }
            }
            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color color = _Texts[i].color;
                        color.a = colorDelta * _OriTextAlpha[i];
                        _Texts[i].color = color;
                    }
                }
            }
        }

        public void UpdateSlide(float moveDelta, float colorDelta, bool slideOut)
        {
            Vector3 localPos = transform.localPosition;
            // The x position is set outright, not added: slideOut places the object at +moveDelta
            // and otherwise at -moveDelta, keeping y and z.
            if (slideOut)
                localPos.x = moveDelta;
            else
                localPos.x = -moveDelta;
            transform.localPosition = localPos;

            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    if (_Imgs[i] != null)
                    {
                        Color color = _Imgs[i].color;
                        color.a = colorDelta * _OriImgAlpha[i];
                        _Imgs[i].color = color;
                    }
                }
            }
            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color color = _Texts[i].color;
                        color.a = colorDelta * _OriTextAlpha[i];
                        _Texts[i].color = color;
                    }
                }
            }
        }

        /// <summary>
        /// Gives every cached graphic back the alpha it had at Awake, the same result as
        /// UpdateEffect(1).
        /// </summary>
        public void ResetAlpha()
        {
            if (_Imgs != null)
            {
                for (int i = 0; i < _Imgs.Length; ++i)
                {
                    if (_Imgs[i] != null)
                    {
                        Color color = _Imgs[i].color;
                        color.a = _OriImgAlpha[i];
                        _Imgs[i].color = color;
                    }
                }
            }
            if (_Texts != null)
            {
                for (int i = 0; i < _Texts.Length; ++i)
                {
                    if (_Texts[i] != null)
                    {
                        Color color = _Texts[i].color;
                        color.a = _OriTextAlpha[i];
                        _Texts[i].color = color;
                    }
                }
            }
        }

    }
}
