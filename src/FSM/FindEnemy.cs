/*
 * Defines an action task whose execute, update and stop hooks only call the base versions, so on
 * its own it moves, fires and ends nothing.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class FindEnemy : ActionTask<AIAgent>
	{
		//=====================================================
		//	생성자.
		//=====================================================
		public FindEnemy()
			: base()
		{
		}

		protected override void OnExecute()
		{
			base.OnExecute();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}

		protected override void OnStop()
		{
			base.OnStop();
		}
	}
}
