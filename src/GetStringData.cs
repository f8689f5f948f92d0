/*
 * Looks up the language table entry for _index through the TableManager and writes the returned
 * text into the blackboard string _string before ending.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 텍스트 정보 취득
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GetStringData : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_index;
		public NodeCanvas.Framework.BBParameter<string>				_string;
		
		protected override void OnExecute() 
		{
			string strOutput = Singleton<TableManager>.instance.language.GetLanguage(_index.value);
			_string.value = strOutput;
			
			EndAction();
		}
	}
}
