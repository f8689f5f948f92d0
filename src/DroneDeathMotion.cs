/*
 * Detonates a dying drone: it spawns the explosion effect, builds damage values for a damage
 * sphere at the owner's position and ends at once. OnStop then hands the agent to AIAgentMgr as
 * dead. Drones whose parent is the player take damage and range from the player unit's skill at
 * its current level; all others use the NPC's destruction ammo entry. If neither path yields data,
 * only the effect plays.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using TELRATO.AI;

namespace TELRATO
{
    [Category("★ TELRATO AI Actions")]
    public class DroneDeathMotion : ActionTask<AIAgent>
    {
        PerformSuicideAttackProp _performAction;

        public DroneDeathMotion()
        {

        }

        protected override void OnExecute()
        {
            base.OnExecute();

            // The suicide attack settings supply the explosion effect path used by PlayFX.
            _performAction = agent.PerformSuicideAttackProperties;

            PlayFX();

            AmmoData ammodata = null;
            // Comparing the parent with GameManager.Player decides which table drives the damage.
            if (agent.Owner.ParentUnit != null && agent.Owner.ParentUnit == GameManager.Player)
            {
                CreateDamageSphereSkillBase(out ammodata);
            }
            else
            {
                CreateDamageSphereAmmoSetBase(out ammodata);
            }
            if (ammodata != null)
            {
                DamageSphereChecker sphereChecker = new DamageSphereChecker();
                // The sphere is centred on the owner and tagged with its team; the remaining
                // arguments are left empty, zero or false.
                sphereChecker.Init(agent.Owner.transform.position, agent.Owner.teamEnum, null, ammodata, 0, 0, false, string.Empty, null);

                Singleton<DamageSphereProcessor>.instance.AddDamageSphere(sphereChecker);
            }

            EndAction();
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (agent != null)
            {
                // 서순 중요 : OnStop에서 호출하고  DoneAction을 부르던가 DoneAction 먼저 불러 주던가 아니면 OnStop을 부르기전에 DoneAction을 호출해줘야 한다.
                Singleton<AIAgentMgr>.instance.AddDeathAgent(agent);
            }
        }

        void PlayFX()
        {
            GameObject effect = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_performAction.ExplosionFxPath, true, true);
            if (effect != null)
            {
                effect.transform.position = agent.transform.position;
            }
        }

        void CreateDamageSphereSkillBase(out AmmoData ammoData)
        {
            ammoData = null;

            User user = GameManager.Player;
            UnitElem unitElem = Singleton<UserData>.instance.Unit.Find(user.UnitIndex);
            if (unitElem == null)
            {
                return;
            }

            // 유닛의 선택된 스킬그룹에서 현재 레벨링되어있는 값을 얻어옴
            int SkillIndex = Singleton<TableManager>.instance.playerUnitSkillGroup.FindSkillIndex(user.playerUnitData.PlayerUnitSkillGroupIndex, unitElem.MyUnitLevel);

            // The lookup chain runs unit entry, then skill index for the unit's level, then skill
            // data, then the drone spawn effect; any missing link leaves ammoData null.
            PlayerUnitSkillData unitSkillData = Singleton<TableManager>.instance.playerUnitSkill.FindData(SkillIndex);
            if (unitSkillData == null)
            {
                return;
            }

            SkillEffectDroneSpawnData skill = Singleton<TableManager>.instance.skillEffectDroneSpawnTable.FindData(unitSkillData.SkillIndex);
            if(skill == null)
            {
                return;
            }

            // A new AmmoData that carries only the damage value and range from the skill.
            ammoData = new AmmoData();
            ammoData._iDamageValue = skill.DamageValue;
            ammoData._fDamageRange = skill.DamageRange;
        }

        void CreateDamageSphereAmmoSetBase(out AmmoData ammoData)
        {
            ammoData = null;

            NonPlayerUnit npcUnit = agent.Owner.gameObject.GetComponent<NonPlayerUnit>();

            if (npcUnit != null)
            {
                // The NPC's DestructionDamageIndex selects an ammo entry; without a NonPlayerUnit
                // component ammoData stays null.
                ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(npcUnit.DestructionDamageIndex);
            }
        }
    }
}
