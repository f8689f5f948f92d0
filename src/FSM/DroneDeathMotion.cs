/*
 * Makes the agent's owner explode once: it plays the explosion effect, builds damage data,
 * registers a damage sphere at the owner's position for its team, and ends the action in the same
 * call. Damage comes from the player's skill tables when the owner's parent unit is the player,
 * and otherwise from the owner's NonPlayerUnit destruction damage entry. OnStop hands the agent to
 * AIAgentMgr's death list.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO.FSM
{
	//==================================================================================================
	/// <summary>
	/// Owner를 죽인다.
	/// </summary>
	//==================================================================================================
	public class DroneDeathMotion : ActionTask<AIAgent>
	{
		private PerformSuicideAttackProp	_performAction;

		//=====================================================
		//	생성자.
		//=====================================================
		public DroneDeathMotion()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();

			_performAction = agent.PerformSuicideAttackProperties;

			PlayFX();

			AmmoData ammoData = null;
			// Player-parented drones take their damage from the spawning skill; all others use
			// their own destruction ammo entry.
			if (GameManager.Player != null && agent.Owner.ParentUnit != null && agent.Owner.ParentUnit == GameManager.Player)
			{
				CreateDamageSphereSkillBase(out ammoData);
			}
			else
			{
				CreateDamageSphereAmmoSetBase(out ammoData);
			}

			// Any failed lookup leaves ammoData null, so no damage is dealt, but the effect still
			// plays and the action still ends.
			if (ammoData != null)
			{
				DamageSphereChecker damageSphereChecker = new DamageSphereChecker();
				damageSphereChecker.Init(agent.Owner.transform.position,
										agent.Owner.teamEnum,
										null,
										ammoData,
										0,
										0,
										false,
										string.Empty,
										null);
				DamageSphereProcessor.instance.AddDamageSphere(damageSphereChecker);
			}			

			EndAction();
		}

		protected override void OnStop()
		{
			base.OnStop();
			if (agent != null)
			{
				AIAgentMgr.instance.AddDeathAgent(agent);
			}
		}

		//=====================================================
		//	폭발 이펙트를 재생한다.
		//=====================================================
		private void PlayFX()
		{
			GameObject explosionEffect	= null;
			// The effect is placed at the agent's position only when the load returns an object.
			explosionEffect				= ResourceManager.instance.LoadResource<GameObject>(_performAction.ExplosionFxPath, true, true);
			if(explosionEffect != null)
				explosionEffect.transform.position = agent.transform.position;
		}

		private void CreateDamageSphereSkillBase(out AmmoData ammoData)
		{
			ammoData = null;

			User user = GameManager.Player;
			// The lookup chain is: owned unit by the player's unit index, then skill index from
			// the skill group and unit level, then skill data, then drone-spawn data; a miss at
			// any step returns with null.
			UnitElem unitElem = UserData.instance.Unit.Find(user.UnitIndex);

			if (unitElem == null)
			{
				return;
			}

			int skillIndex = TableManager.instance.playerUnitSkillGroup.FindSkillIndex(user.playerUnitData.PlayerUnitSkillGroupIndex, unitElem.MyUnitLevel);
			PlayerUnitSkillData playerUnitSkillData = TableManager.instance.playerUnitSkill.FindData(skillIndex);

			if (playerUnitSkillData == null)
			{
				return;
			}

			SkillEffectDroneSpawnData skillEffectDroneSpawnData = TableManager.instance.skillEffectDroneSpawnTable.FindData(playerUnitSkillData.SkillIndex);
			if (skillEffectDroneSpawnData == null)
			{
				return;
			}

			// Only damage value and range are filled; other fields keep AmmoData's defaults.
			ammoData = new AmmoData();
			ammoData._iDamageValue = skillEffectDroneSpawnData.DamageValue;
			ammoData._fDamageRange = skillEffectDroneSpawnData.DamageRange;
		}

		private void CreateDamageSphereAmmoSetBase(out AmmoData ammoData)
		{
			ammoData = null;

			NonPlayerUnit nonPlayerUnit = agent.Owner.gameObject.GetComponent<NonPlayerUnit>();
		
			if (nonPlayerUnit != null)
			{
				ammoData = TableManager.instance.ammomanager.FindIndex(nonPlayerUnit.DestructionDamageIndex);
			}
		}
	}
}
