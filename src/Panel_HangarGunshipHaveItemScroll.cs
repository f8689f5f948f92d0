using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Holds the scrolling content that item objects are parented into.
    /// </summary>
    public class Panel_HangarGunshipHaveItemScroll : UI.Panel
    {
        // -----------------------------------------
        // Inspactor	: UI 연결 정보
        // -----------------------------------------
        [System.Serializable]
        public class Inspactor
        {
            // 스크롤 창에 사이즈를 변경하기 위해 변경하는 대상을 인스펙터에 등록
            public RectTransform _scrollRect;
        }
        [SerializeField]
        private Inspactor _inspactor = new Inspactor();

        // 오브젝트를 한번 돌리면 SetParent되서 UI가 머티리얼이 없는 사각형으로 보이는 현상이 발생. 그것을 막기 위해 초기에 세팅해 준다
        public void SetScrollSize(Vector2 size)
        {
            // Sets the content size before items are parented, which keeps re-parented UI from
            // rendering as a plain rectangle without material.
            _inspactor._scrollRect.sizeDelta = size;
        }

        public void SetPositionData(Transform tf)
        {
            // Reparents the given transform under the scroll content.
            tf.SetParent(_inspactor._scrollRect);
        }

        // 슬라이드 x축 이동 y축 고정
        public void MoveTreeUI(float moveSlide)
        {
            Vector3 basePos = Vector3.zero;
            // A zero offset leaves the position untouched; only x changes, y and z stay fixed.
            // Example: x = 100 with moveSlide -30 gives x = 70.
            if (moveSlide != 0f) {
                basePos = _inspactor._scrollRect.GetComponent<RectTransform>().localPosition;
                _inspactor._scrollRect.GetComponent<RectTransform>().localPosition = new Vector3(basePos.x + moveSlide, basePos.y, basePos.z);
            }
        }
    }
}
