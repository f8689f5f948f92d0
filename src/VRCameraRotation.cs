/*
 * NodeCanvas action that, on GearVR or Daydream only, sets the VR camera's yaw, pitch and roll
 * from Rotation's y, x and z, then ends at once; other platforms just end.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;


namespace TELRATO {
    [Category("★ TELRATO Tutorial")]
    public class VRCameraRotation : ActionTask {
        public BBParameter<Vector3>   Rotation = Vector3.zero;

        protected override void OnExecute() {
            if(Framework.instance._platform == Framework.Platform.GearVR || Framework.instance._platform == Framework.Platform.Daydream) {
                CameraManager._Instance._CameraVR.Yaw = Rotation.value.y;
                CameraManager._Instance._CameraVR.Pitch = Rotation.value.x;
                CameraManager._Instance._CameraVR.Roll = Rotation.value.z;
            }

            EndAction();
        }

    }
}
