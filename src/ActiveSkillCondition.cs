/*
 * Decides when a player's active skill may fire and drives its energy gauge. The condition owns a
 * Recharger and a Resource built from the same PlayerUnitSkillData, and both register usability
 * checks that IsUseable requires to pass together. Firing goes RequestInvoke → Execute →
 * DefaultExecute, which shows a message, spends energy and notifies the HUD, and then the subclass
 * hook ConditionExecute runs. Spending may start the recharger, which is ticked through the
 * _updater chain, waits its delay, and then feeds Resource.Charge until the gauge is full.
 * VRHudInit stays in the chain until the HUD is visible, then swaps itself for VRHudUpate.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TELRATO.Contents.UI;

namespace TELRATO
{
  public class ActiveSkillCondition : SkillCondition
  {
    /// <summary>
    /// Base input handler bound to one condition: the constructor keeps only the condition, Cancel
    /// and InputProcess do nothing here, IsUseable defers to the condition, and _Updater stays null
    /// unless a subclass sets it.
    /// </summary>
    public class InvokeFunction
    {
      protected ActiveSkillCondition _condition;
      protected bool _invoke;
      protected bool _bBomber;

      public InvokeFunction(ActiveSkillCondition condition, int tableIndex, params object[] args)
      {
        _condition = condition;
      }

      public Action _Updater { get; protected set; }
      public bool IsUseable() { return _condition.IsUseable(); }
      public bool IsBomber() { return _bBomber; }
      public virtual void Cancel() { }
      public virtual void InputProcess(int type) { }
    }

    /// <summary>
    /// Refill driver with three states: None idles, Delay counts _time down from the start delay,
    /// and Process adds elapsed time and gives the charger callback a fraction of the recharge
    /// period until the callback reports the gauge full.
    /// </summary>
    public class Recharger
    {
      protected enum EState
      {
        None    = 0,
        Delay   = 1,
        Process = 2,
      }
      protected PlayerUnitSkillData _tableData;
      protected Func<float, bool> _charger;
      protected float _time;
      protected float _timeStartDelay;
      protected float _inverseRechargePeriod;
      /// <summary>
      /// A value of 0 blocks further recharges through On. A negative value is never decremented,
      /// so it allows unlimited recharges.
      /// </summary>
      protected int _rechargeCount;
      protected EState _state;
      public bool _IsProcessing { get; protected set; }

      public Recharger(PlayerUnitSkillData tableData, ActiveSkillCondition condition)
      {
        _tableData = tableData;
        SetTableData();
        // Registers this recharger's check with the condition, so the condition's IsUseable
        // consults it.
        condition.AddCheckUseableFunc(IsUseable);
        _IsProcessing = false;
        _state = EState.None;
      }

      protected void SetTableData()
      {
        _time                  = 0;
        _timeStartDelay        = 0f;
        // Turns each frame's delta into a fraction of one period: with RechargePeriod 2 and a 0.02
        // s frame, the charger receives 0.01.
        _inverseRechargePeriod = 1f / _tableData.RechargePeriod;
        _rechargeCount         = _tableData.RechargeCount;
      }

      public bool On()
      {
        if (_rechargeCount == 0)
          return false;

        return true;
      }

      public void SetRecharge(Func<float, bool> charger)
      {
        _charger = charger;
      }

      /// <summary>
      /// _timeStartDelay is 0, so the next ManualUpdate drives _time to or below 0 and moves
      /// straight to Process.
      /// </summary>
      public void StartRecharge()
      {
        if (_rechargeCount > 0)
          _rechargeCount--;

        _IsProcessing = true;
        _state        = EState.Delay;
        _time         = _timeStartDelay;
      }

      public void EndRecharge()
      {
        _IsProcessing = false;
        _state        = EState.None;
      }

      protected bool IsUseable()
      {
        bool isUseable = false;
        // PerformRestrictionType 1 allows use while recharging; any other value blocks use until
        // EndRecharge.
        if (_tableData.PerformRestrictionType == 1)
          isUseable = true;
        else
          isUseable = !_IsProcessing;
        return isUseable;
      }

      public void ManualUpdate()
      {
        switch (_state)
        {
          case EState.Delay:
            UpdateDelay();
            break;
          case EState.Process:
            UpdateProcess();
            break;
        }
      }

      protected void UpdateDelay()
      {
        _time -= Time.deltaTime;
        if (_time <= 0)
        {
          _time = 0;
          _state = EState.Process;
        }
      }

      protected void UpdateProcess()
      {
        float delta = Time.deltaTime;
        _time += delta;
        // The charger returns false once the value reaches AbilitypointQuantity, which ends the
        // recharge. _time only wraps after each full period and does not change the amount
        // charged.
        if (!_charger(delta * _inverseRechargePeriod))
          EndRecharge();
        if (_time > _tableData.RechargePeriod)
          _time = 0;
      }
    }

    /// <summary>
    /// Holds the skill's current energy, spends it on each use, refills through the recharger's
    /// callback, and pushes the fill rate to the HUD.
    /// </summary>
    public class Resource
    {
      public enum ERechargeStartType
      {
        AllUsed   = 1,
        Immediate = 2,
      }
      protected PlayerUnitSkillData _tableData;
      protected float _value;
      protected float _inverseAbilitypointQuantity;
      protected Recharger _recharger;
      protected float _totalChargeValue;

      /// <summary>
      /// The setter compares old and new values and refreshes the HUD gauge only on an actual
      /// change.
      /// </summary>
      protected float _valueCurrent
      {
        get { return _value; }
        set
        {
          float beforeValue = _value;
          _value = value;
          if (beforeValue != _value)
            UpdateUI();
        }
      }

      public Resource(PlayerUnitSkillData tableData, ActiveSkillCondition condition, Recharger recharger)
      {
        _tableData = tableData;
        condition.AddCheckUseableFunc(IsUseable);
        _recharger = recharger;
        // Gives Charge to the recharger as its callback, so recharging writes directly into this
        // resource.
        _recharger.SetRecharge(Charge);
        SetTableData();
      }

      protected void SetTableData()
      {
        _valueCurrent = _tableData.InitAbilityPointQuantity;
        _inverseAbilitypointQuantity = 1f / _tableData.AbilitypointQuantity;
      }

      public void Execute()
      {
        // Spends AbilityPointConsumption and clamps at 0, so a value of 30 with a consumption of
        // 50 ends at 0.
        _valueCurrent -= _tableData.AbilityPointConsumption;
        if (_valueCurrent <= 0)
          _valueCurrent = 0;
        OnValueChange();
      }

      protected void OnValueChange()
      {
        // A recharge starts only when recharges remain and none is running. RechargeType 1 waits
        // until the value reaches 0, type 2 starts after any spend, and other values never start
        // one.
        if (_recharger.On() && !_recharger._IsProcessing)
        {
          bool beginRecharge = false;
          switch ((ERechargeStartType)_tableData.RechargeType)
          {
            case ERechargeStartType.AllUsed:
              if (_valueCurrent <= 0)
                beginRecharge = true;
              break;
            case ERechargeStartType.Immediate:
              beginRecharge = true;
              break;
          }

          if (beginRecharge)
            _recharger.StartRecharge();
        }
      }

      public void UpdateUI()
      {
        // Exact 0 and exactly full map to 0 and 1; any other value is multiplied by the cached
        // inverse, so 25 of 100 gives 0.25.
        float rate = -1;
        if (_valueCurrent == 0)
          rate = 0;
        else if (_valueCurrent == _tableData.AbilitypointQuantity)
          rate = 1;
        if (rate < 0)
          rate = _valueCurrent * _inverseAbilitypointQuantity;
        TSingleton<ContentsManager>.instance._vrHudUI.SetSkillRate(rate);
      }

      protected bool IsUseable()
      {
        // Under policy 1, a value of 10 still allows use against a consumption of 50, and Execute
        // then clamps the value to 0.
        bool useable = false;
        if (_tableData.CumsumptionPolicy == 1)
        { // 잔여능력치 > 0이면 실행 가능
          if (_valueCurrent > 0)
            useable = true;
        }
        else
        { // 잔여능력치 >= 능력치소모량이면 실행 가능
          if (_valueCurrent >= _tableData.AbilityPointConsumption)
            useable = true;
        }
        return useable;
      }

      /// <summary>
      /// Adds RechargeAmount scaled by the frame's fraction and clamps at AbilitypointQuantity.
      /// With a value of 90, RechargeAmount 20 and ratio 0.5, the value reaches 100 and false is
      /// returned, which ends the recharge.
      /// </summary>
      protected bool Charge(float ratio)
      {
        bool isContinue = false;
        float changedValue = _valueCurrent + _tableData.RechargeAmount * ratio;
        if (changedValue > _tableData.AbilitypointQuantity)
          changedValue = _tableData.AbilitypointQuantity;
        if (changedValue < _tableData.AbilitypointQuantity)
        {
          isContinue = true;
        }
        _valueCurrent = changedValue;
        return isContinue;
      }
    }

    protected PlayerUnitSkillData _tableData;
    protected Recharger _recharger;
    protected Resource _resource;
    /// <summary>
    /// Checks run in registration order: the recharger's first, then the resource's.
    /// </summary>
    protected List<Func<bool>> _listCheckUseableFunc = new List<Func<bool>>();

    public ActiveSkillCondition(Unit unit, PlayerUnitSkillData tableData)
    {
      _unit      = unit;
      _tableData = tableData;
      _recharger = new Recharger(_tableData, this);
      _resource  = new Resource(_tableData, this, _recharger);
      // Delegates run in the order added: ConditionUpdate, then VRHudInit, then handlers added by
      // subclass constructors.
      _updater   = ConditionUpdate;
      // These two calls need ContentsManager and its HUD to exist when the condition is
      // constructed.
      TSingleton<ContentsManager>.instance._vrHudUI.HudUIStatus._SkillData = _tableData;
      TSingleton<ContentsManager>.instance._vrHudUI.HudUINormal.SetActiveSkillIcon(_tableData.SkillType);
      _updater   += VRHudInit;
    }

    protected void VRHudInit()
    {
      //게임스타트 이전 로비에서 init했을 시 vrhud가 초기화가 되지 않았을 경우에는 다음으로 넘어가지 않는다.
      bool isReady = false;

      if (TSingleton<ContentsManager>.IsExist())
      {
        var hudUI = TSingleton<ContentsManager>.instance._vrHudUI;
        if (hudUI != null)
        {
          if (hudUI.HudUIStatus != null)
          {
            if (hudUI.HudUIStatus.IsVisible())
            {
              isReady = true;
            }
          }
        }
      }

      // Once the HUD is ready, the gauge is refreshed once and VRHudInit is replaced by
      // VRHudUpate, so the readiness test stops running.
      if (isReady)
      {
        _resource.UpdateUI();
        _updater -= VRHudInit;
        _updater += VRHudUpate;
      }
    }

    /// <summary>
    /// Usable shows Active even during a recharge, which PerformRestrictionType 1 allows; otherwise
    /// Recharging shows while the recharger runs, and Disable shows in every other case.
    /// </summary>
    protected void VRHudUpate()
    {
      if (TSingleton<ContentsManager>.IsExist() && TSingleton<ContentsManager>.instance._vrHudUI != null)
      {
        if (IsUseable())
          TSingleton<ContentsManager>.instance._vrHudUI.SetSkillGaugeState((int)SkillGaugeState.Active);
        else if (_recharger._IsProcessing)
          TSingleton<ContentsManager>.instance._vrHudUI.SetSkillGaugeState((int)SkillGaugeState.Recharging);
        else
          TSingleton<ContentsManager>.instance._vrHudUI.SetSkillGaugeState((int)SkillGaugeState.Disable);
      }
    }

    protected virtual void ConditionUpdate()
    {
      _recharger.ManualUpdate();
    }

    /// <summary>
    /// Neither this method nor Execute checks IsUseable before spending.
    /// </summary>
    public void RequestInvoke()
    {
      Execute();
    }

    /// <summary>
    /// Stops at the first check that returns false; with no checks registered it returns true.
    /// </summary>
    public bool IsUseable()
    {
      bool isUseable = true;
      int size = _listCheckUseableFunc.Count;
      for (int i = 0; i < size; i++)
      {
        isUseable = _listCheckUseableFunc[i]();
        if (!isUseable)
          break;
      }
      return isUseable;
    }

    public void AddCheckUseableFunc(Func<bool> checkFunc)
    {
      // Delegates compare by target and method, so registering the same instance's method again is
      // ignored.
      if (!_listCheckUseableFunc.Contains(checkFunc))
        _listCheckUseableFunc.Add(checkFunc);
    }

    protected void Execute()
    {
      // basic
      DefaultExecute();

      // condition action
      ConditionExecute();
    }

    /// <summary>
    /// Energy is spent before the HUD's OnSkillExecute, so the HUD sees the reduced value.
    /// </summary>
    protected void DefaultExecute()
    {
      TSingleton<ContentsManager>.instance._systemMsgUI.Message(_tableData.SystemPopUpStringIndex);
      _resource.Execute();
      TSingleton<ContentsManager>.instance._vrHudUI.OnSkillExecute();
    }

    /// <summary>
    /// Subclasses put the skill's actual effect here; it runs after the shared spending.
    /// </summary>
    protected virtual void ConditionExecute()
    {

    }
  }
}
