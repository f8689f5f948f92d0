/*
 * Picks the enemy units that the player's weapons lock onto each frame. Radar detector callbacks
 * keep a list of scanned units. Update measures each unit against the main camera, sorts units
 * inside the central screen box by angle and units inside the forward cone by distance, then fills
 * the shared lock dictionary weapon by weapon up to the largest per-weapon limit. Lock data
 * objects are kept per unit instance ID across frames, so existing ones are refreshed rather than
 * rebuilt. SetAutoTargetData must run before Update or OnDisable, since it creates the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TELRATO.Contents.UI;
	

/// <summary>
/// 자동조준에 필요한 타겟을 선정해줍니다. 개별 무기 정보를 참고하면서 오토타겟에 필요한 계산 및 정보를 연결
/// </summary>
namespace TELRATO
{    
    public class AutoTargetCalculate : MonoBehaviour
    {

		/// <summary>
		/// Current locks keyed by Unity instance ID, rebuilt every Update from listNew and exposed
		/// through AutoTargetDataList. It is null until SetAutoTargetData runs.
		/// </summary>
		private Dictionary<int, AutoTargetData> _dicAutoTargetData;
		public Dictionary<int, AutoTargetData> AutoTargetDataList
		{ get { return _dicAutoTargetData; } }

		public GameObject LockOnSound;

        /// <summary>
        /// Per-frame working lists: main holds units inside the screen box, sub holds units only in
        /// the forward cone, and listNew holds both in priority order.
        /// </summary>
        List<AutoTargetData> listMainData = new List<AutoTargetData>();
        List<AutoTargetData> listSubData = new List<AutoTargetData>();
        List<AutoTargetData> listNew = new List<AutoTargetData>();

		/// <summary>
		/// Weapons with an auto-target limit above zero, cached once on the first Update that finds
		/// a weapon manager.
		/// </summary>
		List<Weapon> _Weapons;


		/**********************************************************************/
		/// 메인 자동 타겟 --> 화면 중앙 사각 영역 안의 타겟

		 float _fPrimaryAutoTargetHorLength		= 50;		// 기본 사격시 레이다의 가로 길이 --> 기본공격용 타겟 선별
		 float _fPrimaryAutoTargetVerLength		= 50;		// 기본 사격시 레이다의 세로 길이

		 float _fPrimaryAutoTargetDistance      = 500;		//기본공격 타겟 거리 설정 : 500미터까지만 획득 가능
		 float _fPrimaryAutoTargetExDistance    = 10;		//기본공격 타겟의 제외 거리 설정 : 10미터 이내에 타겟은 제외

		/***********************************************/

		//여러 개 --> 그냥 보여만 준다.
		 float _fSecondaryAutoTargetDegree      = 45.0F;	//보조무기 부채꼴 범위 : 45

		 /// <summary>
		 /// The cone's half-angle is half the degree value above, so 45 allows 22.5 degrees either
		 /// side of the camera's forward direction.
		 /// </summary>
		 float _SecondaryAutoTargetRadius       = 500;  	//보조무기 자동타겟 거리
		 float _fSecondaryAutoTargetExRadius    = 10;  	//보조무기 자동타겟 제외 거리 설정



		/// <summary>
		/// 자동타겟 최대 갯수
		/// </summary>
		int _iAutoTargetMaxCount = 1;


		/// <summary>
		/// 레이더에 감지된 유닛 목록
		/// </summary>
		List<Unit> _scanUnitList = new List<Unit>();


		User _user;
        /// <summary>
        /// Hooks the radar detector so its enter and exit events maintain _scanUnitList; without a
        /// User or radar manager here the list stays empty and nothing is targeted.
        /// </summary>
        void Start()
        {
            this._user = this.GetComponent<User>();
			if(null != _user && null != _user._radarMgr)
			{
				_user._radarMgr._Detector._OnEnter += this.OnEnter;
				_user._radarMgr._Detector._OnExit += this.OnExit;
			}
        }


		/// <summary>
		/// Refreshes a data object kept from an earlier frame with the current distance and angle
		/// from the main camera, and adds the current weapon's type; AniState is left as it was.
		/// </summary>
		private void UpdateAutotargetData(AutoTargetData autoTargetData, int autotargetType)
		{
			Vector3 distanceVector = autoTargetData.Target.transform.position - Camera.main.transform.position;
			float fDistance = distanceVector.magnitude;
			float fAngle = Vector3.Angle(Camera.main.transform.forward, distanceVector);

			autoTargetData.Distance = fDistance;
			autoTargetData.Angle = fAngle;

			autoTargetData.ScreenPos = autoTargetData.Target.transform.position;

			autoTargetData.AddType(autotargetType);
		}



		/// <summary>
		/// Builds data for a unit seen for the first time, with AniState Ready so that TypeToInsert
		/// treats it as a new lock and plays the sound.
		/// </summary>
		private AutoTargetData CreateAutoTargetData(Unit unit, int autotargetType)
		{
			AutoTargetData autoTargetData = new AutoTargetData();
			
			Vector3 distanceVector = unit.transform.position - Camera.main.transform.position;
			float fDistance = distanceVector.magnitude;
			float fAngle = Vector3.Angle(Camera.main.transform.forward, distanceVector);
			
			autoTargetData.Distance = fDistance;
			autoTargetData.Angle = fAngle;
			
			// ScreenPos holds the world position here; the screen test is done separately in
			// PositionToScreenPosition.
			autoTargetData.ScreenPos = unit.transform.position;
			
			autoTargetData.Target = unit;
			
			autoTargetData.AniState = EAniState.Ready;
			autoTargetData.Deltatime = 0;

			autoTargetData.AddType(autotargetType);
			autoTargetData.InstanceID = unit.GetInstanceID();

			return autoTargetData;

		}

        /// <summary>
        /// 기본 자동무기 조준 //잠금
        /// </summary>
        /// <param name="autoTargetData"></param>
		private bool IsPrimaryAutoTarget(AutoTargetData autoTargetData, int index)
        {
			// The box is centred on the screen, so a width of 50 accepts pixel offsets from -25 to
			// 25.
			float fMinHorLength = -_fPrimaryAutoTargetHorLength * 0.5f;
			float fMaxHorLength = _fPrimaryAutoTargetHorLength * 0.5f;
			
			float fMinVerLength = -_fPrimaryAutoTargetVerLength * 0.5f;
			float fMaxVerLength = _fPrimaryAutoTargetVerLength * 0.5f;

			// Example on a 1920x1080 screen: a target projected at (970, 550) gives offsets (10,
			// 10) and passes, while 1000 on x gives 40 and fails. A target behind the camera gets
			// a negative z and fails the range check.
			Vector3 ScreenPos = PositionToScreenPosition(autoTargetData.Target, autoTargetData.Distance);

			bool bIsAutoTarget = false;
			if(fMinHorLength <= ScreenPos.x && ScreenPos.x <= fMaxHorLength
			   && fMinVerLength <= ScreenPos.y && ScreenPos.y <= fMaxVerLength
			   && _fPrimaryAutoTargetExDistance <= ScreenPos.z && ScreenPos.z <= _fPrimaryAutoTargetDistance
			  )
			{
				bIsAutoTarget = true;
			}

			return bIsAutoTarget;
        }


        /// <summary>
        /// 보조 무기 조준. //정보 표시
        /// </summary>
        /// <param name="autoTargetData"></param>
		private bool IsSecondaryAutoTarget(AutoTargetData autoTargetData)
        {
			bool bIsAutoTarget = false;
			
			// Bounds here are strict, unlike the inclusive primary test: with the defaults a
			// target at exactly 10 or 500 metres is refused, and the angle must be under 22.5
			// degrees.
			float fDistance = autoTargetData.Distance;
			if(_SecondaryAutoTargetRadius > fDistance && fDistance > _fSecondaryAutoTargetExRadius
			   && autoTargetData.Angle < (_fSecondaryAutoTargetDegree * 0.5f))
			{
				bIsAutoTarget = true;
			}
			

            return bIsAutoTarget;
        }



		/// <summary>
		/// Linear search for the unit type's integer value in a weapon's accepted type list; an
		/// empty list accepts nothing.
		/// </summary>
		private bool InnerType(List<int> autoTargetObjectList, EUnitType unityType)
		{
			int count = autoTargetObjectList.Count;
			for(int i = 0; i < count; i++)
			{
				if(autoTargetObjectList[i] == (int)unityType)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Reports whether the weapon accepts the unit type and, if it does, hands back that
		/// weapon's auto-target type; otherwise the out value is 0.
		/// </summary>
		private bool InnerType(Weapon weapon, EUnitType unityType, out int autotargetType)
		{
			autotargetType = 0;
			if(InnerType(weapon.weaponbasedata.AutoTargetObjectList, unityType))
			{
				autotargetType = weapon.weaponbasedata._iAutoTargetType;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 락온타겟이 
		/// 현재 리스트 중에 
		/// 있으면
		/// 리스트 첫번쨰로 옮김, 없으면 그대로
		/// </summary>
		void AddFirstTarget()
		{
			// Moves the HUD's chosen non-player unit to the front of listNew with fresh data, so
			// TypeToInsert considers it first. The scan stops at the first weapon that does not
			// accept the unit's type, and the move only happens for the second weapon onward.
			VrHudUI vrHudUI = TSingleton<ContentsManager>.instance._vrHudUI;

			if(null == vrHudUI)
			{
				return;
			}
				Unit _nonPlayerUnit = vrHudUI.GetNonPlayerUnit ();

				if(_nonPlayerUnit != null)
				{
				int autotargetType = 0;
				int weaponCount = _Weapons.Count();
				Quaternion roll = Utility.GetHMDRoll();
				for(int j = 0; j < weaponCount; j++)
				{
					Weapon weapon = _Weapons[j];
					if(false == InnerType(weapon, _nonPlayerUnit.UnitType, out autotargetType))
					{
						return;
					}
					int newCount = listNew.Count;
					for(int i = 0; i < newCount; i++)
					{
						if(0 != j && listNew[i].Target == _nonPlayerUnit)
						{
							listNew.RemoveAt(i);
							
							AutoTargetData _AutoTargetData = CreateAutoTargetData(_nonPlayerUnit, autotargetType);
							_AutoTargetData.HMDRoll = roll;
							listNew.Insert(0, _AutoTargetData);
							
							break;
						}
					}
				}
					
					
				}
		}

		/// <summary>
		/// Raises the shared lock cap to the largest per-weapon limit; the cap starts at 1 and only
		/// grows.
		/// </summary>
		void SetAutotargetMaxCount()
		{
			int weaponCount = _Weapons.Count();
			for(int i = 0; i < weaponCount; i++)
			{
				if(_iAutoTargetMaxCount < _Weapons[i].weaponbasedata._iAutoTargetCountLimit)
				{
					_iAutoTargetMaxCount = _Weapons[i].weaponbasedata._iAutoTargetCountLimit;
				}
			}
		}
        void Update()
        {
			// While paused, the locks and lists from the last frame stay as they are.
			if(TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}


			if(null == GameManager.Player)
			{
				return;
			}

			if(false == GameManager.IsExist()) return;
			WeaponManager mgr = GameManager.instance.GetCurWeaponManager();
			if (null == mgr) return;

			if(null == _Weapons)
			{
				// FindAll returns an empty list rather than null, and that empty list stays
				// cached, so Update then returns below on every frame.
				_Weapons = mgr._listWeapon.FindAll(x => x.weaponbasedata._iAutoTargetCountLimit > 0);
				SetAutotargetMaxCount();
			}


			if(null == _Weapons)
			{
				return;
			}
			if(0 == _Weapons.Count)
			{
				return;
			}

			listMainData.Clear();
			listSubData.Clear();
			int weaponCount = _Weapons.Count();
			Weapon weapon = null;


			Quaternion roll = Utility.GetHMDRoll();
			for(int i = 0; i < weaponCount; i++)
			{
				weapon = _Weapons[i];
				// Weapons without ammo contribute no candidates this frame.
				if(1 > weapon.curammocount)
				{
					continue;
				}

				for(int j = 0; j < _scanUnitList.Count; j++)
				{
					Unit _unit = _scanUnitList[j];
					if(null == _unit)
					{
						continue;
					}
					if(false == _unit.IsAutoTargetable)
					{
						continue;
					}
					if(_unit.teamEnum == GameManager.Player.teamEnum)
					{
						continue;
					}
					if(false == _unit.isActiveAndEnabled)
					{
						continue;
					}

					AutoTargetData autoTargetData = null; 
					// A unit already locked last frame reuses its data object and keeps its
					// AniState, so it does not count as a new lock.
					if(_dicAutoTargetData.ContainsKey(_unit.GetInstanceID()))
					{
						autoTargetData = _dicAutoTargetData[_unit.GetInstanceID()];
						UpdateAutotargetData(autoTargetData, weapon.weaponbasedata._iAutoTargetType);
						
						autoTargetData.HMDRoll = roll;
					}
					else
					{
						int autotargetType = 0;
						// New units are only taken by weapons whose accepted list includes their
						// type.
						if(false == InnerType(weapon, _unit.UnitType, out autotargetType))
						{
							continue;
						}
						autoTargetData = CreateAutoTargetData(_unit, autotargetType);
						
						autoTargetData.HMDRoll = roll;
					}
					
					
					
					// A unit in both zones goes only to the main list. The same unit can be added
					// once per weapon; repeats are dropped later by the ID check in TypeToInsert.
					if(IsPrimaryAutoTarget(autoTargetData, j))
					{
						listMainData.Add(autoTargetData);
					}
					else if(IsSecondaryAutoTarget(autoTargetData))
					{
						listSubData.Add(autoTargetData);
					}

				}

			}


			
			
			// Main candidates are ordered by angle to the crosshair and secondary ones by
			// distance, and listNew puts every main candidate first.
			QuickSort(listMainData, 0, listMainData.Count - 1, true);
			QuickSort(listSubData, 0, listSubData.Count - 1, false);



			listNew.Clear();
			listNew.AddRange(listMainData);
			listNew.AddRange(listSubData);



			// Locks are rebuilt from nothing each frame; data for units still in range carries
			// over only through the references in listNew.
			_dicAutoTargetData.Clear();
			InsertAutoTargetList();
			
               

        }


		/// <summary>
		/// Recursive in-place quicksort over the inclusive range init to end, ascending by Angle
		/// when isAngle is set and by Distance otherwise. An empty list passes end -1 and nothing
		/// happens. Equal keys may change order.
		/// </summary>
		public static void QuickSort(List<AutoTargetData> array, int init, int end, bool isAngle = false)
		{
			
			if(init < end)
			{
				int mid = 0;
				if(isAngle)
				{
					mid = PartitionAngle(array, init, end);
				}
				else
				{
					mid = Partition(array, init, end);
				}
				QuickSort(array, init, mid - 1, isAngle);
				QuickSort(array, mid + 1, end, isAngle);
			}
		}
		
		/// <summary>
		/// Lomuto partition with the last element as pivot. Example by angle, [30, 10, 20]: with
		/// pivot 20, the 10 is swapped to index 0, then the pivot to index 1, giving [10, 20, 30]
		/// and returning 1.
		/// </summary>
		private static int Partition(List<AutoTargetData> array, int init, int end)
		{
			AutoTargetData pivote = array[end];
			
			int seta = init - 1;
			for(int i = init; i < end; i++)
			{
				if(array[i].Distance <= pivote.Distance)
				{
					seta++;
					Exchange(array, seta, i);
				}
			}
			Exchange(array, seta + 1, end);
			return seta + 1;
		}

		private static int PartitionAngle(List<AutoTargetData> array, int init, int end)
		{
			AutoTargetData pivote = array[end];
			
			int seta = init - 1;
			for(int i = init; i < end; i++)
			{
				if(array[i].Angle <= pivote.Angle)
				{
					seta++;
					Exchange(array, seta, i);
				}
			}
			Exchange(array, seta + 1, end);
			return seta + 1;
		}
		
		private static void Exchange(List<AutoTargetData> array, int i, int j) 
		{
			AutoTargetData temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}


		/// <summary>
		/// Adds the candidates this weapon accepts, in listNew order, while the shared dictionary
		/// is below count. The cap is shared by all weapons: with count 3 and a first weapon that
		/// accepts two units, the next weapon can add only one more.
		/// </summary>
		void TypeToInsert(Weapon weapon, int count, ref bool bPlaySound)
		{

			int newcount = listNew.Count;
			
			for(int i = 0; i < newcount; i++)
			{
				if(false ==  InnerType(weapon.weaponbasedata.AutoTargetObjectList, listNew[i].Target.UnitType))
				{
					continue;
				}

				if(_dicAutoTargetData.ContainsKey(listNew[i].Target.GetInstanceID()))
				{
					continue;
				}
				
				int curcount = _dicAutoTargetData.Count;
				if(curcount < count)
				{
					// ItemIndex records the insertion slot: 0 for the first lock, 1 for the
					// second, and so on.
					listNew[i].ItemIndex = curcount;
					_dicAutoTargetData.Add(listNew[i].Target.GetInstanceID(), listNew[i]);

					// Fresh entries from CreateAutoTargetData are Ready; a kept entry triggers the
					// sound only if its AniState is still Ready.
					if(EAniState.Ready == listNew[i].AniState)
					{
						bPlaySound = true;
					}
					
				}
			}
		}

        private void InsertAutoTargetList()
        {
            // With no candidates the dictionary stays empty, since Update has already cleared it.
            if (listNew.Count == 0)
            {
                return;
            }

			bool bPlaySound = false;
			int count = _Weapons.Count;
			for(int i = 0; i < count; i++)
			{
				TypeToInsert(_Weapons[i],_iAutoTargetMaxCount, ref bPlaySound);
			}

			// The sound plays at most once per frame, however many new locks there are.
			if(bPlaySound == true && null != LockOnSound)
			{
				Singleton<SoundManager>.instance.Play(LockOnSound.name, EAudioGroup.Player);
			}
        }

        private Vector3 PositionToScreenPosition(Unit unit, float distance)
        {
            // Converts to pixel offsets from the screen centre; z here is replaced by distance,
            // negated for targets behind the camera so the depth check rejects them.
            Vector3 vPos = Camera.main.WorldToScreenPoint(unit.transform.position);

            vPos.x -= Screen.width * 0.5f;
            vPos.y -= Screen.height * 0.5f;
			vPos.z = (vPos.z < 0) ? -distance : distance;
            return vPos;
        }

		/// <summary>
		/// Copies the zone sizes from the radar data and creates the lock dictionary. The radar's
		/// max count only sets the dictionary's starting capacity; the lock cap comes from the
		/// weapons.
		/// </summary>
		public void SetAutoTargetData(RadarData radarData)
		{
			_fPrimaryAutoTargetHorLength  = radarData._fPrimaryAutoTargetHorLength;
			_fPrimaryAutoTargetVerLength  = radarData._fPrimaryAutoTargetVerLength;
			_fPrimaryAutoTargetDistance   = radarData._fPrimaryAutoTargetDistance;
			_fPrimaryAutoTargetExDistance = radarData._fPrimaryAutoTargetExDistance;

			_fSecondaryAutoTargetDegree = radarData._fSecondayAutoTargetDegree;
			_SecondaryAutoTargetRadius = radarData._fSecondayAutoTargetRadius;
			_fSecondaryAutoTargetExRadius = radarData._fSecondayAutoTargetExRadius;

			_dicAutoTargetData = new Dictionary<int, AutoTargetData>(radarData._iAutoTargetMaxCount);

		}


		


		/// <summary>
		/// True once weapons are cached and at least one of them has ammo left.
		/// </summary>
		public bool IsUsable
		{
			get
			{
				if(null == _Weapons)
				{
					return false;
				}

				int WeaponCount = _Weapons.Where(x => x.curammocount > 0).Count();
				if(1 > WeaponCount)
				{
					return false;
				}
			
				return true;
			}
		}

		/// <summary>
		/// Drops all locks while disabled; the scanned unit list is kept.
		/// </summary>
		void OnDisable()
		{
			_dicAutoTargetData.Clear();
		}

		/// <summary>
		/// A unit that enters twice is listed twice, and each exit's Remove takes out one
		/// occurrence.
		/// </summary>
		private void OnEnter(Unit unit)
		{
			_scanUnitList.Add(unit);
		}

		private void OnExit(Unit unit)
		{
			_scanUnitList.Remove(unit);
		}
    }
}
