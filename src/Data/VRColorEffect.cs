/*
 * Runs a timed alpha fade of one color. Fade stores the color and alpha range and applies the
 * start alpha at once, then Update lerps toward the end alpha each frame until the time is spent.
 * The most recently awakened instance is published through _Instance.
 */
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Full-view color flash in VR (damage, failure): the color's alpha runs from a start to an
    /// end value (0..255) over a time, on this object's renderer if it has one.
    /// </summary>
    public class VRColorEffect : MonoBehaviour
    {
        public static VRColorEffect _Instance = null;

        private Color _color = Color.clear;
        private float _fAlphaSource = 0.0f;
        private float _fAlphaDest = 0.0f;
        private float _fTime = 0.0f;
        private float _fElapsedTime = 0.0f;
        private bool _bFade = false;

        void Awake()
        {
            _Instance = this;
        }

        void OnDestroy()
        {
            // The static is cleared only if it still points here, so a newer instance set in its
            // own Awake is kept.
            if (_Instance == this)
            {
                _Instance = null;
            }
        }

        public void Fade(Color color, float time, int alphaSource, int alphaDest)
        {
            _color = color;
            // Dividing by 255 maps byte alpha to Unity's 0..1 range: 128 becomes about 0.502.
            _fAlphaSource = alphaSource / 255.0f;
            _fAlphaDest = alphaDest / 255.0f;
            _fTime = time;
            _fElapsedTime = 0.0f;
            _bFade = true;
            ApplyColor(_fAlphaSource);
        }

        void Update()
        {
            if (!_bFade)
            {
                return;
            }

            _fElapsedTime += Time.deltaTime;
            // A time of 0 or less jumps to the end alpha on the first Update.
            float t = (_fTime > 0.0f) ? Mathf.Clamp01(_fElapsedTime / _fTime) : 1.0f;
            ApplyColor(Mathf.Lerp(_fAlphaSource, _fAlphaDest, t));
            if (t >= 1.0f)
            {
                _bFade = false;
            }
        }

        private void ApplyColor(float alpha)
        {
            _color.a = alpha;
            Renderer render = GetComponent<Renderer>();
            if (render != null)
            {
                render.material.color = _color;
            }
        }
    }
}
