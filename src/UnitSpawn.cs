/*
 * Spawns prefabs in timed waves, one wave per list index. Wave k waits _listTime[k] seconds after
 * the previous wave (the first one after execute). It then creates _listCount[k] copies of
 * _listPrefab[k] at _listPosition[k], optionally parented under _parentObject. The number of waves
 * is _listTime.Count, and the task ends on the first update after the last wave.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class UnitSpawn : ActionTask 
	{
		public BBParameter<GameObject> _parentObject;
		public BBParameter<List<GameObject>> _listPrefab;

		public List<Vector3> _listPosition;
		public List<Vector3> _listRotation;
		public List<Vector3> _listScale;
		public List<float> _listTime;
		public List<int> _listCount;

		private float _fTime;
		private int _iSpawnCount;
		
		protected override void OnExecute() 
		{
			_fTime = Time.time;
		}

		protected override void OnUpdate() 
		{
			if (_listTime.Count > _iSpawnCount)
			{
				// Example: _listTime {0, 2} and _listCount {3, 1} spawn 3 copies on the first
				// update, 1 copy two seconds later, then end. At most one wave fires per frame.
				if (Time.time - _fTime >= _listTime[_iSpawnCount])
				{
					for (int i = 0; i < _listCount[_iSpawnCount]; ++i)
					{
						GameObject target_obj = Singleton<ResourceManager>.instance.LoadResourceByObject<GameObject>(_listPrefab.value[_iSpawnCount], false);
						target_obj.name = _listPrefab.value[_iSpawnCount].name;

						target_obj.transform.position = _listPosition[_iSpawnCount];

						// A missing rotation entry falls back to no rotation, and a missing scale
						// entry falls back to (1, 1, 1).
						if (_listRotation.Count > _iSpawnCount)
							target_obj.transform.rotation = Quaternion.Euler(_listRotation[_iSpawnCount]);
						else
							target_obj.transform.rotation = Quaternion.Euler(Vector3.zero);

						if (_listScale.Count > _iSpawnCount)
							target_obj.transform.localScale = _listScale[_iSpawnCount];
						else
							target_obj.transform.localScale = new Vector3(1f, 1f, 1f);

						if( _parentObject.value != null ) target_obj.transform.SetParent(_parentObject.value.transform);
					}
					
					// Restarting the clock here makes each _listTime entry relative to the
					// previous wave.
					_fTime = Time.time;
					_iSpawnCount++;
				}
			}
			else
			{
				EndAction();
			}
		}		
	}
}
