/*
 * Singleton front end for projectile bookkeeping. It builds the physics layer masks for each
 * projectile kind once, registers projectiles in a ProjectileCache for ally and enemy queries, and
 * keeps a separate flat list of flares. Release clears both so the next stage starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO {
	public class ProjectileManager : Singleton<ProjectileManager> {
		/// <summary>
		/// Each value except Count indexes _layerMasks; Count only sizes the array.
		/// </summary>
		public enum ELayerType {
			PreCollisionCheck = 0,
			Linear,
			Cannon,
			InduceAntiShipWater,
			Induce,
			LaserBeam,
			Count
		}

		private int[] _layerMasks = null;
		private List<Projectile> _flareList = new List<Projectile>();
		private ProjectileCache _projectileCache = new ProjectileCache();

		public ProjectileManager() { }

		void Awake() {
			if (_layerMasks == null) {
				SetLayerMasks();
			}
		}

		/// <summary>
		/// Builds the masks on demand if called before Awake; Count yields 0, a mask that matches
		/// no layer.
		/// </summary>
		public int GetLayerMask(ELayerType layerType) {
			int mask = 0;
			if (_layerMasks == null) {
				SetLayerMasks();
			}

			if (layerType != ELayerType.Count) {
				mask = _layerMasks[(int)layerType];
			}

			return mask;
		}

		void SetLayerMasks() {
			if (_layerMasks == null) {
				_layerMasks = new int[(int)ELayerType.Count];

				// Each mask is the complement of its listed layers. PreCollisionCheck skips unit
				// and Player layers but keeps terrain and water, and Linear skips Terrain and
				// Water but keeps units. Cannon keeps terrain, water and units but skips Player,
				// and InduceAntiShipWater skips Water. Induce and LaserBeam skip the same set.
				_layerMasks[0] = ~((1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("UnitAlly")) |
								(1 << LayerMask.NameToLayer("UnitEnemy")) |
								(1 << LayerMask.NameToLayer("Player")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));

				_layerMasks[(int)ELayerType.Linear] = ~((1 << LayerMask.NameToLayer("Terrain")) |
								(1 << LayerMask.NameToLayer("Water")) |
								(1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));

				_layerMasks[(int)ELayerType.Cannon] = ~((1 << LayerMask.NameToLayer("Player")) |
								(1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));

				_layerMasks[(int)ELayerType.InduceAntiShipWater] = ~((1 << LayerMask.NameToLayer("Water")) |
								(1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));

				_layerMasks[(int)ELayerType.Induce] = ~((1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));

				_layerMasks[(int)ELayerType.LaserBeam] = ~(
								(1 << LayerMask.NameToLayer("Boundary")) |
								(1 << LayerMask.NameToLayer("MissionArea")) |
								(1 << LayerMask.NameToLayer("DamageSphere")) |
								(1 << LayerMask.NameToLayer("TransparentFX")) |
								(1 << LayerMask.NameToLayer("SpecialItem")) |
								(1 << LayerMask.NameToLayer("Trigger")) |
								(1 << LayerMask.NameToLayer("AntiCollision")));
			}
		}

		public void Initialize() {
		}

		public void AddProjectile(Projectile projectile) {
			// Friendly fire is copied at registration, so a later option change leaves projectiles
			// already in flight unaffected.
			projectile._isFriendlyFire = GameManager.instance._stageOption._isFriendlyFire;
			_projectileCache.Cache(projectile);
		}

		public List<Projectile> GetAllyProjectileList(ETeam team) {
			return _projectileCache.GetAllyList(team);
		}

		public List<Projectile> GetEnemyProjectileList(ETeam team) {
			return _projectileCache.GetEnemyList(team);
		}

		public void RemoveProjectile(Projectile projectile) {
			_projectileCache.Remove(projectile);
		}

		/// <summary>
		/// Flares go only to this flat list and are not entered into the team cache.
		/// </summary>
		public void AddFlare(Projectile projectile) {
			_flareList.Add(projectile);
		}

		public List<Projectile> GetEnemyFlareList(ETeam side) {
			// A fresh list is built on every call, so the caller may keep or change it.
			List<Projectile> list = new List<Projectile>();
			for (int i = 0; i < _flareList.Count; ++i) {
				if (UnitManager.IsEnermy(side, _flareList[i]._team)) {
					list.Add(_flareList[i]);
				}
			}

			return list;
		}

		public void RemoveFlare(Projectile projectile) {
			int count = _flareList.Count;
			for (int i = 0; i < count; ++i) {
				// Matched by instance ID and only the first match is removed, so a flare added
				// twice needs two removals.
				if (_flareList[i].GetInstanceID() == projectile.GetInstanceID()) {
					_flareList.RemoveAt(i);
					break;
				}
			}
		}

		public override void Release() {
			_projectileCache.Clear();
			_flareList.Clear();
			base.Release();
		}
	}
}
