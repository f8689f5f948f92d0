/*
 * Applies a horizontal-axis value to camera rotation. On GearVR and Daydream outside special
 * stages it turns the VR camera pitch directly. Elsewhere it writes the value to the current
 * camera's xAngle, negated when control inversion is on.
 */
using UnityEngine;
using TELRATO.Input;
using TELRATO.Input.Command;
namespace TELRATO.Command
{
    public class GunshipRotateXCommand : ICommand
    {
        public GunshipRotateXCommand(GameObject gunship, ECommand value)
        {
            _keyValue = (int)value;
        }

        public override void Execute(float intensity)
        {
            //상자 구출전을 제외하고 회전을 못하는 데이드림 에셋 문제 임시로 해결
            if(Framework.instance._platform == Framework.Platform.GearVR
                || Framework.instance._platform == Framework.Platform.Daydream)
            {
                //데이드림은 밖에서 먼저 조절함
                if (Singleton<CampaignManager>.instance.StageType != EStageType.Special)
                {
                    //-1은 왼쪽, 1은 오른쪽 방향키
                    if (Mathf.Abs(intensity) > 0.3f)
                    {
                        // Turns at 45 degrees per second scaled by the value; for example, 1.0
                        // over a 0.02 s frame subtracts 0.9.
                        CameraManager._Instance._CameraVR.Pitch -= 45f * Time.deltaTime * intensity;
                    }
                    // Returns even when the value is below 0.3, so these platforms never reach the
                    // xAngle path outside special stages.
                    return;
                }
            }

            CameraBase cam = CameraManager._Instance.CurrentCamera;
            cam.xAngle = intensity;
            //반전
            if (GameManager.instance.InversionOfControl)
            {
                cam.xAngle = -cam.xAngle;
            }
        }
    }
}
