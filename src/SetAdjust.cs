/*
 * Waits until the current camera's Adjust flag is false, checking at start and then every frame,
 * and finishes at that point.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
	[Category("★ TELRATO GamePlay")]
	public class SetAdjust : ActionTask {

		protected override void OnExecute(){
			if(CameraManager._Instance.CurrentCamera.Adjust == false){
				EndAction();
			}
		}

		protected override void OnUpdate(){
			if(CameraManager._Instance.CurrentCamera.Adjust == false){
				EndAction();
			}
		}
    }
}
