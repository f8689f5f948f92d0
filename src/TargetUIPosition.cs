/*
 * Finishes as soon as it is executed; it takes a position and a radius as parameters.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO GamePlay")]
    public class TargetUIPosition : ActionTask
    {
        public BBParameter<Vector3> _postion;

        public BBParameter<float> _radius;

        protected override void OnExecute()
        {
            EndAction();
        }
    }
}
