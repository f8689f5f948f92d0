/*
 * Highlights the Daydream controller's touch areas in the VR HUD. Init finds the Daydream device
 * and binds each touch-mapped command to a Group holding its images. Update then feeds the current
 * touch area to all four groups every frame, and SelectWeapon marks one group as selected. Groups
 * that Init did not bind ignore Update.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO.Input.Device.Mapping;

namespace TELRATO
{
	[System.Serializable]
	public class VRHUDDaydream
	{
		public GameObject GroupObject;

		[Header("[Weapon State]")]
		public Image RocketGauge;
		public Image GunGauge;
		public Image Missile;

		[Header("[Image]")]
		public Image progressFire01;
		public Image progressFire02;
		public Image progressFire03;
		public Image iconFire01;
		public Image iconFire02;
		public Image iconFire03;
		public Image iconSkill;
		public Sprite iconEmpty;

		private Input.Device.DaydreamEntity	_daydreamEntity;

		public Group Fire01 = new Group();
		public Group Fire02 = new Group();
		public Group Fire03 = new Group();
		public Group ActiveSkill = new Group();

		public void SelectWeapon( Input.ECommand command )
		{
			switch( command ) {
			// Exactly one group ends up selected, and the group being selected must have been
			// bound by Init. Update moves it back to Normal on a later frame where its touch area
			// is not touched.
			case Input.ECommand.WeaponReplacement1:
				Fire01.Select( true );
				Fire02.Select( false );
				Fire03.Select( false );
				ActiveSkill.Select( false );
				break;
			case Input.ECommand.WeaponReplacement2:
				Fire01.Select( false );
				Fire02.Select( true );
				Fire03.Select( false );
				ActiveSkill.Select( false );
				break;
			case Input.ECommand.WeaponReplacement3:
				Fire01.Select( false );
				Fire02.Select( false );
				Fire03.Select( true );
				ActiveSkill.Select( false );
				break;
			case Input.ECommand.ActiveSkill:
				Fire01.Select( false );
				Fire02.Select( false );
				Fire03.Select( false );
				ActiveSkill.Select( true );
				break;
			}
		}

		public void SetActive( bool bActive )
		{
			GroupObject.SetActive( bActive );
		}

		public void Init()
		{
			Input.Device.Base device;
			Input.Device.DaydreamEntity daydreamEntity;
			Input.Device.Mapping.DaydreamController mapping;
			int buttonMapCount;
			Input.Device.Mapping.DaydreamButtonMapping bt;

			// Without a Daydream device, Init leaves every group unbound.
			device = InputManager.instance.FindDevice( Input.Device.EType.Daydream );
			if ( device == null ) {
				return;
			}
			daydreamEntity = (Input.Device.DaydreamEntity)device._device;
			_daydreamEntity = daydreamEntity;

			mapping = (Input.Device.Mapping.DaydreamController)daydreamEntity.GetInputMapping();
			buttonMapCount = mapping.buttonMappings.Count;

			for ( int i = 0; i < buttonMapCount; i++ ) {
				bt = mapping.buttonMappings[i];
				// Mappings with no touch area have nothing to highlight.
				if ( bt.area == Input.Device.DaydreamTouchArea.NONE ) {
					continue;
				}

				switch( mapping.buttonMappings[i].command ) {
				case Input.ECommand.ActiveSkill:
					// A null progress image marks the skill group, which scales its icon instead.
					ActiveSkill.Set( null, iconSkill, bt );
					break;
				case Input.ECommand.Fire1:
					Fire01.Set( progressFire01, iconFire01, bt );
					break;
				case Input.ECommand.Fire2:
					Fire02.Set( progressFire02, iconFire02, bt );
					break;
				case Input.ECommand.Fire3:
					Fire03.Set( progressFire03, iconFire03, bt );
					break;
				}
			}
		}

		public void Update()
		{
			// Runs only while Daydream is the current device. _daydreamEntity is set by Init.
			if ( InputManager.instance.GetCurrentType() != Input.Device.EType.Daydream ) {
				return;
			}
			var area = _daydreamEntity.GetCurrentTouchArea();

			Fire01.Update( area );
			Fire02.Update( area );
			Fire03.Update( area );
			ActiveSkill.Update( area );
		}

		public class Group
		{
			public enum STATE
			{
				Normal,
				Touch,
				Click,
			}

			protected Image Progress;
			protected Image Icon;
			protected RectTransform transform;
			protected bool bInit = false;
			protected bool bSkill = false;
			/// <summary>
			/// Starts as Normal, matching the look that Set applies, so the first Normal request is
			/// skipped.
			/// </summary>
			protected STATE preState = STATE.Normal;

			protected Input.Device.Mapping.DaydreamButtonMapping Button;
			/// <summary>
			/// One color is shared by Icon and Progress, and only its alpha changes.
			/// </summary>
			protected Color color = Color.white;

			public void Set( UnityEngine.UI.Image progress, UnityEngine.UI.Image icon, Input.Device.Mapping.DaydreamButtonMapping bt )
			{
				Progress = progress;
				Icon = icon;
				Button = bt;

				if ( progress != null ) {
					transform = Progress.rectTransform;
					bSkill = false;
				}
				else {
					transform = icon.rectTransform;
					bSkill = true;
				}

				bInit = true;

				color.a = 0.5f;
				Icon.color = color;
				transform.localScale = new Vector3( 0.8f, 0.8f, 1.0f );
			}

			/// <summary>
			/// Select(true) gives the Click look (scale 1, alpha 1), and Select(false) gives the
			/// Normal look (scale 0.8, alpha 0.5). Touch uses scale 1 with alpha 0.5.
			/// </summary>
			public void Select( bool select )
			{
				if ( select ) {
					SetState( STATE.Click, 1.0f, 1.0f );
				}
				else {
					SetState( STATE.Normal, 0.8f, 0.5f );
				}
			}

			public void Update( Input.Device.DaydreamTouchArea area )
			{
				if ( !bInit ){
					return;
				}

				// A touch elsewhere resets this group. On its own area, a click wins over a plain
				// touch.
				if ( Button.area != area ){
					SetState( STATE.Normal, 0.8f, 0.5f );
				}
				else if( GvrController.ClickButton ){
					SetState( STATE.Click, 1.0f, 1.0f );
				}
				else if( GvrController.IsTouching ){
					SetState( STATE.Touch, 1.0f, 0.5f );
				}
				else{
					SetState( STATE.Normal, 0.8f, 0.5f );
				}
			}

			private void SetState( STATE eState, float fScale, float alpha )
			{
				// Makes no changes when the state is unchanged, so repeated per-frame calls leave
				// the images alone.
				if ( preState == eState ) {
					return;
				}
				color.a = alpha;
				transform.localScale = new Vector3( fScale, fScale, 1.0f );
				if ( Progress != null ) {
					Progress.color = color;
				}
				Icon.color = color;

				preState = eState;
			}
		}
	}
}
