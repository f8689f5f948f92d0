/*
 * Shapes one connector image in the gunship tree: ChangeGuideLineSprite maps an ETreeGuideLine
 * kind to a sprite from _Sprite, mirrors it vertically for some kinds, places it at the given
 * local coordinates plus a per-kind offset, and sizes the RectTransform to the chosen sprite.
 * GunshipTreeItem loads one of these per limit entry and calls that method once on it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class GunshipTreeGuideLine : MonoBehaviour
    {
#region 변수들 =====================================================================================================================================================
        /// <summary>
        /// Offset between the DepthHigh kinds and the sprites they use; GunshipTreeItem also adds
        /// it when turning a negative column difference into a kind.
        /// </summary>
        public const int _DirChangeLevel = 4;

        public Sprite[] _Sprite;



#endregion
#region UNITY_CALLBACKS ============================================================================================================================================
        private void Start()
        {
        }

        //-----------------------------------------------------------------------------------
        // Update
        //-----------------------------------------------------------------------------------
        private void Update()
        {

        }
#endregion

        public void ChangeGuideLineSprite(ETreeGuideLine guideLine, float xPos, float yPos)
        {
            int index = (int)guideLine;
            // 초기화
            transform.localScale = Vector3.one;
            // Scale and rotation are reset first so a flip applied by an earlier call does not
            // stay on a reused object.
            transform.localRotation = Quaternion.identity;
            
            #region 새로운 방식
            switch (guideLine)
            {


                case ETreeGuideLine.DepthHigh1:
                case ETreeGuideLine.DepthHigh2:
                case ETreeGuideLine.DepthHigh3:
                case ETreeGuideLine.DepthHigh4:
                    // The enum value minus _DirChangeLevel picks the sprite, so these kinds need a
                    // value of at least _DirChangeLevel.
                    gameObject.GetComponent<Image>().sprite = _Sprite[index - GunshipTreeGuideLine._DirChangeLevel];
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1f, -1f, 1f);
                    transform.localPosition = new Vector3(xPos, yPos + 10f, 0f);
                    // Keeps index equal to the sprite just chosen so the size set after the switch
                    // matches it.
                    index -= 4;
                    break;
                case ETreeGuideLine.DepthSame:
                case ETreeGuideLine.DepthLow1:
                case ETreeGuideLine.DepthLow2:
                case ETreeGuideLine.DepthLow3:
                case ETreeGuideLine.DepthLow4:
                    gameObject.GetComponent<Image>().sprite = _Sprite[index];
                    transform.localPosition = new Vector3(xPos, yPos, 0f);
                    break;
                case ETreeGuideLine.DepthUp:
                    index = 5;
                    gameObject.GetComponent<Image>().sprite = _Sprite[index];
                    transform.localPosition = new Vector3(xPos+100f, yPos+62.5f, 0);
                    break;
                case ETreeGuideLine.DepthDown:
                    index = 5;
                    gameObject.GetComponent<Image>().sprite = _Sprite[index];
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, -1f, 1f);
                    transform.localPosition = new Vector3(xPos+100f, yPos-64.5f, 0);
                    break;

                
            }
            // sizeDelta takes the chosen sprite's pixel rect size, so the image shows at the
            // sprite's native size.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_Sprite[index].rect.width, _Sprite[index].rect.height);
            #endregion
        }
    }
}
