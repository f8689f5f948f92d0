/*
 * Shows a path built from a chosen list of table entries. Awake loads the table and builds the
 * points once. On each unpaused frame, Update rebuilds the points if the index list no longer
 * matches the copy taken in Awake, then passes them to DrawCatmull.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    public class CatmullViewer : MonoBehaviour
    {
        /// <summary>
        /// Table keys whose stored offsets are chained into the path, in this order.
        /// </summary>
        public int[]			_aIndex;
		private int[]			_aOldIndex;
		private List<Vector3>	_listPos = new List<Vector3>();

        void Awake()
        {
            // Snapshot of the indexes as they were at Awake; Update compares _aIndex against it to
            // detect later changes.
            _aOldIndex = new int[_aIndex.Length];
            for (int i = 0; i < _aIndex.Length; i++)
            {
                _aOldIndex[i] = _aIndex[i];
            }

            Singleton<TableManager>.instance.ammoPropelValueTable.LoadJson("AmmoPropelValue");

            RefreshSpline();
        }

        void Update()
        {
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
            {
                return;
            }

            bool tf = true;
			if (_aOldIndex.Length == _aIndex.Length)
			{
				for (int i = 0; i < _aIndex.Length; i ++)
				{
					if (_aOldIndex[i] != _aIndex[i])
					{
						tf = false;
						break;
					}
				}
			}
			else
			{
				tf = false;
			}

			if (tf == false)
			{
				RefreshSpline();
			}

            Singleton<TableManager>.instance.ammoPropelValueTable.DrawCatmull(_listPos);
        }

        void RefreshSpline()
        {
			// Each point is the previous point plus the entry's _vPos, starting from the origin,
			// and keys missing from the table are skipped. Example: offsets (1,0,0) then (0,2,0)
			// give the points (0,0,0), (1,0,0) and (1,2,0).
			_listPos.Clear();
			Vector3 vPos = Vector3.zero;
			_listPos.Add(Vector3.zero);
			for (int i = 0; i < _aIndex.Length; i ++)
			{
                if (Singleton<TableManager>.instance.ammoPropelValueTable.DicAmmoPropelValueData.ContainsKey(_aIndex[i]))
                {
                    AmmoPropelValueData Data = Singleton<TableManager>.instance.ammoPropelValueTable.DicAmmoPropelValueData[_aIndex[i]];
                    Vector3 vPosNow = vPos + Data.Point._vPos;
                    vPos = vPosNow;
                    _listPos.Add(vPosNow);
                }
			}
		}
    }
}
