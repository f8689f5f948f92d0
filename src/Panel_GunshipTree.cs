/*
 * Scrollable gunship tree panel: items are parented under a scroll content transform whose size
 * and horizontal position the owner controls. It also holds a row of class icons, each with a
 * selected and an unselected object. Awake hides every selected icon, and SelectedClassIcon shows
 * the selected version for one class and the unselected version for all others. The two icon
 * arrays are indexed together, so they must be the same length.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;

namespace TELRATO
{
    public class Panel_GunshipTree : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Transform _scrollListItem;
            public GameObject[] _selectedClass;
            public GameObject[] _unSelectedClass;
        }
        [SerializeField] Inspactor _inspactor = new Inspactor();

        public override void Awake()
        {
            base.Awake();
            // Only the selected objects are hidden here; the unselected ones keep whatever state
            // the scene gives them until SelectedClassIcon runs.
            for (int i = 0; i < _inspactor._selectedClass.Length; ++i)
                _inspactor._selectedClass[i].SetActive(false);
        }

       /// <summary>
       /// Parenting to the content transform makes the item scroll together with the tree.
       /// </summary>
       public void SetPositionData(Transform tf)
        {
            tf.SetParent(_inspactor._scrollListItem);
        }

        public void SetScrollLIstItemSize(Vector2 size)
        {
            _inspactor._scrollListItem.GetComponent<RectTransform>().sizeDelta = size;
        }

        /// <summary>
        /// Does not touch the scroll position; it only switches which icon pair shows the selected
        /// look.
        /// </summary>
        public void SelectedClassIcon(int classIndex)
        {
            for(int i=0; i<_inspactor._selectedClass.Length; ++i)
            {
                // classIndex is one-based: 1 selects element 0, and 0 or a value past the array
                // leaves every class unselected.
                if (i + 1 == classIndex)
                {
                    // Each object is checked before SetActive, so only objects whose state really
                    // changes are touched.
                    if (_inspactor._selectedClass[i].activeSelf == false)
                    {
                        _inspactor._selectedClass[i].SetActive(true);
                    }
                    if(_inspactor._unSelectedClass[i].activeSelf == true)
                    {
                        _inspactor._unSelectedClass[i].SetActive(false);
                    }
                }
                else
                {
                    if (_inspactor._selectedClass[i].activeSelf == true)
                    {
                        _inspactor._selectedClass[i].SetActive(false);
                    }
                    if (_inspactor._unSelectedClass[i].activeSelf == false)
                    {
                        _inspactor._unSelectedClass[i].SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts the content relative to its current x, e.g. x -200 with moveSlide 50 gives -150;
        /// 0 leaves it in place.
        /// </summary>
        public void MoveTreeUI(float moveSlide)
        {
            Vector3 startPos = Vector3.zero;

            if (moveSlide != 0)
            {
                startPos = _inspactor._scrollListItem.GetComponent<RectTransform>().localPosition;
                _inspactor._scrollListItem.GetComponent<RectTransform>().localPosition = new Vector3(startPos.x + moveSlide, startPos.y, startPos.z);
            }
        }
    }
}
