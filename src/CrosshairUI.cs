/*
 * Drives a gunship HUD crosshair. Each frame, Update turns the crosshair's canvas position into a
 * camera ray and collects every hit up to AimAssistRange. Find then picks the nearest live
 * aim-assist enemy as _Target and sets _vWorldCrosshairPos and vDirection, which the Target and
 * Direction properties expose. A cool-down timer decides when Check re-tests that target and sets
 * IsAimAssistStatus. UpdateFireLimit swaps and flashes the aim sprite when the camera is outside
 * the gun's angles, UpdateCrosshairStatus tints the image, and UpdatePosition slides the crosshair
 * by the camera's yaw and pitch offset. Start must run before these steps, because it caches the
 * RectTransform, canvas scaler and angle limits they read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class CrosshairUI : MonoBehaviour
	{
		/// <summary>
		/// Largest crosshair offset in canvas units on each axis. UpdatePosition reaches it at
		/// fMaxAngle degrees of yaw or DeltaPitchValue degrees of pitch.
		/// </summary>
		public float fPixelX = 100.0f;
		public float fPixelY = 100.0f;
		/// <summary>
		/// Multiplies the flash phase in UpdateFireLimit, so larger values make the disabled sprite
		/// pulse faster.
		/// </summary>
		public float _AimLimitTimeDelay = 3f;

		public GameObject pointObj = null;
		public Image aimObj = null;
		public Sprite aimDisableSprite = null;
		public Sprite aimSprite = null;
		
		/// <summary>
		/// Pitch in degrees that maps to the full fPixelY offset. Pitch beyond it is clamped.
		/// </summary>
		private float DeltaPitchValue = 10f;
		/// <summary>
		/// Anchored position captured in Start. UpdatePosition adds its offset to this, and
		/// SetDefaultPosition snaps back to it.
		/// </summary>
		private Vector2 _vDefaultPosition = Vector2.zero;
		/// <summary>
		/// World point being aimed at. It is a hit point or target position while a target exists,
		/// and otherwise the ray's end at AimAssistRange.
		/// </summary>
		public Vector3 _vWorldCrosshairPos = Vector3.zero;
		public float fMaxAngle = 0f;
		
		CanvasScaler _canvasScaler = null;
		/// <summary>
		/// Seconds left to show pointObj after SetAttack. UpdateCrosshairStatus counts it down to
		/// zero.
		/// </summary>
		float _fAttackTime = 0f;
		
		Vector3 _vRayPosition = new Vector3();
		RectTransform _rtfCrosshair = null;
		Vector2 vPosition = new Vector2();
		float _fRaito = 0f;
		
		Vector3 vDirection = Vector3.zero;
		Unit _Target = null;
		Color PickColor = new Color(1f, 1f, 1f, 1f);
		Color _normalColor = new Color(1, 1, 1, 0.5f);

		/// <summary>
		/// Phase accumulator for the disabled-sprite flash. It is reset to zero on any frame where
		/// firing is allowed.
		/// </summary>
		float _FireLimitTime = 0f;
		float AimAssistRange 				= 300f;	// 조준보정 반경
		float AimAssistLimitPitch 			= 45f;	// 조준보정 각도
		float AimAssistLimitYaw 			= 5f;	// 조준보정 각도
		int _iLayerMask = 0;
		
		private Vector3 vAngleCamera = new Vector3();
		private Vector3 vAngleGunship = new Vector3();

		// 조준보정 투사각 쿨타임
		StopWatchTimer _AimAssistCoolTime = new StopWatchTimer();

		private float _FireLimitFlashTime	= 2.0f;
		private float _GunUpMaxDegree		= 30f;
		/// <summary>
		/// Stored as a negative value. Start negates the data's down limit so that FireLimit can
		/// test pitch between two signed bounds.
		/// </summary>
		private float _GunDownMaxDegree		= -30f;
		private float _GunHorizontalMaxDegree = 30f;

		#region Property

		public GameObject PointObj { 
			get { 
				return pointObj.gameObject;
			}
		}
		
		public Unit Target { 
			get { 
				return _Target;
			}
		}
		
		public Vector3 Direction { 
			get { 
				return vDirection;
			}
		}
		
		public Vector3 PointPostion { 
			get { 
				return _rtfCrosshair.anchoredPosition;
			}
		}

		public float CameraToRayAngle { get; set; }
		public bool IsAimAssistStatus { get; set; }
		public bool IsPositionUpdate { get; set; }

		#endregion
		#region Unity

		void Awake() {
			// Bitwise complement of the listed layers, so raycasts hit every layer except the
			// boundary, player, HUD, radar, weapon, TransparentFX and damage-sphere layers.
			_iLayerMask = ~(1 << LayerMask.NameToLayer("Boundary") |
							1 << LayerMask.NameToLayer("Player") |
							1 << LayerMask.NameToLayer("VR UI Radar") |
							1 << LayerMask.NameToLayer("VR UI Weapon") |
							1 << LayerMask.NameToLayer("VR UI HUD") |
							1 << LayerMask.NameToLayer("TransparentFX") |
							1 << LayerMask.NameToLayer("DamageSphere")
							);
		}

		void Start() {
			_rtfCrosshair = gameObject.GetComponent<RectTransform>();
			// On special stages the crosshair starts at the canvas centre, and that centre becomes
			// its default position below.
			if(Singleton<CampaignManager>.instance.StageType == EStageType.Special)
			{
				_rtfCrosshair.anchoredPosition = Vector2.zero;
			}
			_vDefaultPosition = _rtfCrosshair.anchoredPosition;
			_canvasScaler = InGameUI.hudCanvasScaler;
			
			AimAssistRange = CameraManager._Instance.CurrentCamera.AimAssistRange;
			AimAssistLimitPitch = CameraManager._Instance.CurrentCamera.AimAssistLimitPitch;
			AimAssistLimitYaw = CameraManager._Instance.CurrentCamera.AimAssistLimitYaw;

			// 총구 조준 각도 값 얻어옴.
			_GunUpMaxDegree			= GameManager.Player.playerUnitData.GunUpMaxDegree;
			_GunDownMaxDegree		= -GameManager.Player.playerUnitData.GunDownMaxDegree;
			_GunHorizontalMaxDegree = GameManager.Player.playerUnitData.GunHorizontalMaxDegree;

			// Measured once here, from the crosshair's starting screen point, as the angle between
			// the camera's forward and the crosshair ray.
			var ray = CorsshairPosToRay();
			CameraToRayAngle = Vector3.Angle(CameraManager._Instance.CurrentCamera.transform.forward, ray.direction);

			AimAssistRange = CameraManager._Instance.CurrentCamera.AimAssistRange;
			AimAssistLimitPitch = CameraManager._Instance.CurrentCamera.AimAssistLimitPitch;
			AimAssistLimitYaw = CameraManager._Instance.CurrentCamera.AimAssistLimitYaw;


			// Arms the aim-assist cool-down, so Check cannot run until one full AimAssistCoolTime
			// has passed.
			_AimAssistCoolTime.Start(CameraManager._Instance.CurrentCamera.AimAssistCoolTime);
		}
		
		Ray CorsshairPosToRay() {
			// Scales canvas units to pixels and treats anchoredPosition as an offset from the
			// canvas centre. For example, with a reference width of 1280 on a 1920-pixel screen
			// the ratio is 1.5, and an x offset of 100 gives (640 + 100) * 1.5 = 1110 pixels.
			_fRaito = Screen.width / (_canvasScaler.referenceResolution.x);
			Vector2 vPosition = _rtfCrosshair.anchoredPosition;
			
			_vRayPosition.x = (InGameUI.hudCanvasRect.width / 2f + vPosition.x) * _fRaito;
			_vRayPosition.y = (InGameUI.hudCanvasRect.height / 2f + vPosition.y) * _fRaito;
			_vRayPosition.z = 0f;
			
			return Camera.main.ScreenPointToRay(_vRayPosition);
		}
		
		/// <summary>
		/// Returns the closest hit unit that is alive, aim-assist enabled and inside the pitch and
		/// yaw limits, but only if it is an enemy of the current unit; otherwise it returns null.
		/// </summary>
		Unit Find(Ray ray, int iLayerMask, RaycastHit[] aRaycastHit) {
			Unit unit = null;
			if(aRaycastHit != null && aRaycastHit.Length > 0) {
				int index = -1;
				float fDistance = AimAssistRange;

				for(int i = 0; i < aRaycastHit.Length; ++i) {
					Unit hitUnit = aRaycastHit[i].collider.GetComponent<Unit>();
					
					if(hitUnit == null || hitUnit.death || !hitUnit.IsAimAssistTarget) {
						continue;
					}
					
					Vector3 dir = (aRaycastHit[i].point - CameraManager._Instance.CurrentCamera.transform.position).normalized;

					Vector3 CurrentCamForward = CameraManager._Instance.CurrentCamera.transform.forward;
					Quaternion fromRotation = Quaternion.LookRotation(CurrentCamForward);
					Quaternion toRotation   = Quaternion.LookRotation(dir);
					
					// Pitch is measured from the horizontal, while yaw is measured from the
					// camera's heading. Both values are signed here, so only their upper bounds
					// are tested.
					float fPitch = Mathf.DeltaAngle( 0, toRotation.eulerAngles.x );
					float fYaw   = Mathf.DeltaAngle( fromRotation.eulerAngles.y, toRotation.eulerAngles.y );

					// Keeps the closest qualifying hit. Because fDistance starts at
					// AimAssistRange, a hit at or beyond that range never wins.
					if(fDistance > aRaycastHit[i].distance && 
					   fPitch < AimAssistLimitPitch && fYaw < AimAssistLimitYaw
					   ) {
						fDistance = aRaycastHit[i].distance;
						index = i;
					}
				}
				
				if(index == -1) {
					return null;
				}
				
				// The world point and direction are updated from the chosen hit even when the unit
				// found below is not an enemy and null is returned.
				_vWorldCrosshairPos = aRaycastHit[index].point;
				vDirection = (_vWorldCrosshairPos - CameraManager._Instance.CurrentCamera.transform.position).normalized;

				unit = aRaycastHit[index].collider.transform.GetComponentInChildren<Unit>();

				if(unit != null && GameManager.instance.GetCurUnit().IsEnemy(unit.teamEnum)) {
					return unit;
				}
			}
			
			return null;
		}

		/// <summary>
		/// Confirms that the current _Target is still hit by the ray, lies within AimAssistRange on
		/// the ground plane, and lies inside the widened pitch and yaw limits.
		/// </summary>
		bool Check(Ray ray, int iLayerMask, RaycastHit[] aRaycastHit) {
			if(_Target == null) {
				return false;
			}
			
			if(_Target.death) {
				return false;
			}
			
			if(aRaycastHit.Length == 0) {
				return false;
			}
			
			bool bCheck = false;
			Unit unit = null;
			
			for(int i = 0; i < aRaycastHit.Length; ++i) {
				unit = aRaycastHit[i].collider.GetComponent<Unit>();
				
				if(unit == null || unit.death || !unit.IsAimAssistTarget) {
					continue;
				}
				
				// After the break, unit still holds _Target, and its position is used below.
				if(unit == _Target) {
					bCheck = true;
					break;
				}
			}
			
			if(bCheck == false) {
				return false;
			}
			
			_vWorldCrosshairPos = unit.transform.position;
			
			vDirection = (_vWorldCrosshairPos - CameraManager._Instance.CurrentCamera.transform.position).normalized;

			// Both points are flattened to y = 0, so a height difference does not count toward
			// AimAssistRange.
			var targetPos	= _vWorldCrosshairPos;
			var from		= ray.origin;
			targetPos.y		= 0f;
			from.y			= 0f;

			// 거리에 대한 체크. Paladin 대응 코드.
			var dist = Vector3.Distance(targetPos, from);
			if(dist > AimAssistRange)
				return false;

			// Pitch, Yaw 제한 체크.
			var dir = (_vWorldCrosshairPos - CameraManager._Instance.CurrentCamera.transform.position).normalized;

			Vector3 selectTarget = Vector3.zero;
			selectTarget = CameraManager._Instance.CurrentCamera.transform.forward;

			Quaternion fromRotation = Quaternion.LookRotation(selectTarget);
			Quaternion toRotation = Quaternion.LookRotation(dir);
			
			// Unlike Find, this uses absolute angles, and each limit is widened by the matching
			// component of the camera's _vDefaultPos.
			float fPitch = Mathf.Abs( Mathf.DeltaAngle( 0, toRotation.eulerAngles.x ) );
			float fYaw   = Mathf.Abs( Mathf.DeltaAngle( fromRotation.eulerAngles.y, toRotation.eulerAngles.y ) );
			if (fPitch > (AimAssistLimitPitch + CameraManager._Instance.CurrentCamera._vDefaultPos.y) ||
				fYaw > (AimAssistLimitYaw + CameraManager._Instance.CurrentCamera._vDefaultPos.x)
				) {
				return false;
			}
			
			return true;
		}
		
		/// <summary>
		/// A picked unit gives full-white colour at 0.7 scale; no unit gives half alpha at normal
		/// scale. pointObj stays visible only while _fAttackTime is above zero.
		/// </summary>
		void UpdateCrosshairStatus(Unit pickUnit) {
			
			if(pickUnit != null) {
				aimObj.transform.localScale = Vector3.one * 0.7f;
				aimObj.color = PickColor;
			}
			else {
				aimObj.color = _normalColor;
				aimObj.transform.localScale = Vector3.one;
			}
			
			if(_fAttackTime > 0f) {
				_fAttackTime -= Time.deltaTime;
				
				if(_fAttackTime < 0f) {
					_fAttackTime = 0f;
				}
				
				if(pointObj.activeSelf == false) {
					pointObj.SetActive(true);
				}
			}
			else {
				if(pointObj.activeSelf == true) {
					pointObj.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Returns true when the camera's pitch, offset by the camera's default pitch, lies
		/// strictly between the down and up limits and its yaw from the gunship is within the
		/// horizontal limit. For example, with limits of +30 and -30, a pitch of 35 returns false.
		/// </summary>
		bool FireLimit()
		{
			// 특수전 총기 항상 허용.
			if(Singleton<CampaignManager>.instance.StageType == EStageType.Special)
				return true;

			if(GameManager.instance._gunshipObject == null) {
				return false;
			}
			var camForward = CameraManager._Instance.CurrentCamera.transform.forward;
			var camAngle = Quaternion.LookRotation(camForward);
			var gunshipAngle = Quaternion.LookRotation(GameManager.instance._gunshipObject.transform.forward);
			var fDiffPitch = Mathf.DeltaAngle(camAngle.eulerAngles.x, gunshipAngle.eulerAngles.x) + CameraManager._Instance.CurrentCamera._fDefalutPitch;
			var fDiffYaw = Mathf.DeltaAngle(camAngle.eulerAngles.y, gunshipAngle.eulerAngles.y);
			if(_GunUpMaxDegree > fDiffPitch && fDiffPitch > _GunDownMaxDegree && Mathf.Abs(fDiffYaw) <= _GunHorizontalMaxDegree) {
				return true;
			}
			return false;
		}

		void Update() {
			
			// Nothing is updated while no gunship exists, so the crosshair keeps its last state.
			if(GameManager.instance._gunshipObject == null) {
				return;
			}
			
			Ray ray = CorsshairPosToRay();
			RaycastHit[] aRaycastHit = null;
			// Collects every hit along the ray rather than only the first, so Find and Check can
			// skip hits that carry no Unit.
			aRaycastHit = Physics.RaycastAll(ray, AimAssistRange, _iLayerMask);

			_Target = Find(ray, _iLayerMask, aRaycastHit);
			
			// Check only runs when the cool-down has started and timed out. It then re-tests a
			// found target, but only if the player is moving or the target's speed is at least
			// 0.1.
			if(_AimAssistCoolTime.IsStarted()) {
				if(_AimAssistCoolTime.IsTimedOut()) {
					_AimAssistCoolTime.Stop();
					
					if(_Target != null) {					
						bool bMoving = false;
						bool bTargetMoveEnabled = false;
						
						bMoving = !GameManager.Player.movement.IsStop();
						bTargetMoveEnabled = (_Target.GetCurSpeed() >= 0.1f ) ? true : false;
						
						if( bMoving || bTargetMoveEnabled ) {
							IsAimAssistStatus = Check(ray, _iLayerMask, aRaycastHit);
						}
						else {
							IsAimAssistStatus = false;
						}

						// A failed check re-arms the cool-down, so the next attempt waits another
						// full AimAssistCoolTime.
						if(!IsAimAssistStatus)	{
							_AimAssistCoolTime.Start(CameraManager._Instance.CurrentCamera.AimAssistCoolTime);
						}
					}
				}
			}
			else {
				// If the timer is not running, the status is cleared and the timer is restarted.
				IsAimAssistStatus = false;
				_AimAssistCoolTime.Start(CameraManager._Instance.CurrentCamera.AimAssistCoolTime);
			}
			
			if(_Target == null) {
				// With no target, the aim point is the ray's end at the assist range.
				_vWorldCrosshairPos = ray.origin + ray.direction *AimAssistRange;
			}
			
			// 발사 제한
			UpdateFireLimit();

			// UpdateCrosshairStatus runs after UpdateFireLimit and sets the aim image's colour
			// again.
			UpdateCrosshairStatus (_Target);

			UpdatePosition();
		}

		void UpdateFireLimit()
		{
		    if (FireLimit() == false)
			{
				if (this.aimObj.sprite != aimDisableSprite) {
					this.aimObj.sprite = aimDisableSprite;
				}
				Color color = Color.white;
												
				// The phase advances 2 units per second, and alpha is |cos(phase * 3)|, so one
				// pulse lasts about pi / 6, or 0.52 seconds. The clamp keeps alpha between 0.2 and
				// 1.
				_FireLimitTime += Time.deltaTime * _FireLimitFlashTime;
				float fVisible = Mathf.Abs(Mathf.Cos (_FireLimitTime * _AimLimitTimeDelay));
				fVisible = Mathf.Clamp(fVisible, 0.2f, 5f);
				color.a = fVisible;
				this.aimObj.color = color;
				
				// Raises the fire-limit flag on both the weapon manager and the weapon button UI;
				// the allowed path below clears both.
				GameManager.Player._weaponManager._fireLimit = true;
				
				InGameUI.gunshipWeaponButtonUI.FireLimit = true;
		        
		        return;
		    }
		    else
		    {
				if (this.aimObj.sprite != aimSprite) {
					this.aimObj.sprite = aimSprite;
				}
			}
		    
			if (GameManager.Player != null) {
				GameManager.Player._weaponManager._fireLimit = false;
			}

			InGameUI.gunshipWeaponButtonUI.FireLimit = false;
			_FireLimitTime = 0f;
		}

		/// <summary>
		/// Shows pointObj for the next 0.5 seconds.
		/// </summary>
		public void SetAttack() {
			_fAttackTime = 0.5f;
		}
		
		public void UpdatePosition() {
			if(GameManager.instance._gunshipObject == null) {
				return;
			}
			
			vAngleCamera = CameraManager._Instance.CurrentCamera.transform.eulerAngles;
			if(Singleton<CampaignManager>.instance.StageType == EStageType.Special)
			{
				vAngleGunship = CameraManager._Instance._CameraSpecial.transform.eulerAngles;
			}
			else if(Singleton<CampaignManager>.instance.StageType == EStageType.PVP)
			{
				vAngleGunship = Singleton<PvPStageManager>.instance._curUser.transform.eulerAngles;
			}
			else
			{
				vAngleGunship = GameManager.instance._gunshipObject.transform.eulerAngles;
			}

			// Yaw offset between camera and gunship, as a fraction of fMaxAngle, which must be
			// nonzero. For example, with fPixelX 100 and fMaxAngle 30, a yaw of 15 gives 50, and a
			// yaw of 45 gives 150, which is clamped below to 100.
			float yawAngle = Mathf.DeltaAngle(vAngleCamera.y,vAngleGunship.y);
			float fRateX = yawAngle / fMaxAngle;
			float fPositionX = fPixelX * fRateX;

			float deltaPitch = 0f;

			switch(CameraManager._Instance.eCameraType)
			{
			case ECameraType.Normal:
			{
				var cam = CameraManager._Instance.CurrentCamera as NormalCamera;
				if(cam != null)
				{
					// The normal camera uses its own target rotation relative to its original
					// rotation rather than the gunship's angle.
					deltaPitch = Mathf.DeltaAngle(cam.OriginalRot.eulerAngles.x, cam.m_CameraTargetRot.eulerAngles.x);
				}
			}
				break;
			case ECameraType.VR:
				deltaPitch = Mathf.DeltaAngle(vAngleCamera.x,vAngleGunship.x) + CameraManager._Instance.CurrentCamera._fDefalutPitch;
				break;
			case ECameraType.Special:
				deltaPitch = Mathf.DeltaAngle(vAngleCamera.x,vAngleGunship.x) + CameraManager._Instance.CurrentCamera._fDefalutPitch;
				break;
			}

			// For example, a pitch of 25 clamps to 10, giving a rate of 1 and a y offset of
			// fPixelY.
			deltaPitch = Mathf.Clamp(deltaPitch, -DeltaPitchValue, DeltaPitchValue);
			float fRateY = deltaPitch / DeltaPitchValue;
			float fPositionY = fPixelY * fRateY;
			
			if(fPositionX > fPixelX) {
				vPosition.x = fPixelX;
			}
			else if(fPositionX < -fPixelX) {
				vPosition.x = -fPixelX;
			}
			else {
				vPosition.x = fPositionX;
			}
			
			vPosition.y = fPositionY;
			vPosition += _vDefaultPosition;
			
			// Moves a fraction 20 * deltaTime of the remaining distance, about a third per frame
			// at 60 fps. When a frame takes 0.05 seconds or longer, the crosshair jumps straight
			// to the target.
			_rtfCrosshair.anchoredPosition = Vector2.Lerp(_rtfCrosshair.anchoredPosition, vPosition, 20.0f * Time.deltaTime);
		}

        void OnDestroy()
        {
            aimDisableSprite = null;
            aimSprite = null;
        }

		/// <summary>
		/// Fetches the RectTransform lazily so this works before Start. Before Start,
		/// _vDefaultPosition is still zero.
		/// </summary>
		public void SetDefaultPosition() {
			if(_rtfCrosshair == null) {
				_rtfCrosshair = gameObject.GetComponent<RectTransform>();
			}
			_rtfCrosshair.anchoredPosition = _vDefaultPosition;
		}
		
		public void SetPosition(Vector3 pos) {
			_rtfCrosshair.anchoredPosition = pos;
		}
		
		/// <summary>
		/// Clears the target and assist status, then restarts the cool-down so the assist cannot
		/// re-engage immediately.
		/// </summary>
		public void Release() {
			_Target = null;
			IsAimAssistStatus = false;
			_AimAssistCoolTime.Start(CameraManager._Instance.CurrentCamera.AimAssistCoolTime);
		}
		
		#endregion
	}
}
