/*
 * Declares a gunship-selection callback delegate that takes an index, plus enums for login
 * animation steps, popup button sets, swipe direction and line style.
 */
using UnityEngine;
using TELRATO;

namespace TELRATO
{
    public delegate void SeleteGunship(int index);

    public enum ELoginAniStep
    {
        ScaleWidth,
        ScaleHeight,
        WriteLogin,
        WriteID,
        WritePass,
        End
    }

    public enum EMessagePopupType
    {
        OK,
        OKCancel,
        YesNO,
        YesNoCancel
    }

    public enum ESwipeType
    {
        Vertical,
        Horizontal
    }

    public enum ELineType
    {
        Normal,
        Spline
    }
}
