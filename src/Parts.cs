/*
 * Attaches a part's model, loaded from its model path, under a named bone in the owning object's
 * hierarchy, and tracks the spawned instances so they can be returned later. Initialize stores the
 * owner and data, then calls Attach. Attach calls Detach first, so attaching again replaces the
 * earlier instances instead of stacking them. AttachModel looks for the bone among direct
 * children, then for _L and _R variants, and then recurses into the children down to the given
 * depth.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace TELRATO
{
	public class Parts
	{
		protected GameObject		_obj;
		public PartsData			_partsData = new PartsData();
		
		public Transform			_tfSocket;
		public Transform			_tfSocketL;
		public Transform			_tfSocketR;

		private List<GameObject>	_listObj = new List<GameObject>();

		public Parts()
		{

		}
		
		public virtual void Initialize(GameObject obj, PartsData partsData)
		{
			_obj = obj;
			_partsData = partsData;
			
			Attach();
		}

		#region 모델 장착 및 해제
		// 장착
		public void Attach()
		{
			Detach();
			
			bool bResult = false;
			if(_partsData._ePartsType == EPartsType.Booster)
			{
				// Booster sockets are probed in this order, and the first name found anywhere in
				// the hierarchy wins. A trailing _L or _R is stripped so that AttachModel finds
				// both sides; for example, eff_booster_01_L becomes eff_booster_01.
				string[] aBoneName = new string[]{"eff_booster", "eff_booster_01_L", "eff_booster_01_R", "eff_booster_L", "eff_booster_R"};
				for(int i = 0; i < aBoneName.Length ; ++i)
				{
					Transform tf = Utility.SearchHierarchyForTransform(_obj.transform, aBoneName[i]);
					if(tf != null)
					{
						string strBoneName = aBoneName[i];
						if(strBoneName.EndsWith("_L") || strBoneName.EndsWith("_R"))
							strBoneName = strBoneName.Substring(0, strBoneName.Length - 2);
						// With depth 3 the search reaches bones up to four levels below the owner:
						// level 1 at depth 3, then levels 2, 3 and 4 as the depth counts down to
						// 0.
						bResult = AttachModel(_obj.transform, strBoneName, 3);
						break;
					}
				}
			}
			else
			{
				bResult = AttachModel(_obj.transform, _partsData._strBoneName, 3);
			}
		}
		
		// 해제
		public void Detach()
		{
			// Returns every instance spawned by earlier attaches to the ResourceManager and
			// empties the list, so the next Attach starts clean.
			for(int i = 0, count = _listObj.Count; i < count; ++i)
			{
				ResourceManager.ReturnObject(_listObj[i]);
			}
			
			_listObj.Clear();
		}
		
		/// <summary>
		/// Returns true as soon as a socket is found, even if the prefab load fails, which stops
		/// the search; the socket transform is still recorded.
		/// </summary>
		private bool AttachModel(Transform tfParent, string strSocketName, int iDepth)
		{
			bool result = false;
			Transform tfBone = tfParent.FindChild(strSocketName);
			if(tfBone != null)
			{
				GameObject prefab = ResourceManager.instance.LoadResource<GameObject>(_partsData._strModelPath, true, true);
				if(prefab != null)
				{
					prefab.transform.SetParent(tfBone);
					prefab.transform.localPosition = Vector3.zero;
					prefab.transform.localRotation = Quaternion.identity;
					prefab.transform.localScale = new Vector3(1f, 1f, 1f);
					
					_listObj.Add(prefab);
				}

				_tfSocket = tfBone;
				
				result = true;
			}
			else
			{
				// _L & _R 체크
				StringBuilder sbBoneName = new StringBuilder();
				sbBoneName.Append(strSocketName);
				sbBoneName.Append("_L");
				
				StringBuilder sbBoneName_R = new StringBuilder();
				sbBoneName_R.Append(strSocketName);
				sbBoneName_R.Append("_R");
				
				Transform tfBone_L = tfParent.FindChild(sbBoneName.ToString());
				Transform tfBone_R = tfParent.FindChild(sbBoneName_R.ToString());
				if(tfBone_L != null)
				{
					GameObject prefab = ResourceManager.instance.LoadResource<GameObject>(_partsData._strModelPath, true, true);
					if(prefab != null)
					{
						prefab.transform.SetParent(tfBone_L);
						prefab.transform.localPosition = Vector3.zero;
						prefab.transform.localRotation = Quaternion.identity;
						// The left copy is scaled by -1 on X, so it is a mirror image of the right
						// copy.
						prefab.transform.localScale = new Vector3(-1f, 1f, 1f);
						
						_listObj.Add(prefab);
					}
					
					_tfSocketL = tfBone_L;
					
					result = true;
				}
				
				if(tfBone_R != null)
				{
					GameObject prefab = ResourceManager.instance.LoadResource<GameObject>(_partsData._strModelPath, true, true);
					if(prefab != null)
					{
						prefab.transform.SetParent(tfBone_R);
						prefab.transform.localPosition = Vector3.zero;
						prefab.transform.localRotation = Quaternion.identity;
						prefab.transform.localScale = new Vector3(1f, 1f, 1f);
						
						_listObj.Add(prefab);
					}
					
					_tfSocketR = tfBone_R;
					
					result = true;
				}
			}
			
			// 찾지 못했을 경우 하이어라키 검색하며 depth 만큼 순회
			if(result == false && iDepth > 0)
			{
				// Children are searched depth-first in index order, and the first subtree that
				// yields a socket ends the loop, so a matching bone under a later sibling is not
				// used.
				int children_count = tfParent.childCount;
				for(int i = 0 ; i < children_count ; ++i)
				{
					Transform child_tf = tfParent.GetChild(i);
					if(child_tf != null)
					{
						result = AttachModel(child_tf, strSocketName, iDepth - 1);
						if(result)
							break;
					}
				}
			}
			
			return result;
		}
		#endregion
		
		/// <summary>
		/// Empty per-frame hook that PartsSystem calls while the game is not paused; subclasses can
		/// override it.
		/// </summary>
		public virtual void Update()
		{
			
		}
	}
}
