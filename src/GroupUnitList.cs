/*
 * Collects the Unit components under this object at Awake and records their starting count in
 * _iMaxCount. GetLiveCount removes null, inactive or dead units from _listUnit while counting, and
 * GetDestroyedCount subtracts that live count from the starting total.
 */
using UnityEngine;

using System.Collections.Generic;

namespace TELRATO
{
	public class	GroupUnitList	: MonoBehaviour
	{
		public List<Unit> _listUnit = new List<Unit>();
		

		private void	Awake()
		{
			Unit[]	childs = GetComponentsInChildren<Unit>();
			_iMaxCount = childs.Length;

			for (int i = 0; i < childs.Length; i++)
			{
				_listUnit.Add(childs[i]);
			}
		}

		public int _iMaxCount = 0;

		/// <summary>
		/// live 상태인 유닛만 셈 한다.
		/// </summary>
		public int	GetLiveCount()
		{
			int	iCount = 0;

			for (int i = 0; i < _listUnit.Count; i++)
			{
				try
				{ 
					if(_listUnit[i] != null && _listUnit[i].gameObject.activeSelf && _listUnit[i].death == false)
					{
						iCount++;
					}
					else
					{
						_listUnit.RemoveAt(i);
						// Stepping i back makes the loop check the index that the removal just
						// shifted the next unit into.
						i--;
					}
				}
				catch
				{
					_listUnit.RemoveAt(i);
					i--;
				}

			}

			return	iCount;
		}


		/// <summary>
		/// 파괴된 유닛을 셈 한다.
		/// </summary>
		public int	GetDestroyedCount()
		{
			int	iCount = 0;

			int	iLiveCount = GetLiveCount();

			iCount = _iMaxCount - iLiveCount;

			return	iCount;
		}
	}
}
