/*
 * Declares price kinds and EPPType; GoldNDollar (12) and GoldOrDollar (21) are not bitwise
 * combinations, since Gold | Dollar would be 3.
 */
using UnityEngine;
using TELRATO.Contents;
using TELRATO;


namespace TELRATO
{
    public enum EPriceKind
    {
        NonLimit = 0, // 제한 없음
        Gold = 1, // 골드
        Dollar = 2, // 달러
        GoldNDollar = 12,
        GoldOrDollar = 21,
    }

    public enum EPPType
    {
        eSky,
        eGround,
    }
}
