/*
 * Defines an idle action task whose execute, update and stop hooks only call the base versions and
 * never end the action themselves.
 */
using UnityEngine;
using NodeCanvas.Framework;
using NodeCanvas.BehaviourTrees;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace TELRATO.FSM
{
	public class GenericBattleIdleAction : ActionTask<AIAgent>
	{
		//=====================================================
		//	생성자.
		//=====================================================
		public GenericBattleIdleAction()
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
