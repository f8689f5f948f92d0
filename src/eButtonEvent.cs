/*
 * Declares three button events: OnClick (0), OnPress (1) and OnOver (2).
 */
using UnityEngine;

namespace TELRATO
{
    public enum eButtonEvent
    {
        OnClick,
        OnPress,
        OnOver
    }
}
