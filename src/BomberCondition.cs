/*
 * Bombardment skill that reads its effect data by skill index. When fired, it casts a ray from the
 * unit along the camera's forward direction onto the Terrain and Water layers and queues a
 * BomberShootTask at the hit point. Per-frame updates search the unit's children for a BomberData
 * and skip the shared recharge update until one is found.
 */
namespace TELRATO
{
  using TELRATO.Contents.UI;

  public class BomberCondition : ActiveSkillCondition
  {
    protected SkillEffectBombardmentData _skillTableData;
    protected BomberData _bomberData;
    public BomberCondition(Unit unit, PlayerUnitSkillData tableData) : base(unit, tableData)
    {
      _skillTableData = TableManager.instance.skillEffectBombardmentTable.FindData(tableData.SkillIndex);
    }

    protected override void ConditionExecute()
    {
      UnityEngine.Camera cam = null;
      // Uses CameraManager's camera first and falls back to Camera.main.
      if (CameraManager._Instance != null)
        cam = CameraManager._Instance._Camera;
      if (cam == null)
        cam = UnityEngine.Camera.main;
      UnityEngine.RaycastHit hit;
      UnityEngine.Vector3 forward = cam.transform.forward;
      UnityEngine.Ray ray = new UnityEngine.Ray(_unit.transform.position, forward);

      int hitLayer = (1 << UnityEngine.LayerMask.NameToLayer("Terrain"))
                   | (1 << UnityEngine.LayerMask.NameToLayer("Water"));

      // When nothing is hit within range, no strike is issued.
      if (!UnityEngine.Physics.Raycast(ray, out hit, 1000f, hitLayer))
        return;
      _unit.AddTask(new TELRATO.SmallTask.Players.BomberShootTask(_unit, hit.point, cam, _skillTableData, _bomberData));
    }

    protected override void ConditionUpdate()
    {
      if (_bomberData == null)
      {
        _bomberData = _unit.GetComponentInChildren<BomberData>(true);
      }

      if (_bomberData == null)
        return;

      base.ConditionUpdate();
    }
  }
}
