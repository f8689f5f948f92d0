/*
 * Tracks which units and enemy projectiles are inside a radar cylinder around a position. For each
 * item, it raises enter, stay or exit callbacks as items join, remain in or leave the remembered
 * result lists. Initialize must supply the radar data, and InitRadarUI(true) must be called,
 * before Search does anything. Each Search pulls fresh ally, enemy and neutral unit lists and
 * enemy projectile lists from the managers and runs each list through Detect, which compares the
 * IsDetect result against list membership.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
	public class Detector
	{
		private ETeam _team = ETeam.Unknown;
		private RadarData _radarData = null;
		/// <summary>
		/// Search returns early until this is set to true.
		/// </summary>
		private bool _bRadarUiInit = false;

		public System.Action<Unit> _OnEnter { get; set; }
		public System.Action<Unit> _OnStay { get; set; }
		public System.Action<Unit> _OnExit { get; set; }
		
		public System.Action<Projectile> _OnEnterProjectile { get; set; }
		public System.Action<Projectile> _OnStayProjectile { get; set; }
		public System.Action<Projectile> _OnExitProjectile { get; set; }
		
		private List<Unit> _allyUnitList = new List<Unit>();
		private List<Unit> _enemyUnitList = new List<Unit>();
		private List<Unit> _neutralUnitList = new List<Unit>();
		private List<Projectile> _enemyProjectileList = new List<Projectile>();

		public void Initialize(ETeam team, RadarData radarData) {
			_team = team;
			_radarData = radarData;
		}
		
		public void InitRadarUI(bool bInit) {
			_bRadarUiInit = bInit;
		}

		/// <summary>
		/// Uses pos as the centre of the radar cylinder for every list.
		/// </summary>
		public void Search(Vector3 pos) {
			if(_radarData == null) {
				Debug.LogError("Not Initialize");
				return;
			}

			if(!_bRadarUiInit) {		// 아직 레이더 UI 셋팅이 안끝나서 라디어 기능 비활성하고 있다.
				return;
			}

			List<Unit> allyUnits = Singleton<UnitManager>.instance.GetAllyList(_team);
			List<Unit> enemyUnits = Singleton<UnitManager>.instance.GetEnemyList(_team);
			List<Unit> neutralUnits = Singleton<UnitManager>.instance.GetNeutralList(_team);
			Detect(allyUnits, ref _allyUnitList, pos);
			Detect(enemyUnits, ref _enemyUnitList, pos);
			Detect(neutralUnits, ref _neutralUnitList, pos);
			
			List<Projectile> enemyProjectiles = Singleton<ProjectileManager>.instance.GetEnemyProjectileList(_team);
			Detect(enemyProjectiles, ref _enemyProjectileList, pos);
		}
		
		public void Detect( List<Unit> list, ref List<Unit> result, Vector3 pos )
		{
			int iCount = list.Count;
			for(int i = 0; i < iCount; ++i) {
				var unit = list[i];
				
				if(unit.death) {
					if(IsContains( result, unit )) {
						result.Remove( unit );
						
						if(_OnExit != null) {
							_OnExit(unit);
						}

						--i;
					}
					continue;
				}
				// A unit that is not RenderVisible is skipped entirely. It is neither added nor
				// removed, so it keeps its current membership in result.
				if ( false == unit.RenderVisible )
					continue;
					
				if(!IsDetect(unit, pos)) {
					if(IsContains( result, unit )) {
						result.Remove( unit );
						if(_OnExit != null) {
							_OnExit(unit);
						}
						
						--i;
					}
					continue;
				}
				
				// A unit already tracked fires _OnStay on each Search; a newly detected unit is
				// added and fires _OnEnter once.
				if(IsContains( result, unit )) {
					if(_OnStay != null) {
						_OnStay(unit);
					}
				}
				else {
					result.Add( unit );
					
					if(_OnEnter != null) {
						_OnEnter(unit);
					}
				}
			}
		}
		
		/// <summary>
		/// Works like the unit version, except a newly detected projectile is only added, with no
		/// enter callback.
		/// </summary>
		public void Detect( List<Projectile> list, ref List<Projectile> result, Vector3 pos )
		{
			int iCount = list.Count;
			for(int i = 0; i < iCount; ++i) {
				var projectile = list[i];
				
				if(!IsDetect(projectile, pos)) {
					if(IsContains( result, projectile )) {
						result.Remove( projectile );
						if(_OnExitProjectile != null) {
							_OnExitProjectile(projectile);
						}
						
						--i;
					}
					continue;
				}
				
				if(IsContains( result, projectile )) {
					if(_OnStayProjectile != null) {
						_OnStayProjectile(projectile);
					}
				}
				else {
					result.Add( projectile );
				}
			}
		}
		
		public bool IsContains( List<Unit> list, Unit unit ) {
			int iCount = list.Count;
			for(int i = 0; i < iCount; ++i) {
				if(list[i] == unit) {
					return true;
				}
			}
			return false;
		}
		
		public bool IsContains( List<Projectile> list, Projectile projectile ) {
			int iCount = list.Count;
			for(int i = 0; i < iCount; ++i) {
				if(list[i] == projectile) {
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Excludes dead, inactive and undetectable units, human-controlled users, hidden
		/// non-player units without an indicator, units whose linked unit is undetectable, and the
		/// local unit in PVP or special stages. It then applies the radar volume test.
		/// </summary>
		private bool IsDetect(Unit unit, Vector3 pos) {
			if(unit == null) {
				return false;
			}
			
			if(unit.death) {
				return false;
			}
			
			if(unit.gameObject.activeSelf == false) {
				return false;
			}
			
			if(unit.IsDetectable == false) {
				return false;
			}
			
			if(unit.controlType == EUnitControlType.ePlayerControl) {
				User user = unit as User;
				if(user != null) {
					if(user.AIControlMode  == false) {
						return false;
					}
				}
			}
			
			int iDetectionResistance = 0;
			if(unit.controlType == EUnitControlType.eNonPlayerControl) {		// NonPlayer는 레이더 UI에 표시 유무 지정 가능
				NonPlayerUnit nonPlayer = unit as NonPlayerUnit;
				if(nonPlayer != null) {
					// A non-player unit with no radar dot is still detectable if it has an
					// indicator, but then its detection resistance shrinks the radar radius in
					// IsInner.
					if(nonPlayer.IsDisplayRaderDot == false) {
						if(nonPlayer.UnitIndicator == EUnitIndicator.None) {
							return false;
						}

						// 레이더 디텍션 저항값.
						iDetectionResistance = nonPlayer.unitTable.DetectionResistance;
					}
				}
			}

			if(unit.aiAgent != null && unit.aiAgent.LinkedUnit != null && 
			   !unit.aiAgent.LinkedUnit.IsDetectable) {
				return false;
			}

			if(Singleton<CampaignManager>.instance.StageType == EStageType.PVP) {
				// In PVP, the unit whose instance ID the stage manager holds is excluded. In
				// special stages, the player is excluded.
				if(Singleton<PvPStageManager>.instance._iUnitInstanceID == unit.GetInstanceID()) {
					return false;
				}
			}
			else if(Singleton<CampaignManager>.instance.StageType == EStageType.Special) {
				if(GameManager.Player.GetInstanceID() == unit.GetInstanceID()) {
					return false;
				}
			}

			if(!IsInner( pos, unit.transform.position , iDetectionResistance)) {
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Only a live, active, guided projectile whose target is the gunship and which lies inside
		/// the radar volume counts as detected.
		/// </summary>
		private bool IsDetect(Projectile projectile, Vector3 pos) {
			if(projectile == null) {
				return false;
			}
			
			if(projectile.death) {
				return false;
			}
			
			if(null == projectile.Target) {
				return false;
			}
			
			if(projectile._ammoData._eGuideSystemType == EGuideSystemType.NoGuide) {
				return false;
			}
			
			if(projectile.Target.gameObject.GetInstanceID() != GameManager.instance._gunshipObject.GetInstanceID()) {
				return false;
			}
			
			if(projectile.gameObject.activeSelf == false) {
				return false;
			}
			
			if(!IsInner( pos, projectile.transform.position )) {
				return false;
			}
			
			return true;
		}

		private bool IsInner(Vector3 vBase, Vector3 vDest, int iDetectionResistance = 0)
		{
			if(_radarData == null) {
				return false;
			}
			
			// The height test is a slab of _fRadarHeight centred on vBase, with both edges
			// inclusive.
			float fHalf = _radarData._fRadarHeight * 0.5f;
			float fUpper = vBase.y + fHalf;
			float fBottom = vBase.y - fHalf;
			// 높이 체크.
			if(fBottom <= vDest.y && vDest.y <= fUpper) {
				vBase.y = 0f;
				vDest.y = 0f;
				
				// Domain Setting
				float distFromCenter = 0f;
				if(iDetectionResistance != 0) {
					// Shrinks the horizontal radius by the ratio resistance / _fRadarRadiusMin.
					// For example, with a radius of 100, a minimum of 50 and a resistance of 10,
					// the ratio is 0.2, so the domain is 80.
					distFromCenter = iDetectionResistance / _radarData._fRadarRadiusMin;
				}
				float distance = Vector3.Distance(vBase, vDest);
				float domain = _radarData._fRadarRadius - _radarData._fRadarRadius * distFromCenter;
				if(domain >= distance) {
					return true;
				}
			}
			
			return false;
		}
	}
}
