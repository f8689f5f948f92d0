/*
 * Shield skill. On construction, it attaches the table's shield effect to the unit's shield and,
 * for a PlayerUnitShield, sets the radius and deduction. Each firing plays a sound, parents an
 * activation effect to the unit, starts its timer, and queues a ShieldTask.
 */
namespace TELRATO
{
  using UnityEngine;
  using TELRATO.Contents.UI;

  public class ShieldCondition : ActiveSkillCondition
  {
    protected SkillEffectShieldData _skillTableData;
    public ShieldCondition(Unit unit, PlayerUnitSkillData tableData) : base(unit, tableData)
    {
      _skillTableData = TableManager.instance.skillEffectShieldTable.FindData(_tableData.SkillIndex);
      if (_unit._UnitShield != null)
      {
        _unit._UnitShield.AttachEffect(_skillTableData.ShieldFxPath);
        if (_unit._UnitShield is PlayerUnitShield)
          (_unit._UnitShield as PlayerUnitShield).SetData(_skillTableData.ShieldRadius, _skillTableData.Deduction);
      }
    }

    protected override void ConditionExecute()
    {
      SoundManager.instance.Play("sound_weapon_shield_fire", EAudioGroup.Player);
      GameObject fxObj = ResourceManager.instance.LoadResource<GameObject>(_skillTableData.ShieldEnableFxPath);
      if (fxObj != null)
      {
        fxObj.transform.parent = _unit.transform;
        fxObj.transform.localPosition = Vector3.zero;
        fxObj.transform.localRotation = Quaternion.identity;
        // The effect's scale grows by 0.02 per unit of radius, so a radius of 50 gives a uniform
        // scale of 1.
        fxObj.transform.localScale = Vector3.one * _skillTableData.ShieldRadius * 0.02f;
        ShieldEffect em = fxObj.GetComponent<ShieldEffect>();
        if (em != null)
          em.StartTimer();
      }
      _unit.AddTask(new TELRATO.SmallTask.Players.ShieldTask(_unit, _skillTableData));
    }
  }
}
