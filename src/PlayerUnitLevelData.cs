using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// Plain level row holder; every field defaults to 0.
	/// </summary>
	public class PlayerUnitLevelData 
	{
		public int		PlayerUnitLevelGroupIndex	= 0;	//실행시 필요 인덱스 계산용
		public int		RequiredExpValue			= 0;	//레벨업0 다음 레벨업 하기까지 필요 경험치

		public int		LevelnameIndex				= 0;	//레벨명

		public int		Medal_Path					= 0;	//레벨 메달 아이콘 경로

		public int		Portrait_Path				= 0;	//초상화

		public int		PlayerUnitUpgradeIndex		= 0;
	}
}
