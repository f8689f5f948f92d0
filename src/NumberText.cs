/*
 * Shows an integer with thousands grouping and can count it toward a target while a coin sound
 * from UIManager plays. Number sets the value at once; the Animation overloads start the sound and
 * the count, and Update interpolates, stops the sound at the end and runs the optional end
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace TELRATO {
    public class NumberText : MonoBehaviour {
        Text _this;

        int _number;
        float _accumTime = 0.0f;
        float _maxTime = 1.0f;

        bool _updateMotion = false;

        int _startnumber = 0;
        int _targetnumber = 0;

        Action _endAction;

        private void Awake() {
            _this = GetComponent<Text>();
        }

        private void Update() {
            if (_this == null) {
                // Without a Text component the sound is stopped every frame and nothing else runs.
                UIManager.instance._uiResources._coin.Stop();
                return;
            }

            if(_updateMotion == false) {
                return;
            }

            _accumTime += Time.deltaTime;
            if(_accumTime > _maxTime) {
                _accumTime = _maxTime;
                _updateMotion = false;
                UIManager.instance._uiResources._coin.Stop();

                if(_endAction != null) {
                    _endAction();
                }
            }

            // The cast truncates; from 100 to 1100 over 1 s, after 0.25 s this gives 350, and 1100
            // shows as "1,100" with the current culture's separator.
            _number = _startnumber + (int)((_targetnumber - _startnumber) * (_accumTime / _maxTime));

            _this.text = string.Format("{0:##,##0}", _number);
        }

        public void OnDisable() {
            if(UIManager.instance._uiResources._coin.isPlaying)
            {
                // Stops the sound only if this counter was mid-count; the count stays pending and
                // resumes, without sound, when the object is enabled again.
                if(_updateMotion)
                {
                    UIManager.instance._uiResources._coin.Stop();
                }
            }
        }

        public void Number(int number) {
            _number = number;
            _targetnumber = _number;

            if(_this != null && _this.text != null) {
                _this.text = string.Format("{0:##,##0}", number);
            }
        }

        /// <summary>
        /// Counts from the stored _startnumber, which only the two-number overload sets, not from
        /// the displayed value.
        /// </summary>
        public void Animation(int targetnumber, float maxTime = 1.0f) {
            UIManager.instance._uiResources._coin.Play();

            _updateMotion = true;
            _accumTime = 0.0f;

            _maxTime = maxTime;

            _targetnumber = targetnumber;
        }

        public void Animation(int startnumber, int targetnumber, float maxTime = 1.0f) {
            UIManager.instance._uiResources._coin.Play();

            _updateMotion = true;
            _accumTime = 0.0f;

            _maxTime = maxTime;

            _targetnumber = targetnumber;
            _startnumber = startnumber;
        }

        /// <summary>
        /// Each call replaces _endAction, so calling with no argument clears an earlier callback.
        /// </summary>
        public void Animation(Action endAction = null) {
            UIManager.instance._uiResources._coin.Play();

            _endAction = endAction;
            _updateMotion = true;
            _accumTime = 0.0f;
        }
    }
}
