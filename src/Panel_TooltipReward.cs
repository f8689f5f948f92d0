/*
 * A tooltip panel that adds nothing to Panel_ITooltip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Panel_TooltipReward :
        Panel_ITooltip
    {

    }
}
