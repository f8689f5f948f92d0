/*
 * Spawns a damage sphere at a blackboard Transform using an ammo table entry, registers it with
 * the DamageSphereProcessor and plays the ammo's explosion effect at the same spot. Unset
 * parameters or an unknown ammo index end the node without creating anything.
 */
using UnityEngine;

namespace TELRATO
{
	/// <summary>
	/// [TELRATO] 데미지 스피어 생성 액션 노드
	/// </summary>
	[ParadoxNotion.Design.Category("★ TELRATO Generic")]
	public class CreateDamageSphere : NodeCanvas.Framework.ActionTask
	{
		public NodeCanvas.Framework.BBParameter<int>			_ammoIndex;
		public NodeCanvas.Framework.BBParameter<Transform>		_point;
		public NodeCanvas.Framework.BBParameter<ETeam>			_team;

		protected override void OnExecute() 
		{
			if(_ammoIndex.isNull || _point.isNull || _team.isNull)
			{
				EndAction();
				return;
			}

			Vector3 position = _point.value.transform.position;

			AmmoData ammoData = Singleton<TableManager>.instance.ammomanager.FindIndex(_ammoIndex.value);
			if(ammoData == null)
			{
				EndAction();
				return;
			}
			DamageSphereChecker damageSphereChecker = new DamageSphereChecker();
			// Only position, team and ammo data are supplied; the remaining arguments are passed
			// as zero, false, empty or null.
			damageSphereChecker.Init(position, _team.value, null, ammoData, 0, 0, false, string.Empty, null);
			
			Singleton<DamageSphereProcessor>.instance.AddDamageSphere(damageSphereChecker);
			
			PlayFX(position, ammoData._strExplosionEffect);

			EndAction();
		}

		private void PlayFX(Vector3 vPosition, string fxName)
		{
			// The effect is loaded by the name stored in the ammo data and moved to the sphere's
			// position; if loading returns null, placement is skipped.
			GameObject firedPosionFxObject = Singleton<ResourceManager>.instance.LoadResource<GameObject>(fxName, true, true);
			if(firedPosionFxObject != null)
			{
				firedPosionFxObject.transform.position = vPosition;
			}
		}
	}
}
