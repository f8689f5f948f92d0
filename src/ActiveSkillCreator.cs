/*
 * Turns a skill table index into a working active skill for a unit, and lists what a skill group
 * needs loaded. VRCreate calls CreateFunction, which looks up the skill row and builds the
 * condition and function pair matching its SkillType. CreateFunction registers that pair on the
 * unit's _SkillManager and returns the function. VRCreate then wraps the function in a Daydream
 * controller command and hands it to CommandManager. GetSkillPreLoadDatas reads the same tables
 * for a group's first skill and returns the resource keys that skill type uses.
 */
using TELRATO;
using TELRATO.Input;
using TELRATO.Command;
using TELRATO.Input.Command;
using System.Collections.Generic;

namespace TELRATO
{
	public class ActiveSkillCreator
	{
		/// <summary>
		/// Does nothing when the skill index has no row or an unrecognised SkillType, so no command
		/// replaces the current active skill.
		/// </summary>
		public static void VRCreate(Unit unit, int skillIndex)
		{
			ActiveSkillCondition.InvokeFunction function = CreateFunction(unit, skillIndex);
			if (function == null)
				return;

			ICommand command = null;

			command = new ActiveSkillCommand_DaydreamController(function, ECommand.ActiveSkill);

			CommandManager.instance.SetActiveSkill(command);
		}

		/// <summary>
		/// Returns null for a missing row or for a SkillType other than the five handled strings;
		/// the string match is case-sensitive.
		/// </summary>
		protected static ActiveSkillCondition.InvokeFunction CreateFunction(Unit unit,
			int skillIndex)
		{
			PlayerUnitSkillData data =
					TableManager.instance.playerUnitSkill.FindData(skillIndex);
			
			ActiveSkillCondition condition = null;
			ActiveSkillCondition.InvokeFunction function = null;
			if (data != null)
			{
				switch (data.SkillType)
				{
				case "EMP":
					condition = new EMPCondition(unit, data);
					function = new EMPFunction(condition, data.SkillIndex);
					break;
				case "Bomber":
					condition = new BomberCondition(unit, data);
					function = new BomberFunction(condition, data.SkillIndex);
					// On the Daydream_v2 device the bomber function is also handed to
					// CommandManager directly.
					if(InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
					{
						CommandManager.instance.SetBomberFunction(function as BomberFunction);
					}
					break;
				case "DroneSpawn":
					condition = new DroneSpawnCondition(unit, data);
					function = new DroneSpawnFunction(condition, data.SkillIndex);
					break;
				case "Shield":
					condition = new ShieldCondition(unit, data);
					function = new ShieldFunction(condition, data.SkillIndex);
					break;
				case "Flare":
					condition = new FlareCondition(unit, data);
					function = new FlareFunction(condition, data.SkillIndex);
					break;
				}
			}

			// Registration only happens when both halves were built, so an unknown type leaves the
			// unit's skill manager untouched.
			if (condition != null &&
				function != null)
			{
				unit._SkillManager.Add(condition, function);
			}

			return function;
		}

		/// <summary>
		/// Only the skill at position 0 of the group is inspected. Keys are resource paths, each
		/// paired with an integer amount. Dictionary.Add throws if a table path repeats a key
		/// already added, for example an FxPath equal to the ammo resource path.
		/// </summary>
		public static Dictionary<string, int> GetSkillPreLoadDatas(
			int skillGroupIndex)
		{
			Dictionary<string, int> result = new Dictionary<string, int>();

			PlayerUnitSkillData data =
				TableManager.instance.playerUnitSkill.FindData(
					TableManager.instance.playerUnitSkillGroup.FindSkillIndex(
					skillGroupIndex, 0));

			if (data != null)
			{
				switch (data.SkillType)
				{
				case "EMP":
					result.Add("sound_weapon_emp_fire", 3);
					result.Add("sound_weaponHit_emp_terrain_02", 3);
					// Table-driven paths are added only when their rows exist; the fixed sound
					// keys above are added regardless.
					SkillEffectEMPData empData =
						TableManager.instance.skillEffectEmpTable.FindData(data.SkillIndex);
					if (empData != null)
					{
						result.Add(empData.FxPath, 10);
						AmmoData ammoData =
							TableManager.instance.ammomanager.FindIndex(empData.AmmoSetIndex);
						if (ammoData != null)
						{
							result.Add(ammoData._strResourcePath, 10);
						}
					}

					break;
				case "Bomber":
					result.Add("object_BomberData", 1);
					result.Add("sound_weapon_laser_shot", 1);
					result.Add("sound_weapon_laser_loop", 1);
					result.Add("sound_weapon_laser_end", 1);
					result.Add("fx_Dummy_LaserPointer_Beam", 1);
					result.Add("fx_BombProjector", 1);
					result.Add("fx_TestModel", 10);
					// The ammo row supplies both the projectile resource and its explosion effect.
					SkillEffectBombardmentData bombData =
						TableManager.instance.skillEffectBombardmentTable.FindData(data.SkillIndex);
					if (bombData != null)
					{
						AmmoData ammoData =
							TableManager.instance.ammomanager.FindIndex(bombData.AmmoSetIndex);
						if (ammoData != null)
						{
							result.Add(ammoData._strResourcePath, 10);
							result.Add(ammoData._strExplosionEffect, 10);
						}
					}

					break;
				case "DroneSpawn":
					result.Add("sound_weapon_drone_fire", 10);
					result.Add("sound_weapon_drone_move", 10);
					SkillEffectDroneSpawnData droneData =
						TableManager.instance.skillEffectDroneSpawnTable.FindData(data.SkillIndex);
					if (droneData != null)
					{
						result.Add(droneData.SpawnFxPath, 10);
					}
					result.Add("ai_DroneFSM", 5);
					result.Add("munit_Air_Drone_Ally", 10);

					break;
				case "Shield":
					result.Add("sound_weapon_shield_fire", 1);
					result.Add("sound_weapon_shield_underattack", 10);
					SkillEffectShieldData shieldData =
						TableManager.instance.skillEffectShieldTable.FindData(data.SkillIndex);
					if (shieldData != null)
					{
						result.Add(shieldData.ShieldEnableFxPath, 2);
						result.Add(shieldData.ShieldFxPath, 2);
					}

					break;
				case "Flare":
					result.Add("object_FlareData", 1);
					result.Add("sound_weapon_flare_generate", 1);
					result.Add("sound_weapon_flare_fire", 10);
					result.Add("fx_Enemy_CommonRocket_Explosion", 10);
					SkillEffectFlareData flareData =
						TableManager.instance.skillEffectFlareTable.FindData(data.SkillIndex);
					if (flareData != null)
					{
						result.Add(flareData.FlareDecoyFxPath, 20);
					}

					break;
				}
			}

			return result;
		}
	}
}
