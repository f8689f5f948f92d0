/*
 * Holds the settings for one attack: weapon index, action type, range, body and effect transforms,
 * effect path and prewarm time. The constructor sets each one to zero, eNormal, null or empty.
 */
namespace TELRATO {
	using UnityEngine;

	public class AttackProperty
	{
		public AttackProperty()
		{
			this.weaponIndex = 0;
			this.attkType = EWeaponActionType.eNormal;
			this.attackRange = 0f;
			this.weaponBody = null;
			this.effectPath = string.Empty;
			this.effectSocket = null;
			this.prewarmDuration = 0f;
		}

		public int weaponIndex { get; set; }

		public EWeaponActionType attkType { get; set; }

		public float attackRange { get; set; }

		public Transform weaponBody { get; set; }

		public string effectPath { get; set; }

		public Transform effectSocket { get; set; }

		public float prewarmDuration { get; set; }
	}
}
