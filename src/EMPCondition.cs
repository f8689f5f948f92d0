/*
 * EMP skill. When fired, it casts a 1000-unit ray from the unit along the camera's forward
 * direction against Terrain and Water. It then queues an EMPShootTask at the hit point, or at the
 * point 1000 units ahead when nothing is hit, so a shot is issued on every use.
 */
namespace TELRATO
{
  using TELRATO.Contents.UI;

  public class EMPCondition : ActiveSkillCondition
  {
    protected SkillEffectEMPData _skillTableData;
    public EMPCondition(Unit unit, PlayerUnitSkillData tableData) : base(unit, tableData)
    {
      _skillTableData = TableManager.instance.skillEffectEmpTable.FindData(tableData.SkillIndex);
    }

    protected override void ConditionExecute()
    {
      UnityEngine.Camera cam = null;
      if (CameraManager._Instance != null)
        cam = CameraManager._Instance._Camera;
      if (cam == null)
        cam = UnityEngine.Camera.main;
      UnityEngine.RaycastHit hit;
      UnityEngine.Vector3 forward = cam.transform.forward;
      UnityEngine.Ray ray = new UnityEngine.Ray(_unit.transform.position, forward);

      // Bit mask joining the Terrain and Water layers, looked up by name.
      int hitLayer = (1 << UnityEngine.LayerMask.NameToLayer("Terrain"))
                   | (1 << UnityEngine.LayerMask.NameToLayer("Water"));

      UnityEngine.Vector3 shootPoint = UnityEngine.Vector3.zero;
      if (UnityEngine.Physics.Raycast(ray, out hit, 1000f, hitLayer))
      {
        shootPoint = hit.point;
      }
      else
      {
        shootPoint = _unit.transform.position + cam.transform.forward * 1000f;
      }
      _unit.AddTask(new TELRATO.SmallTask.Players.EMPShootTask(_unit, shootPoint, _skillTableData));
    }
  }
}
