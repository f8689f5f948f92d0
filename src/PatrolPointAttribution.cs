using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// Serializable so the route's point transforms are saved with the scene.
    /// </summary>
    [System.Serializable]
    public class Node
    {
        public Node() { }
        public Node(Transform tr) { transform = tr; }
        public Transform transform;
    }

    /// <summary>
    /// 운반 유닛 및 NPC 운항 관련 설정
    /// </summary>
    [ExecuteInEditMode]
    public class PatrolPointAttribution : MonoBehaviour
    {
        /// <summary>
        /// Shape for random offsets around a point: a sphere or a flat circle.
        /// </summary>
        public enum ERandomType
        {
            eSphere,
            eCircle,
        }

        /// <summary>
        /// 노드의 라인 타입.(직선, 스플라인)
        /// </summary>
        public ELineType            LineType;

        /// <summary>
        /// 노드 범위을 집합으로 본 경우 각 노드를 찍었을때 그 노드의 랜덤범위
        /// </summary>
        public float                RandomDistance;

        /// <summary>
        /// 노드를 찍었을 때 보이는 장애물에 대한 노드영역 범위 구
        /// </summary>
        public bool                 IsVisible;

        /// <summary>
        /// 반복 이동 유무
        /// </summary>
        public bool                 IsRepeat;

        /// <summary>
        /// 노드를 찍었을 때 보이는 장애물에 대한 노드영역 범위 구 색상
        /// </summary>
        public Color                LineColor = Color.white;

        /// <summary>
        /// 일반적인 노드들이 움직이는 방식을 원형으로 이동할건지, 구체 형태로 이동할건지 설정, eSphere, eCircle
        /// </summary>
        public ERandomType          RandomType = ERandomType.eCircle;

        /// <summary>
        /// 노드에게 각 플레이 유닛이 순차적으로 세팅되어 선후로 움직일 수 있도록 보존해 두는 리스트
        /// </summary>
        [HideInInspector]
        [SerializeField]
        public List<Node>           Nodes = new List<Node>();

        /// <summary>
        /// 타겟 도착여부 판단 기준(목표지점에 원점으로 부터 구 형태의 범위)
        /// </summary>
        public float               StoppingDistance = 6;

        /// <summary>
        /// Catmull Rom Spline에 필요한 노드 리스트
        /// </summary>
        List<Vector3> CatmullRom = new List<Vector3>();

        /// <summary>
        /// 새로고침(일부 조작에 대한 라인 업데이트를 위한...)
        /// </summary>
        [HideInInspector]
        public bool IsRefresh;

        /// <summary>
        /// GUI Style(폰트 스타일)
        /// </summary>
        [HideInInspector]
        public GUIStyle _style = new GUIStyle();

        /// <summary>
        /// GUI Style(폰트 색상)
        /// </summary>
        public Color FontColor = Color.white;

        /// <summary>
        /// GUI Style(폰트 스타일)
        /// </summary>
        public FontStyle style = FontStyle.Bold;

        private void Awake()
        {
            // Set in Awake, which also runs in edit mode, so the path is rebuilt when the object
            // loads.
            IsRefresh = true;
        }

        /// <summary>
        /// 패스 설정 업데이트를 요청하기 위한 함수
        /// </summary>
        public void OnRefresh()
        {
            // Only sets the flag; whatever reads IsRefresh rebuilds the line.
            IsRefresh = true;
        }
    }
}
