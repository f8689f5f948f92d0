/*
 * Holds a skill group: its Index and six skill indexes, one for each level slot from 0 to 5.
 */
using System;
using UnityEngine;
using LitJson;

 

namespace TELRATO
{
	public class PlayerUnitSkillGroupData
	{
		public PlayerUnitSkillGroupData()
		{

		}

		public int Index { get; set; }
		public int[] SkillIndexs { get; set; }
	}
}
