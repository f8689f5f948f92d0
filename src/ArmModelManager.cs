/*
 * Switches the controller arm model, laser pointer and its three meshes between modes: hidden, HUD
 * UI, calibration, and attached to an in-game camera. In the lobby, Update keeps the pointer mesh
 * visible only while the pointer is over a canvas. Update does nothing until the scene manager and
 * its current scene both exist. The mode methods are independent calls, and each one sets only the
 * joints, pointer input and renderer flags it touches.
 */
using UnityEngine;
using TELRATO;
public class ArmModelManager : MonoBehaviour
{
    public GvrArmModelOffsets ControllerModel;
    public GvrArmModelOffsets LineModel;

    public GvrLaserPointer LaserPointer;

    public MeshRenderer MeshPointer;

    public MeshRenderer MeshController;

    public MeshRenderer MeshTouch;

    public GvrRecenterOnlyController RecenterController;

    void Update()
    {
        if (IXRENIXSceneManager.instance == null)
        {
            return;
        }

        if (IXRENIXSceneManager.instance._currScene == null)
        {
            return;
        }

        if (IXRENIXSceneManager.instance._currScene.sceneType == TELRATO.Scene.EType.Lobby)
        {
            bool isEnable = UIManager.instance.IsPointerInCanvas();
            // The renderer is written only when the wanted state differs, so a steady state costs
            // one comparison per frame.
            if (MeshPointer.enabled != isEnable)
            {
                MeshPointer.enabled = isEnable;
            }
        }
    }

    public void Hide()
    { // VR개발자 센터 다음에 대기 해야 할 때
        LaserPointer.OnInputModuleDisabled();
        MeshPointer.enabled = false;
        MeshController.enabled = false;
        MeshTouch.enabled = false;
    }

    public void ShowUI()
    { // VR개발자 센터가 아닌 곳에서 HUD가 보여지는 화면
        LineModel.joint = GvrArmModelOffsets.Joint.Pointer;
        ControllerModel.joint = GvrArmModelOffsets.Joint.Wrist;
        LineModel.gameObject.SetActive(true);

        LaserPointer.OnInputModuleEnabled();
        MeshPointer.enabled = true;
        MeshController.enabled = true;
        MeshTouch.enabled = true;
    }

    public void ShowCalibration()
    { // VR개발자 센터
        ControllerModel.joint = GvrArmModelOffsets.Joint.None;
        LineModel.gameObject.SetActive(false);
        ControllerModel.gameObject.SetActive(true);
    }

    public void Attach(Transform t)
    { // 인게임 씬이 시작될 때 카메라의 MainCamera에 Pivot Camera에 붙인다.
        // Reparenting and resetting the local pose happen only when the parent changes. Repeat
        // calls with the same parent keep the current pose and only re-enable pointer input and
        // the meshes.
        if (this.transform.parent != t)
        {
            this.transform.SetParent(t);
            this.transform.localPosition = Vector3.zero;
            this.transform.localRotation = Quaternion.identity;
            this.transform.localScale = Vector3.one;
        }

        LaserPointer.OnInputModuleEnabled();

        MeshPointer.enabled = true;
        MeshController.enabled = true;
        MeshTouch.enabled = true;
    }

    // 조이스틱 인버스 모드 변경.
    public void SetInverse(bool bInverse)
    {
    }
}
