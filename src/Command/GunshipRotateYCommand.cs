/*
 * Turns an axis input into camera yaw. On GearVR or Daydream outside Special stages it adds to the
 * VR camera's yaw over time; on other platforms, or in a Special stage, it writes the raw
 * intensity into the current camera's yAngle.
 */
using TELRATO.Input;
using TELRATO.Input.Command;
using UnityEngine;

namespace TELRATO.Command
{
    public class GunshipRotateYCommand : ICommand
    {
        public GunshipRotateYCommand(GameObject gunship, ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            if (Framework.instance._platform == Framework.Platform.GearVR ||
                Framework.instance._platform == Framework.Platform.Daydream)
            {
                {
                    if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                    {
                        // Dead zone: an absolute intensity of 0.3 or less changes nothing, and the
                        // return below still skips the yAngle path. Example: intensity 0.5 with
                        // deltaTime 0.02 adds 45*0.02*0.5 = 0.45.
                        if (Mathf.Abs(intensity) > 0.3f)
                        {
                            CameraManager._Instance._CameraVR.Yaw += (45 * Time.deltaTime) * intensity;
                        }
                        return;
                    }
                }
            }

            var mainCamera = CameraManager._Instance.CurrentCamera;
            mainCamera.yAngle = intensity;
        }
    }
}
