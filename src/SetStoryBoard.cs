/*
 * Opens storyboard entry _index on the ContentsManager dialog and, by default, waits: while
 * _UseWaitTime is true the action stays running until IsStory returns false on a later frame.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class SetStoryBoard : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		public NodeCanvas.Framework.BBParameter<bool>				_UseWaitTime = true;
		
		protected override void OnExecute() 
		{
			TSingleton<ContentsManager>.instance._dialogUI.SetStoryBoard(_index.value);
			
			if(_UseWaitTime.value == false)
			{
				EndAction();
			}
		}

		protected override void OnUpdate() 
		{
			if(!TSingleton<ContentsManager>.instance._dialogUI.IsStory())
			{
				EndAction();
			}
		}
	}
}
