/*
 * Moves the player's gunship, found through its User component, to a target object's position and
 * rotation, and aligns the current VR camera's yaw, pitch and roll with that same rotation. The
 * node ends immediately even when nothing moved.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 유저 이동 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class GunshipTransform : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<GameObject>			_gunshipObject;
		public NodeCanvas.Framework.BBParameter<GameObject>			_targetObject;

		protected override void OnExecute() 
		{
			if (_gunshipObject != null && _targetObject != null)
			{
				// Objects without a User component are not moved.
				User gunship = _gunshipObject.value.GetComponent<User>();
				if(gunship != null)
				{
					gunship.gameObject.transform.position = _targetObject.value.transform.position;
					gunship.gameObject.transform.rotation = _targetObject.value.transform.rotation;
					
					if(CameraManager._Instance != null && CameraManager._Instance.CurrentCamera)
					{
						VRCamera vrCamera = CameraManager._Instance.CurrentCamera as VRCamera;
						if(vrCamera != null)
						{
							// Euler y maps to yaw, x to pitch and z to roll; eulerAngles yields
							// each in the 0 to 360 range.
							vrCamera.Yaw 	= _targetObject.value.transform.rotation.eulerAngles.y;
							vrCamera.Pitch 	= _targetObject.value.transform.rotation.eulerAngles.x;
							vrCamera.Roll	= _targetObject.value.transform.rotation.eulerAngles.z;
						}
					}
				}
			}
			

			
			EndAction();
		}
	}
}
