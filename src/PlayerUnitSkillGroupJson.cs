/*
 * Mirrors one JSON skill group row with six fixed per-level skill columns, which
 * PlayerUnitSkillGroupTable packs in order into the SkillIndexs array.
 */
using System;
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitSkillGroupJson
	{
		public PlayerUnitSkillGroupJson()
		{

		}

		public int Index { get; set; }
		public int PlayerUnitLv00 { get; set; }
		public int PlayerUnitLv01 { get; set; }
		public int PlayerUnitLv02 { get; set; }
		public int PlayerUnitLv03 { get; set; }
		public int PlayerUnitLv04 { get; set; }
		public int PlayerUnitLv05 { get; set; }
	}
}
