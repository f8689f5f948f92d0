/*
 * Drives one active-skill gauge on screen. Init picks the skill's icon from its type and shows its
 * recharge count. SetState fades the background, progress and icon between dim and full opacity,
 * and SetRate sets how full the progress image is. A count of -1 hides the count text instead of
 * showing a number. Switching to the fill state starts the attached animation if there is one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace TELRATO
{
    public class Gauge_ActiveSkill : MonoBehaviour
    {
        private const int Unlimited = -1;

        [SerializeField]
        protected Sprite[] _skillIcons = null;

        [SerializeField]
        protected SkillImage _bg = null;
        [SerializeField]
        protected SkillImage _progress = null;
        [SerializeField]
        protected SkillImage _icon = null;
        [SerializeField]
        protected Text _LimitCount = null;

        private int _count = 0;

        private AnimationEventer _animationEventer = null;

        protected int _prevState;

        static Dictionary<string, int> bgt;

        public void Init(PlayerUnitSkillData skillTableData)
        {
            // Only these five skill types set an icon; any other type keeps the current sprite.
            // _skillIcons must hold at least six sprites, since index 5 is used.
            switch (skillTableData.SkillType)
            {
                case "Flare":
                    _icon.sprite = _skillIcons[5];
                    break;
                case "EMP":
                    _icon.sprite = _skillIcons[3];
                    break;
                case "Bomber":
                    _icon.sprite = _skillIcons[0];
                    break;
                case "Shield":
                    _icon.sprite = _skillIcons[1];
                    break;
                case "DroneSpawn":
                    _icon.sprite = _skillIcons[4];
                    break;
            }

            _count = skillTableData.RechargeCount;

            _animationEventer = GetComponent<AnimationEventer>();
            if (_animationEventer != null)
            {
                _animationEventer._onAnimationEventAction = OnEndAnimation;
            }

            SetCount(_count);
        }

        public void SetState(int state)
        {
            // Repeated calls with the same state do nothing, so the fill animation starts only on
            // a change into state 3; _prevState starts at 0, so the first call with a state from 1
            // to 3 applies.
            if (_prevState == state)
            {
                return;
            }

            switch (state)
            {
                case 1: // disable
                    SetAlpha(_bg, 0.1f);
                    SetAlpha(_progress, 0.1f);
                    SetAlpha(_icon, 0.1f);
                    break;
                case 2: // empty
                    SetAlpha(_bg, 0.1f);
                    SetAlpha(_progress, 0.1f);
                    SetAlpha(_icon, 0.1f);
                    break;
                case 3: // fill
                    SetAlpha(_bg, 1.0f);
                    SetAlpha(_progress, 1.0f);
                    SetAlpha(_icon, 1.0f);
                    OnStartAnimation();
                    break;
            }

            _prevState = state;
        }

        public void SetCount(int count)
        {
            if (count == Unlimited)
            {
                // 무제한
                _LimitCount.gameObject.SetActive(false);
            }
            else
            {
                // 제한
                _LimitCount.text = count.ToString();
            }
        }

        public void SetRate(float rate)
        {
            // The rate goes straight into fillAmount, so 0 is empty and 1 is full.
            _progress.fillAmount = rate;
        }

        protected void SetAlpha(SkillImage img, float alpha)
        {
            // The new alpha is applied through SetCustomColor only when it differs, keeping the
            // current RGB.
            if (img.color.a != alpha)
            {
                img.SetCustomColor(new Color(img.color.r, img.color.g, img.color.b, alpha));
            }
        }

        public void OnStartAnimation()
        {
            if (_animationEventer != null)
            {
                _animationEventer.OnStart(0f);
            }
        }

        public void OnEndAnimation()
        {
        }
    }
}
