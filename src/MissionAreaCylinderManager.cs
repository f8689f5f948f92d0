/*
 * Tracks a single mission cylinder for other code. A newly registered cylinder replaces the stored
 * one unless the stored one is active and enabled with a larger radius, so with equal radii the
 * newer one wins.
 */
namespace TELRATO
{
	public class MissionAreaCylinderManager : Singleton<MissionAreaCylinderManager>
	{
		protected MissionAreaCylinder _missionAreaCylinder	= null;

		public void SetActiveCylinder(MissionAreaCylinder newMissionAreaCylinder)
		{
			bool		bIsSet					= true;

			if (_missionAreaCylinder != null)
			{
				if (_missionAreaCylinder.isActiveAndEnabled)
				{
					if (_missionAreaCylinder.radius > newMissionAreaCylinder.radius)
						bIsSet			= false;
				}
			}

			if (bIsSet)
				_missionAreaCylinder	= newMissionAreaCylinder;
		}

		public MissionAreaCylinder GetActiveCylinder()
		{
			return _missionAreaCylinder;
		}

		public override void Release()
		{
			_missionAreaCylinder		= null;
			base.Release();
		}
	}
}
