/*
 * Holds two inspector-set integers for patrol and Cuban-eight attack selection.
 */
namespace TELRATO
{
	using AI;
	using UnityEngine;

	public class PerformAchillesAttackSelector : MonoBehaviour
	{
		public int _randomPoint_PatrolAttack;
		public int _randomPoint_CubanEightAttack;
	}
}
