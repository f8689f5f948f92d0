/*
 * Builds the gunship tree on a scrolling panel. Awake sets the static _instance and the item
 * dictionary, which each GunshipTreeItem fills during its own Initialize; Initialize here finds
 * the scroll content, creates one item per entry of the tree table at a grid position taken from
 * its slot index digits, and skips all of this when a still-living item from an earlier build is
 * present. OnEnable returns the scroll view to its left edge.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// 이전 기체 선택 UI
    /// 기체 트리 (실제로 쓰이지 않고, 기체 글씨만 표기)
    /// </summary>
    public class GunshipTreeUI_old : FrontEndUIBase
    {
        #region 멤버 변수 =================================================================================================================================================
        // UI
        private const float _xStartPos = 175;
        /// <summary>
        /// Item grid: 240 per tens digit along x starting at 175, and -125 per ones digit along y
        /// starting at -108.
        /// </summary>
        private const float _xDistPos = 240;
        private const float _yStartPos = -108f;
        private const float _yDistPos = -125;

        // HideInInspector
        [HideInInspector]
        public int _maxSlotNumber;

        public PlayerUnitTreeData buyInfo;

        /// <summary>
        /// Set in Awake and cleared in OnDestroy; GunshipTreeItem uses it to register itself and to
        /// parent its guide lines, so items must be initialized while this panel exists.
        /// </summary>
        public static GunshipTreeUI_old _instance = null;
        public ScrollRect _scrollRect;
        public Dictionary<int, GunshipTreeItem> _gunshipTreeItems { get; set; }
        /// <summary>
        /// Assigned in Initialize before any item is created, since items parent their guide lines
        /// to it.
        /// </summary>
        public Transform _scrollListItem { get; set; }
        #endregion
        #region UNITY_CALLBACKS ============================================================================================================================================
        // -----------------------------------------------------------------------------------------------------------------------------------------------------------------------
        // -----------------------------------------------------------------------------------------------------------------------------------------------------------------------
        private void Awake()
        {
            _instance = this;
            _gunshipTreeItems = new Dictionary<int, GunshipTreeItem>();
        }

        // -----------------------------------------------------------------------------------------------------------------------------------------------------------------------
        // -----------------------------------------------------------------------------------------------------------------------------------------------------------------------
        private void OnDestroy()
        {
            _instance = null;
        }
        #endregion
        #region Custom_Funcs ===============================================================================================================================================
        /// <summary>
        /// 초기화
        /// 해당 UI를 보여주기 직전에 리소스를 정리해야하므로 OnEnable대신 사용
        /// </summary>
        public override void Initialize()
        {
            // Gunship Tree 초기화
            if (_gunshipTreeItems.Count > 0)
            {
                Dictionary<int, GunshipTreeItem>.Enumerator e = _gunshipTreeItems.GetEnumerator();
                e.MoveNext();
                // Only the first entry is checked: a live item means the tree is already built,
                // while a destroyed one compares equal to null in Unity and leads to a rebuild
                // from an empty dictionary.
                if (e.Current.Value != null)
                {
                    return;
                }
                _gunshipTreeItems.Clear();
            }

            _scrollListItem = base.transform.FindChild("MainScroll/ScrollItem");
            IDictionary<int, PlayerUnitTreeData> list = Singleton<TableManager>.instance.playerUnitTreeTable.GunshipTreeList;
            foreach (var gunshipTreeData in list)
            {
                GameObject obj = Singleton<ResourceManager>.instance.LoadResource<GameObject>("UI/GunshipTreeItem");

                // For key 23 the item goes to x 175 + 240 = 415 and y -108 - 250 = -358.
                int row = gunshipTreeData.Key / 10 - 1;
                int column = gunshipTreeData.Key % 10 - 1;
                int x = gunshipTreeData.Key / 10;

                // _maxSlotNumber keeps the largest tens digit seen and is only raised, never
                // lowered, by this loop.
                if (_maxSlotNumber < x)
                {
                    _maxSlotNumber = x;
                }


                obj.transform.SetParent(_scrollListItem);
                obj.transform.localPosition = new Vector3(row * _xDistPos + _xStartPos, column * _yDistPos + _yStartPos, 0);
                // Scale and rotation are reset after parenting so the item is not distorted by the
                // parent's transform.
                obj.transform.localScale = Vector3.one;
                obj.transform.localRotation = Quaternion.identity;
                obj.GetComponent<GunshipTreeItem>().Initialize(gunshipTreeData.Value.UnitTreeSlotIndex);
            }
            base.Initialize();
        }

        public void OnEnable()
        {
            _scrollRect.horizontalNormalizedPosition = 0f;
        }
        #endregion
    }
}
