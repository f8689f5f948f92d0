/*
 * Places and skins one connector line of the gunship tree. From a direction and a slot's base
 * position, it picks a sprite, sizes the image and its own RectTransform to that sprite, offsets
 * and optionally mirrors itself, then moves behind its siblings. ChangeGuideLineSprite must run
 * before ChangeLineType, because it records the sprite index that ChangeLineType reuses.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    public class Item_GunshipTreeGuideLine : MonoBehaviour
    {
        public Sprite[] _ableSprite;
        public Sprite[] _disableSprite;
        public const int _dirChangeLevel = 4;
        public Image _image;
        /// <summary>
        /// Sprite slot chosen by the last ChangeGuideLineSprite call; ChangeLineType uses it to
        /// index _disableSprite, so that array must line up with _ableSprite.
        /// </summary>
        int _spriteIndex;

        public void ChangeGuideLineSprite(ETreeGuideLine guideLine, float xPos, float yPos)
        {
            //UI 관리 프리팹들 Scale이 단위 값으로 되어있지 않아서 강제로 넣어줌. ㅠㅠ
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localRotation = Quaternion.identity;
            int index = (int)guideLine;
            switch (guideLine)
            {
                case ETreeGuideLine.DepthHigh1:
                case ETreeGuideLine.DepthHigh2:
                case ETreeGuideLine.DepthHigh3:
                case ETreeGuideLine.DepthHigh4:
                {
                    // High directions reuse lower sprite slots shifted down by _dirChangeLevel;
                    // for example, an enum value of 5 selects sprite 1.
                    _spriteIndex = index - _dirChangeLevel;
                    _image.sprite = _ableSprite[_spriteIndex];
                    _image.rectTransform.sizeDelta = new Vector2(_image.preferredWidth, _image.preferredHeight);
                    // Negative Y scale mirrors the line vertically, and it is shifted 4 units up.
                    gameObject.GetComponent<RectTransform>().localScale = new Vector3(1, -1, 1);
                    gameObject.GetComponent<RectTransform>().localPosition = new Vector3(xPos + 18, yPos + 4, 0);
                    index -= _dirChangeLevel;
                }
                break;
                case ETreeGuideLine.DepthSame:
                case ETreeGuideLine.DepthLow1:
                case ETreeGuideLine.DepthLow2:
                case ETreeGuideLine.DepthLow3:
                case ETreeGuideLine.DepthLow4:
                {
                    _spriteIndex = index;
                    _image.sprite = _ableSprite[index];
                    _image.rectTransform.sizeDelta = new Vector2(_image.preferredWidth, _image.preferredHeight);
                    gameObject.GetComponent<RectTransform>().localPosition = new Vector3(xPos + 18, yPos, 0);
                }
                break;
                case ETreeGuideLine.DepthUp:
                {
                    //Update 시키기 위해 의도적으로 넣어준 코드
                    index = _dirChangeLevel + 1;
                    // Same-column links share the sprite at _dirChangeLevel + 1 and differ only by
                    // offset: 141 right and 44 up, or 44 down.
                    _spriteIndex = index;
                    _image.sprite = _ableSprite[index];

                    _image.rectTransform.sizeDelta = new Vector2(_image.preferredWidth, _image.preferredHeight);
                    gameObject.GetComponent<RectTransform>().localPosition = new Vector3(xPos + 141, yPos + 44, 0);
                }
                break;
                case ETreeGuideLine.DepthDown:
                {
                    //Update 시키기 위해 의도적으로 넣어준 코드
                    index = _dirChangeLevel + 1;
                    _spriteIndex = index;
                    _image.sprite = _ableSprite[index];
                    _image.rectTransform.sizeDelta = new Vector2(_image.preferredWidth, _image.preferredHeight);
                    gameObject.GetComponent<RectTransform>().localPosition = new Vector3(xPos + 141, yPos - 44, 0);
                }
                break;
            }

            // Index matches _spriteIndex in every case above, so the root is sized to the same
            // sprite the image shows.
            gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(_ableSprite[index].rect.width, _ableSprite[index].rect.height);
            // UI draws the first sibling first, so the line renders behind the other children of
            // its parent.
            gameObject.transform.SetAsFirstSibling();
        }

        public void ChangeLineType(bool isHave)
        {
            // Only false changes anything; true keeps the enabled sprite.
            if(isHave == false)
                _image.sprite = _disableSprite[_spriteIndex];
        }
    }
}
