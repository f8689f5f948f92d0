using UnityEngine;

namespace TELRATO
{
    /// <summary> 
    /// Daydream Recenter
    /// </summary>
    [ParadoxNotion.Design.Category("★ TELRATO Tutorial")]
    public class HMDRecenter : NodeCanvas.Framework.ActionTask
    {
        protected override void OnExecute()
        {
            // day dream의 HMD를 recenter 시킴
            UnityEngine.VR.InputTracking.Recenter();
            // The action completes in the same frame as the recenter.
            EndAction();
        }
    }
}
