/*
 * Content rect of the weapon scroll list: the owner sets its size, parents slot transforms into
 * it, joins slot toggles to its toggle group and shifts it horizontally.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{   
    public class Panel_HangarEquipWeaponScroll : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public RectTransform _scrollRect;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public void SetScrollSize(Vector2 size)
        {
            _inspactor._scrollRect.sizeDelta = size;
        }

        public void SetPositionData(Transform tf)
        {
            tf.SetParent(_inspactor._scrollRect);
        }

        /// <summary>
        /// Uses the ToggleGroupCustom on the content object, so every slot joined here belongs to
        /// one group; that component must be on the scroll rect.
        /// </summary>
        public void SetToggleGroup(Item_HangarWeaponButton slot) 
        {
            slot._toggle.group = _inspactor._scrollRect.GetComponent<ToggleGroupCustom>();
        }

        /// <summary>
        /// Moves the content relative to its current x, e.g. x 0 with moveSlide -120 gives -120; 0
        /// leaves it in place.
        /// </summary>
        public void MoveTreeUI(float moveSlide)
        {
            Vector3 startPos = Vector3.zero;

            if (moveSlide != 0)
            {
                startPos = _inspactor._scrollRect.GetComponent<RectTransform>().localPosition;
                _inspactor._scrollRect.GetComponent<RectTransform>().localPosition = new Vector3(startPos.x + moveSlide, startPos.y, startPos.z);
            }
        }
    }
}
