/*
 * Animated experience bar. SetExpGauge stores the max and current values, stops any running sound
 * and animation, then animates the fill from the previous to the current percentage while a
 * looping gauge sound plays. SetAddExp previews extra experience on a second image and in the
 * percent text. The stored _percentAddExp is also added into the percent text during and after the
 * animation. ShowGauge hides the panel by moving it away rather than deactivating it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipExpGauge : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Image _currentExpImage;
            public Image _addExpImage;
            public Text _percentText;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        private int _maxExp;
        /// <summary>
        /// _maxExp and _currentExp are kept from SetExpGauge so that SetAddExp can stack its
        /// preview on top of them.
        /// </summary>
        private int _currentExp;

        /// <summary>
        /// Fraction of max experience from the last SetAddExp call; GaugeProgress adds it to the
        /// percent text.
        /// </summary>
        private float _percentAddExp;

        private Coroutine _currentCoroutine;

        private StopWatchTimer _timer = new StopWatchTimer();

        private SoundSource effectSound;

        public void SetExpGauge(int maxExp, int prevExp, int currentExp)
        {
            _maxExp = maxExp;
            _currentExp = currentExp;

            float percentCurrentExp = 0;
            float percentPreExp = 0;
            
            // Stops the previous sound and coroutine first, so repeated calls never stack loops or
            // let two animations fight over the fill.
            StopSound();

            if (_currentCoroutine != null)
            {
                StopCoroutine(_currentCoroutine);
            }

            // When currentExp is 0 both percentages stay 0, and the else branch below sets an
            // empty bar with "0%".
            if(currentExp != 0)
            {
                // Example: maxExp 200, prevExp 50 and currentExp 150 give 0.25 and 0.75, so the
                // bar animates from a quarter to three quarters.
                percentCurrentExp = (float)currentExp / (float)maxExp;
                percentPreExp = (float)prevExp / (float)maxExp;
            }

            if (percentCurrentExp != 0)
            {
                // StartCoroutine needs an active object; when the panel is inactive nothing is
                // started and the bar keeps its old fill.
                if (this.gameObject.activeInHierarchy)
                {
                    // The same timer drives the coroutine's loop and its progress weight.
                    _timer.Start(1);
                    effectSound = Singleton<SoundManager>.instance.Play("sound_FE_Common_GaugeBarSoundEffect_v1", EAudioGroup.Sound, true, false);
                    _currentCoroutine = StartCoroutine(GaugeProgress(percentPreExp, percentCurrentExp));
                }
   
            }
            else
            {
                _inspactor._currentExpImage.fillAmount = percentCurrentExp;
                _inspactor._percentText.text = "0%";
            }
        }

        public void StopSound()
        {
            if(effectSound != null)
            {
                effectSound.StopAndRelease();
                effectSound = null;
            }
        }

        private IEnumerator GaugeProgress(float startPercent, float percentExp)
        {
            float allPercentExp = 0;

            while (!_timer.IsTimedOut())
            {
                // The fill moves linearly with the timer weight: at weight 0.5 from 0.25 to 0.75
                // it shows 0.5.
                _inspactor._currentExpImage.fillAmount = startPercent + (percentExp - startPercent) * _timer.GetProgressWeight();

                allPercentExp = Mathf.Clamp(percentExp + _percentAddExp, 0, 1);
                // The text counts up from 0 to the total, not from the start value. With 0.75
                // current, 0.1 added and weight 0.5 it shows 42%, and the total is clamped at
                // 100%.
                _inspactor._percentText.text = ((int)(allPercentExp * 100f * _timer.GetProgressWeight())).ToString() + "%";

                yield return new WaitForSeconds(0.01f);
            }
            // After the timer ends, the exact final values are set, because the last loop step may
            // have run at a weight below 1.
            _inspactor._currentExpImage.fillAmount = percentExp;

            allPercentExp = Mathf.Clamp(percentExp + _percentAddExp, 0, 1);
            _inspactor._percentText.text = ((int)(allPercentExp * 100f)).ToString() + "%";

            // Clearing the handle tells SetExpGauge that nothing is left to stop.
            _currentCoroutine = null;

            StopSound();
        }

        /// <summary>
        /// Draws the add image as current plus added, e.g. 150 of 200 plus 40 gives 0.75 + 0.2 =
        /// 0.95 and "95%".
        /// </summary>
        public void SetAddExp(int addExp)
        {
            float percentCurrentExp = 0;

            if (_maxExp == 0)
            {
                percentCurrentExp = 0;
            }
            else
            {
                percentCurrentExp = (float)_currentExp / (float)_maxExp;
            }

            if (addExp == 0)
            {
                _percentAddExp = 0;
            }
            else
            {
                _percentAddExp = (float)addExp / (float)_maxExp;
            }

            _inspactor._addExpImage.fillAmount = _percentAddExp + percentCurrentExp;

            int allPercent = (int)(_percentAddExp * 100f + percentCurrentExp * 100f);

            // The text is capped at 100, e.g. 90% current plus 30% added shows 100%; Unity clamps
            // the image fill to 0..1 itself.
            if (allPercent > 100)
            {
                allPercent = 100;
            }

            _inspactor._percentText.text = allPercent.ToString() + "%";
        }

        /// <summary>
        /// Hiding by moving to (1000, 1000) keeps the object active, so coroutines and the
        /// activeInHierarchy check in SetExpGauge still work.
        /// </summary>
        public void ShowGauge(bool isShow)
        {
            if (isShow)
            {
                GetComponent<RectTransform>().localPosition = Vector2.zero;
            }
            else
            {
                GetComponent<RectTransform>().localPosition = new Vector2(1000, 1000);
            }
        }
        
    }
}
