/*
 * Pools _iAutoTargetMaxCount lock-on markers under the "LockOnPanel" object. Each LateUpdate binds
 * every entry of the gunship's AutoTargetCalculate list to the marker at that entry's ItemIndex
 * and hides the rest. Nothing is updated while the game is paused, while the adjust panel is
 * active, or when no calculator is found.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class AutoTargetUI : MonoBehaviour
	{
		AutoTargetCalculate                 _autoTargetCalc;
		GameObject                          _autoTargetPanel;
		public AutotargetItem               _AutotargetItemPrefab;
		List<AutotargetItem>                _AutotargetItems = new List<AutotargetItem>();
		int                                 _iAutoTargetMaxCount = 10;

		void Start()
		{
			if (_autoTargetPanel == null)
			{
				_autoTargetPanel = GameObject.Find("LockOnPanel");
			}

			_autoTargetCalc = GameManager.instance._gunshipObject.GetComponent<AutoTargetCalculate>() as AutoTargetCalculate;
			Initialize();
		}

		public void Initialize()
		{
			// Without the panel no markers are created, while LateUpdate still indexes the pool.
			if (_autoTargetPanel != null)
			{
				for (int i = 0; i < _iAutoTargetMaxCount; ++i)
				{
					AutotargetItem item = ResourceManager.instance.LoadResourceByObject<AutotargetItem>(_AutotargetItemPrefab, true);
					item.transform.SetParent(_autoTargetPanel.transform);
					item.gameObject.SetActive(false);
					_AutotargetItems.Add(item);
				}
			}
		}

		void LateUpdate()
		{
            if (GameEnviroment.instance.isPauseGame)
				return;
            if (InGameUI.adjustUI.isActiveAndEnabled)
				return;
			if (_autoTargetCalc == null)
				return;


			int iTargetCnt = 0;
			AutoTargetData autotargetdata = null;
			foreach (KeyValuePair<int, AutoTargetData> data in _autoTargetCalc.AutoTargetDataList)
			{
				autotargetdata = data.Value;
				// ItemIndex must be below _iAutoTargetMaxCount, since it indexes the pool
				// directly.
				_AutotargetItems[autotargetdata.ItemIndex].SetAutotargetItem(autotargetdata);
				if (_AutotargetItems[autotargetdata.ItemIndex].gameObject.activeSelf == false)
				{
					_AutotargetItems[autotargetdata.ItemIndex].gameObject.SetActive(true);
				}
				iTargetCnt += 1;
			}

			// Markers are hidden from the target count upward; for example, with 3 targets,
			// markers 3 to 9 are hidden.
			for (int i = iTargetCnt; i < _iAutoTargetMaxCount; ++i)
			{
				if (_AutotargetItems[i].gameObject.activeSelf == true)
				{
					_AutotargetItems[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
