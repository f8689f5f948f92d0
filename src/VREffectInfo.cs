/*
 * Inspector test switches: ticking _bDamageTest or _bFailTest makes the next Update start one
 * screen colour fade through VRColorEffect, using the matching colour, duration and alpha range.
 * The flag is then cleared so the fade fires once.
 */
using UnityEngine;

// VR 컬러 이펙트 연출 조절

namespace TELRATO
{
    public class VREffectInfo : MonoBehaviour
    {

        public float _DEffectTime; // 이펙트 유지시간
        /// <summary>
        /// The range attributes limit these int alpha fields to 0-255 in the inspector.
        /// </summary>
        [Range(0.0f, 255.0f)]
        public int _DAlphaSource; // 시작 투명도 값
        [Range(0.0f, 255.0f)]
        public int _DAlphaDest; // 끝 투명도 값

        public float _FEffectTime; // 이펙트 유지시간
        [Range(0.0f, 255.0f)]
        public int _FAlphaSource; // 시작 투명도 값
        [Range(0.0f, 255.0f)]
        public int _FAlphaDest; // 끝 투명도 값

        public bool _bDamageTest = false;
        public bool _bFailTest = false;

        public Color _DamageColor = Color.clear;

        [Range(1, 100)]
        public int _DamageEfStartRatio = 1;

        public Color _FailColor = Color.clear;


        public float DamageShakeTime = 1.0f ; 
        public float DamageShakeIntensity = 15.0f;

        public float DeathShakeTime = 2.0f ; 
        public float DeathShakeIntensity = 15.0f;

        private void Update()
        {
            if (_bDamageTest)
            {
                _bDamageTest = false;
                VRColorEffect._Instance.Fade(_DamageColor, _DEffectTime, _DAlphaSource, _DAlphaDest);
            }

            if (_bFailTest)
            {
                _bFailTest = false;
                VRColorEffect._Instance.Fade(_FailColor, _FEffectTime, _FAlphaSource, _FAlphaDest);
            }
        }
    }
}
