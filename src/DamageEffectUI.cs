/*
 * Shows a damage Image at full opacity through StartFade and fades it out in Update; Disable hides
 * it at once and resets the fade state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO {
    public class DamageEffectUI : MonoBehaviour {
        public Image damageUI;

        float _elapsedTime;
        float _alpha;
        float _Time = 2f;   // 2초동안

        // Use this for initialization
        void Start () {
            damageUI.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        }
	
        // Update is called once per frame
        void Update () {
            if (damageUI.enabled) {
	            _elapsedTime += Time.deltaTime;
                if (_elapsedTime < _Time) {
                    // Alpha drops by deltaTime / 2 each frame, so from 1 it reaches 0 after about
                    // two seconds, for example 0.5 after one second.
                    _alpha -= Time.deltaTime / _Time;
                    // At zero the image is disabled, which stops further updates until StartFade.
                    if (_alpha < 0.0f) {
                        _alpha = 0.0f;
                        damageUI.enabled = false;
                    }

                    damageUI.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
                }
            }
        }

        public void StartFade() {
            _elapsedTime = 0.0f;
            damageUI.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            _alpha = 1.0f;
            if (damageUI != null) {
                damageUI.enabled = true;
            }
        }

        public void Disable() {
            _elapsedTime = 0.0f;
            _alpha = 0.0f;
            if (damageUI != null)
                damageUI.enabled = false;
            
            damageUI.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
        }
    }
}
