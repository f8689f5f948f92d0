/*
 * Collects the damage requests raised during a frame and resolves them together in LateUpdate.
 * First, each queued FormulaEvent is evaluated into one shared Result. The outcome is merged by
 * target instance ID into a single UnitDamage or WorldObjDamage entry, and those entries are
 * applied. Finally, the queued TaskSenders hand out their side-effect tasks. All four collections
 * are per-frame buffers that the processing steps clear after use, so callers only need to call
 * AddEvent or AddTask during the frame. Units are damaged before world objects, and tasks run
 * last, so they see deaths caused by this frame's damage.
 */
using TELRATO.SmallTask;
using System.Collections.Generic;
using UnityEngine;

namespace TELRATO
{
    /// <summary>
    /// 공식 처리를 담당하는 매니저 클래스이다.
    /// </summary>
    public class FormulaManager : Singleton<FormulaManager>
    {
        /// <summary>
        /// Keyed by the unit's GetInstanceID, so each unit gets at most one combined damage entry
        /// per frame.
        /// </summary>
        protected Dictionary<int, UnitDamage> _dicUnitDamage = new Dictionary<int, UnitDamage>();
        ///WorldObj단위로 처리를 하게 되면서 추가됨
        Dictionary<int, WorldObjDamage> _worldObjDamages = new Dictionary<int, WorldObjDamage>();           //월드오브젝트 피해량 모음.

        private List<FormulaEvent>      _listFormulaEvent = new List<FormulaEvent>();                       //유닛에게 피해를 입히는 행동임 - ammo  등등...
                                                                                                            //받아서 저장후 한번에.. < 전달 < 처리 < 피해적용 그후 효과등등.

        private List<TaskSender>        _listTaskSender = new List<TaskSender>();

        protected FormulaManager() { }

        /// <summary>
        /// 초기화 함수.
        /// </summary>
        public void Init()
        {
            // Drops anything queued but not yet processed, including pending tasks, which will
            // then never run.
            _listFormulaEvent.Clear();

            _dicUnitDamage.Clear();
            _worldObjDamages.Clear();
            _listTaskSender.Clear();

            _eventResult.Clear();
        }

        /// <summary>
        ///피해를 가할 이벤트.
        /// </summary>
        /// <param name="formulaEvent"></param>
        public void AddEvent(FormulaEvent formulaEvent)
        {
            _listFormulaEvent.Add(formulaEvent);
        }
        /// <summary>
        ///부가효과 작업을 추가한다.
        /// </summary>
        public void AddTask(TaskSender taskSender)
        {
            _listTaskSender.Add(taskSender);
        }

        FormulaEvent.Result _eventResult = new FormulaEvent.Result();
        /// <summary>
        /// LateUpdate runs after every Update call of the frame, so hits queued from Update in the
        /// same frame are included. While the game is paused it returns before any step, which
        /// leaves queued events and tasks in place for the first unpaused frame.
        /// </summary>
        private void LateUpdate()
        {
            /// 게임이 멈춰 있으면 처리 하지 않는다.
            if (TSingleton<GameEnviroment>.instance.isPauseGame)
                return;

            UpdateFormularEvents();

            /// 충돌검사까지 끝낸 이후에 읽어들인 유닛 충돌검사 리스트를 통해
            /// 실제 피해에 대한 처리를 한다.
            ApplyUnitDamage();
            /// worldObj에 대한 처리합니다.
            ApplyWorldObjDamage();


            // 부가효과
            for (int i = 0, count = _listTaskSender.Count; i < count; ++i)
            {
                // Receivers killed by the damage applied above are skipped inside Execute.
                _listTaskSender[i].Execute();
            }
            // Clearing here keeps each TaskSender to a single Execute call. Execute nulls its own
            // fields, so a second call would have no receiver to read.
            _listTaskSender.Clear();

        }

        /// <summary>
        /// 피해 계산 함수를 돌린다.
        /// </summary>
        private void UpdateFormularEvents()
        {
            // Count is read once, so an event added during this loop is not reached and is then
            // removed by the Clear below.
            for (int i = 0, count = _listFormulaEvent.Count; i < count; ++i)
            {
                #region ReDefine Define

                Unit unit = null;
                WorldObject worldObj = null;

                // _eventResult is one shared buffer. Each shown UpdateFormula overwrites its
                // fields first. A false return leaves unit and worldObj null, so nothing is
                // recorded for that event.
                if (_listFormulaEvent[i].UpdateFormula(ref _eventResult))
                {
                    unit = _listFormulaEvent[i].GetTargetUnit();
                    worldObj = _listFormulaEvent[i].GetTargetWorldObj();

                }
                #endregion
                ///preditorUnit, worldObj는 둘중 하나만 있을수 밖에 없다.
                if (unit != null)
                    SetUnitDamage(unit, _eventResult);

                if (worldObj != null)
                    SetWorldObjDamage(worldObj, _eventResult);
            }

            _listFormulaEvent.Clear();
        }


