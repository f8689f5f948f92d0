/*
 * Turns a pointer drag over a UI area into a swipe value between -1 and 1 for the gunship's
 * UserController. A press starts tracking and records the pointer position. Drags, and leaving the
 * area, send the distance moved along the configured axis as a fraction of the area size. Tracking
 * ends on release, on exit, or after _fLimitTime seconds, after which drags send nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace TELRATO
{
    public class SwipeUI : MonoBehaviour
    {
        public ESwipeType SwipeType { get; set; }

        private float _fElapsedTime;
        private bool _bSwipeStart;
        public float _fLimitTime = 0.5f;

        private Vector2 _vTouchStart = Vector2.zero;

        //스와이프로 변경하기위해 Touch박스의 크기와 같게 길이를 구한다.
        private float Area_Width = 200.0f;  //스와이프를 인식할 넓이        
        private float Area_Height = 120.0f; //스피이프를 인식할 높이

        void Start()
        {
            RectTransform rTransform = GetComponent<RectTransform>();
            if (rTransform != null)
            {
                // When a RectTransform is present, the default sizes are replaced with half the
                // screen resolution.
                Area_Width = Screen.currentResolution.width * 0.5f;
                Area_Height = Screen.currentResolution.height * 0.5f;
            }
        }

        public void Update()
        {
            if (!_bSwipeStart)
                return;

            _fElapsedTime += Time.deltaTime;

            if (_fElapsedTime >= _fLimitTime)
            {
                OnPointerUp();
            }
        }

        public void OnPointerDown()
        {
            // Outside tutorials in analog mode, a press is ignored when the analog stick is
            // missing or is being touched.
            if (Singleton<CampaignManager>.instance.StageType != EStageType.Tutorial && GameManager.instance._eInputType == EInputType.Analog)
            {
                if(InGameUI.analogUI == null || InGameUI.analogUI.IsTouch == true)
                {
                    return;
                }
            }
            _bSwipeStart = true;
            _vTouchStart = UnityEngine.Input.mousePosition;
            _fElapsedTime = 0.0f;
        }

        public void OnPointerDrag()
        {
            if (!_bSwipeStart)
                return;
            SendSwipeValue();
        }

        public void OnPointerUp()
        {
            _bSwipeStart = false;
        }

        public void OnPointerExit()
        {
            // Sends once more even if tracking has already ended.
            SendSwipeValue();
            _bSwipeStart = false;
        }

        private void SendSwipeValue()
        {
            if (GameManager.instance._gunshipObject == null)
            {
                return;
            }
            UserController uc = GameManager.instance._gunshipObject.GetComponent<UserController>();
            if (uc == null) return;

            // Example: a horizontal swipe on a 1920-wide resolution gives Area_Width 960. Moving
            // from x 500 to 740 gives 240/960 = 0.25, and moving to 20 gives -0.5. The result is
            // clamped, so drags longer than the area give plus or minus 1.
            float distance = 0f;
            float ret = 0f;
            Vector2 vTouchPos = UnityEngine.Input.mousePosition;
            switch (SwipeType)
            {
                case ESwipeType.Vertical:
                    distance = Mathf.Abs(vTouchPos.y) - Mathf.Abs(_vTouchStart.y);
                    ret = Mathf.Abs(distance) / Area_Height;
                    break;
                case ESwipeType.Horizontal:
                    distance = Mathf.Abs(vTouchPos.x) - Mathf.Abs(_vTouchStart.x);
                    ret = Mathf.Abs(distance) / Area_Width;
                    break;
            }
            //양수, 음수로 입력
            ret *= Mathf.Sign(distance);

            ret = Mathf.Clamp(ret, -1f, 1f);
            if (uc != null)
                uc.SwipeMoveTargetValue(SwipeType, ret);
        }
    }
}
