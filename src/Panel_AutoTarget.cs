/*
 * Keeps a target health display in sync with the chosen unit. SetTargetHPUnit stores the unit, and
 * Update pushes it every frame, hiding the display while no unit is set.
 */
using UnityEngine;

namespace TELRATO
{
	public class Panel_AutoTarget : UI.Panel
	{
		public GameObject Space;
		private TargetHpUI TargetHP = null;
		private Unit targetUnit = null;
		public override void Awake()
		{
			base.Awake();

			if (TargetHP == null) {
				// Loaded once and placed under Space, which must be assigned before Awake runs.
				TargetHP = Singleton<ResourceManager>.instance.LoadResource<TargetHpUI>( "ui_TargetHPUI", true, true );
				TargetHP.transform.SetParent( Space.transform);
			}
		}
		public void SetTargetHPUnit( Unit unit )
		{
			if (targetUnit != unit) {
				targetUnit = unit;
			}
		}
		void Update()
		{
			if (!gameObject.activeSelf) {
				return;
			}
			if(TargetHP == null) {
				return;
			}
			bool isTarget = (targetUnit != null) ? true : false;
			TargetHP.SetVisible( isTarget );
			TargetHP.SetUnit( targetUnit );
		}
	}
}
