/*
 * NodeCanvas condition that compares the global score in GameManager.instance._iScore against
 * _score using the selected comparison and returns the outcome.
 */
using UnityEngine;
using NodeCanvas;
using NodeCanvas.Framework;
using ParadoxNotion.Design;


namespace TELRATO
{
	/// <summary>
	/// 스테이지 점수를 체크한다.
	/// </summary>
	[Category("★ TELRATO CheckVariables")]
	public class CheckStageScore : ConditionTask
	{
		public BBParameter<int> _score;
		public ECompareMethod _compareMethod;

		protected override bool OnCheck()
		{
			bool check = false;

			int score = GameManager.instance._iScore;

			// A comparison value with no case here leaves check false; for example, score 120
			// against _score 100 passes MoreThan but fails LessThan and Equal.
			switch(_compareMethod)
			{
			case ECompareMethod.Equal:
				if(score == _score.value)
					check = true;
				break;

			case ECompareMethod.NotEqual:
				if(score != _score.value)
					check = true;
				break;

			case ECompareMethod.LessThan:
				if(score < _score.value)
					check = true;
				break;

			case ECompareMethod.MoreThan:
				if(score > _score.value)
					check = true;
				break;
			}

			return check;
		}
	}
}
