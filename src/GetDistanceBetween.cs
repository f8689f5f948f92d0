/*
 * Stores the straight-line world distance between two GameObjects in a blackboard float and ends
 * in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 두 오브젝트 간의 거리 취득
	/// </summary>
	[Category("★ TELRATO Generic")]
	public class GetDistanceBetween : ActionTask<Transform>
	{
		[RequiredField] 
		public BBParameter<GameObject> current;
		public BBParameter<GameObject> target;

		[BlackboardOnly]
		public BBParameter<float> saveAs;

		/// <summary>
		/// Label shown on the node in the editor, built from the target parameter's ToString text.
		/// </summary>
		protected override string info{
			get {return string.Format ("Get Distance to {0}", target.ToString()); } 
		}

		protected override void OnExecute(){
			// Example: positions (0,0,0) and (3,4,0) store 5.
			saveAs.value = Vector3.Distance(current.value.transform.position, target.value.transform.position);
			EndAction();
		}
	}
}
