/*
 * Declares language, mode, shake-effect and vibration enums; in ELanguage, Default aliases English
 * (2).
 */
using UnityEngine;
using TELRATO;

namespace TELRATO
{
    public enum ELanguage
    {
        Korean = 1,
        English,
        Japanese,
        ChineseSimplified,  // 간체
        ChineseTraditional, // 번체

        Default = English,
    }

    public enum EKindOfMode
    {
        campaign,
        pvp
    }

    public enum EShakeEffectType
    {
        DecreaseTime,
        Loop,
        Sin,
    }

    public enum EVibrationType
    {
        Mobile  = 1,
        GamePad = 2,
        /// <summary>
        /// Both is 3, which equals Mobile | GamePad.
        /// </summary>
        Both    = 3,
    }
}