        /// <summary>
        /// 값을 합쳐주는 새로운 메서드를 추가시켜 줍니다.
        /// 추가시켜줄때 이미 하나의 프레임에 같은 유닛이 있으면 하나로 합쳐줍니다.
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="result"></param>
        private void SetUnitDamage(Unit unit, FormulaEvent.Result result)
        {
            // 총알 종류에 따라서 데미지가 저하됩니다.
            result.damage = unit.PrevDamageProcess(result.damage, (EWeaponType)result.eWeaponType);

            // Damage is reduced per hit by PrevDamageProcess before summing. The first event for a
            // unit in a frame fixes the hit position, effects, attacker and weapon data, and later
            // events only add damage. Example: hits of 30 and then 20 give one entry of 50 that
            // carries the first hit's attacker.
            if (_dicUnitDamage.ContainsKey(unit.GetInstanceID()))
            {
                var unitDamage = _dicUnitDamage[unit.GetInstanceID()];

                unitDamage._fDamage += result.damage;
            }
            else
            {
                UnitDamage unitDamage = new UnitDamage();

                unitDamage._unit = unit;
                unitDamage._fDamage = result.damage;
                unitDamage._vPos = result.hitPos;
                unitDamage._iCameraEffectIndex = result.cameraEffectIndex;
                unitDamage._iVibrationEffectIndex = result.vibrationEffectIndex;

                unitDamage._strAttackUnitName = result.unitName;
                unitDamage._attackUnit        = result.attackUnit;

                unitDamage.DamageRange = result.damageRange;
                unitDamage.DamageDistance = result.damageDistance;

                unitDamage._iAmmoSetIndex = result.ammoSetIndex;
                unitDamage.WeaponType = result.eWeaponType;

                // 리스트에 추가해 주자
                _dicUnitDamage.Add(unit.GetInstanceID(), unitDamage);
            }

        }
        private void SetWorldObjDamage(WorldObject worldObj, FormulaEvent.Result result)
        {
            result.damage = worldObj.PrevDamageProcess(result.damage, (EWeaponType)result.eWeaponType);
            int key = worldObj.GetInstanceID();
            // Uses the same merge rule as SetUnitDamage, keyed by the world object's instance ID.
            // The first hit's position, effects and attacker are kept, and later hits only add to
            // damage.
            if (_worldObjDamages.ContainsKey(key))
            {
                WorldObjDamage d = _worldObjDamages[key];
                d.damage += result.damage;
            }
            else
            {
                WorldObjDamage d = new WorldObjDamage();
                d.worldObj = worldObj;
                d.damage = result.damage;

                d.hitPos = result.hitPos;
                d.cameraEffectIndex = result.cameraEffectIndex;
                d.vibrationEffectIndex = result.vibrationEffectIndex;
                d.attackUnit = result.attackUnit;

                d.range = result.damageRange;
                d.distance = result.damageDistance;

                d.ammoSetIndex = result.ammoSetIndex;
                d.weaponType = result.eWeaponType;

                _worldObjDamages.Add(key, d);
            }
        }


        /// <summary>
        /// 그냥 더하지 않고 모든 유닛의 피해를 종합해서 받는다.
        /// </summary>
        void ApplyUnitDamage()
        {
            // The enumerator is used directly, so Damage must not add to or remove from
            // _dicUnitDamage during this loop. Changing the dictionary would make MoveNext throw.
            Dictionary<int, UnitDamage>.Enumerator enumerator = _dicUnitDamage.GetEnumerator();
            while(enumerator.MoveNext())
            {
                UnitDamage unitDamage = enumerator.Current.Value;

                /// 데미지에 대해서 처리를 하면서 죽은 경우 ret = true값이 넘어온다.
                if (unitDamage._unit != null && !unitDamage._unit.death && unitDamage._fDamage > 0.0f)
                {
                    // Entries for null or already dead units, or with a total of zero or less,
                    // never reach here. The returned bool feeds only the PVP kill list below.
                    var ret = unitDamage._unit.Damage(unitDamage);

                    // PVP 모드인 경우 PVP 처치 내역을 갱신해 준다.
                    if (Singleton<CampaignManager>.instance.StageType == EStageType.PVP &&
                        ret)
                    {
                        bool isPlayer = false;

                        // isPlayer tells the kill list whether the local player is the unit that
                        // was killed.
                        if (unitDamage._unit == GameManager.instance.GetCurPlayer())
                            isPlayer = true;

                        if (InGameUI.pvpkillinfoui != null)
                            InGameUI.pvpkillinfoui.AddKillData(isPlayer, unitDamage._strAttackUnitName, unitDamage._unit.UnitName);
                    }
                }
            }

            // Cleared so that the next frame's hits start new entries instead of adding to this
            // frame's totals.
            _dicUnitDamage.Clear();
        }
        void ApplyWorldObjDamage()
        {
            Dictionary<int, WorldObjDamage>.Enumerator iter = _worldObjDamages.GetEnumerator();
            while(iter.MoveNext())
            {
                WorldObjDamage d = iter.Current.Value;

                // Unlike units, there is no death check here. Only a missing object or a total of
                // zero or less skips the entry.
                if (d.worldObj != null && d.damage > 0)
                {

                    d.worldObj.Damage(d);
                }
            }

            _worldObjDamages.Clear();
        }

        // 부가효과
        public class TaskSender
        {
            /// <summary>
            /// Filled with Clone() results in a list of its own, so later changes to the caller's
            /// list do not affect this sender.
            /// </summary>
            protected List<Task> _listTask;

            public TaskSender(Unit sender, Unit receiver, List<Task> listTask)
            {
                _Sender = sender;
                _Receiver = receiver;

                _listTask = new List<Task>();
                for (int i = 0, count = listTask.Count; i < count; ++i)
                {
                    _listTask.Add(listTask[i].Clone());
                }
            }

            public Unit _Sender { get; protected set; }
            public Unit _Receiver { get; protected set; }

            public void Execute()
            {
                // If the receiver has died, its tasks are dropped. Either way, the sender releases
                // all its references afterwards.
                if (!_Receiver.death)
                {
                    for (int i = 0, count = _listTask.Count; i < count; ++i)
                    {
                        // Each task is bound to this sender and receiver pair before the whole
                        // list is handed to the receiver.
                        _listTask[i].SetData(_Sender, _Receiver);
                    }

                    _Receiver.AddTasks(_listTask);
                }

                _Sender = null;
                _Receiver = null;

                if (_listTask != null)
                    _listTask.Clear();
                _listTask = null;
            }
        }

    }
}
