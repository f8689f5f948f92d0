using UnityEngine;

// FE 전용 카메라 하나를 만들어서 캔버스의 카메라로 설정
// 정확한 캔버스 거라 떨어진 곳에 매핑

// 설정 방식으로 하면 FE 컬러 안먹음 동일카메라 구조로 가야됨

namespace TELRATO
{
    public class VRFECamera : MonoBehaviour
    {

       public Canvas _canvas;

       /// <summary>
       /// Sits 500 units behind the canvas on world z, so the canvas is in view in front of it.
       /// </summary>
       void Start()
        {
            Vector3 vPos = _canvas.transform.position;
            vPos.z -= 500.0f;
            transform.position = vPos;
        }

    }
}
