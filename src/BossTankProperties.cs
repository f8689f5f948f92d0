/*
 * Inspector-set boss tank values: damage percent and reduction in the range 0 to 1, invincibility
 * time and an explosion effect name.
 */
namespace TELRATO
{
	using UnityEngine;

	public class BossTankProperties : MonoBehaviour
	{
		public Unit Weaknesses;

		[Range(0.0f, 1.0f)] public float DamagePercent = 0.3f;
		[Range(0.0f, 1.0f)] public float DamageReduction = 0.1f;

		public float InvincibleTime = 1f;

		public string ExplosionFX = "fx_BossTankExplosion";

		/// <summary>
		/// Only the single Weaknesses unit counts as a damaging attacker. When Weaknesses is null,
		/// every attacker is refused.
		/// </summary>
		public bool IsPossibleDamage(Unit attackUnit)
		{
			if(Weaknesses == null)
            {
				return false;
            }

			if(Weaknesses == attackUnit)
            {
				return true;
            }

			return false;
		}

	}
}
