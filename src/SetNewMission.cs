/*
 * Passes a mission text index and time to a dialog UI: in VR mode the ContentsManager dialog's
 * SetMissionMessage, otherwise InGameUI's SetNewMission if that dialog exists.
 */
using UnityEngine;

namespace TELRATO
{
	[ParadoxNotion.Design.Category("★ TELRATO ObjectiveManagement")]
	public class SetNewMission : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>				_iTextIndex;
		public NodeCanvas.Framework.BBParameter<float>				_fTime;
		
		protected override void OnExecute() 
		{
			// VR mode takes priority; the InGameUI path is only tried outside it.
			if(UIManager.instance.IsVRMode())
			{
				TSingleton<ContentsManager>.instance._dialogUI.SetMissionMessage(_iTextIndex.value, _fTime.value);
			}
			else if(InGameUI.dialogUI != null)
			{
				InGameUI.dialogUI.SetNewMission(_iTextIndex.value, _fTime.value);
			}

			EndAction();
		}
	}
}
