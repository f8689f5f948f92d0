/*
 * Builds the flare skill's condition: it loads the flare table row and attaches a FlareData prefab
 * to the unit. Each ConditionExecute queues a FlareShootTask on the unit carrying both; if the
 * prefab failed to load, the task receives a null FlareData.
 */
using UnityEngine;
using TELRATO.SmallTask.Players;

namespace TELRATO
{
	public class FlareCondition : ActiveSkillCondition
	{
		protected SkillEffectFlareData _skillTableData = null;
		protected FlareData _flareData = null;
		
		public FlareCondition(Unit unit, PlayerUnitSkillData tableData) :
			base(unit, tableData) 
		{
			_skillTableData = 
				TableManager.instance.skillEffectFlareTable.FindData(_tableData.SkillIndex);

			GameObject obj = 
				ResourceManager.instance.LoadResource<GameObject>("object_FlareData");

			if (obj != null)
			{
				obj.transform.parent = _unit.transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localRotation = Quaternion.identity;
				obj.transform.localScale = Vector3.one;

				_flareData = obj.GetComponent<FlareData>();
			}
		}

		protected override void ConditionExecute()
		{
			_unit.AddTask(new FlareShootTask(_unit, _skillTableData, _flareData));
		}
	}
}
