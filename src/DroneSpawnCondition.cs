/*
 * Drone-spawn skill. Firing adds SpawnAmount to a pending count, and an extra updater spawns one
 * drone per SpawnInterval by queuing a DroneSpawnTask at one of five spawn positions from the
 * table. The shared target list and a running index go to each task, and both are reset when a
 * batch finishes or a new one is fired.
 */
namespace TELRATO
{
  using System.Collections.Generic;
  using TELRATO.Contents.UI;

  public class DroneSpawnCondition : ActiveSkillCondition
  {
    protected SkillEffectDroneSpawnData _skillTableData;
    protected int _createCount;
    protected float _waitTime;
    private int _index = 0;
    private List<int> _TargetedList = new List<int>();
    public DroneSpawnCondition(Unit unit, PlayerUnitSkillData tableData) : base(unit, tableData)
    {
      unit.SpecialTarget = null;
      _TargetedList.Clear();
      _index = 0;
      _skillTableData = TableManager.instance.skillEffectDroneSpawnTable.FindData(_tableData.SkillIndex);
      _updater += UpdateCreate;
    }

    protected void UpdateCreate()
    {
      if (_createCount > 0)
      {
        _waitTime -= UnityEngine.Time.deltaTime;
        // When idle, _waitTime is 0, so the first drone of a new batch spawns on the next update.
        if (_waitTime <= 0)
        {
          UnityEngine.Vector3 pos = UnityEngine.Vector3.zero;
          // The position comes from the remaining count modulo 5: counts 1 to 4 pick positions 1
          // to 4 and multiples of 5 pick position 5, so a batch of 3 uses positions 3, 2 and 1 in
          // turn.
          switch (_createCount%5)
          {
            case 1:
              pos = _skillTableData.DroneSpawnPosition1;
              break;
            case 2:
              pos = _skillTableData.DroneSpawnPosition2;
              break;
            case 3:
              pos = _skillTableData.DroneSpawnPosition3;
              break;
            case 4:
              pos = _skillTableData.DroneSpawnPosition4;
              break;
            case 0:
              pos = _skillTableData.DroneSpawnPosition5;
              break;
          }
          _unit.AddTask(new TELRATO.SmallTask.Players.DroneSpawnTask(_unit, pos, _skillTableData.SpawnFxPath, _TargetedList,_index));
          _createCount--;
          _index++;

          if (_createCount == 0)
          {
            _waitTime = 0;
            _TargetedList.Clear();
            _index = 0;
          }
          else
            _waitTime = _skillTableData.SpawnInterval;
        }
      }
    }

    protected override void ConditionExecute()
    {
      _createCount += _skillTableData.SpawnAmount;
      _index = 0;
      _TargetedList.Clear();
    }
  }
}
