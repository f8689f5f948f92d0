/*
 * Runs the normal VR HUD. Start hides the booster and the three warning texts, initialises the
 * Daydream part and, on a Daydream_v2 device, asks CommandManager to select the weapon UI. Each
 * UpdateProcess call then forwards to daydream.Update. Setters write weapon icons, the
 * active-skill icon and several gauges, mostly skipping writes when the value is unchanged, and
 * tint gauges through UpdateColor. Depending on the method, a gauge goes to the GearVR or the
 * Daydream set of widgets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_VRHUDNormal : UI.Panel
	{
		[Serializable]
		public class Common
		{
			public Transform				AssistGroup;
			[Header("[Ammo State]")]
			public Text						GunRateText;
			public Text						ReloadText;

			[Header("")]
			public VRCrosshair				Crosshair;
			public DamageEffectUI[]			Damage = null;

			[Header("[Warning Message]")]
			public TextWithBackground		HullCritical = null;
			public TextWithBackground		MissileWarning = null;
			public TextWithBackground		OutOfMissionArea = null;
			public TargetHpUI				HP = null;
			public float					MinRate = 0.2f;
		}

		[SerializeField]
		public VRHUDGearVR gearVr = new VRHUDGearVR();

		[SerializeField]
		public VRHUDDaydream daydream = new VRHUDDaydream();

		[SerializeField]
		public Common common = new Common();
		/// <summary>
		/// Name of the current active skill, reused by SetSkillIconState to switch between its
		/// enabled and disabled sprites.
		/// </summary>
		private string _spriteName = string.Empty;
		/// <summary>
		/// Last icon state applied. It is -1 until set, so a first SetSkillIconState call with any
		/// other state is applied.
		/// </summary>
		private int _prevIState = -1;
		private float _boostGaugeRate; // 0 ~ 1.

		public override void Start()
		{
			base.Start();
			
			SetVisibleBooster(false);
			common.HullCritical.SetActive(false);
			common.MissileWarning.SetActive(false);
			common.OutOfMissionArea.SetActive(false);

			daydream.Init();

			if(InputManager.instance.GetCurrentType() == TELRATO.Input.Device.EType.Daydream_v2)
				TSingleton<CommandManager>.instance.SelectWeaponUI();
		}

		public override void UpdateProcess()
		{
			daydream.Update();
		}

		/// <summary>
		/// The fire icon is hidden when GetWeaponIcon has no icon for the weapon type and shown
		/// otherwise. SetIconFire02 and SetIconFire03 follow the same rule.
		/// </summary>
		public void SetIconFire01(EWeaponType type)
		{
			daydream.iconFire01.sprite = GetWeaponIcon(type);

			if(this.daydream.iconFire01.sprite == null)
				this.daydream.iconFire01.gameObject.SetActive(false);
			else
				this.daydream.iconFire01.gameObject.SetActive(true);
		}

		public void SetIconFire02(EWeaponType type)
		{
			daydream.iconFire02.sprite = GetWeaponIcon(type);

			if(this.daydream.iconFire02.sprite == null)
				this.daydream.iconFire02.gameObject.SetActive(false);
			else
				this.daydream.iconFire02.gameObject.SetActive(true);
		}

		public void SetIconFire03(EWeaponType type)
		{
			daydream.iconFire03.sprite = GetWeaponIcon(type);

			if(this.daydream.iconFire03.sprite == null)
				this.daydream.iconFire03.gameObject.SetActive(false);
			else
				this.daydream.iconFire03.gameObject.SetActive(true);
		}

		/// <summary>
		/// Marks the state as 2, so a following SetSkillIconState(2) is skipped. The enabled sprite
		/// set here therefore stays until state 3 and then state 2 arrive.
		/// </summary>
		public void SetIconActiveSkill(string spriteName)
		{
			this._prevIState = 2;
			_spriteName = spriteName;
			this.daydream.iconSkill.sprite = GetSkillSprite( spriteName );
		}

		/// <summary>
		/// State 2 shows the disabled sprite and state 3 the enabled one. Any other state changes
		/// no sprite but is still recorded, so a later 2 or 3 is applied.
		/// </summary>
		public void SetSkillIconState(int state)
		{
			if(this._prevIState == state )
				return;

			switch(state)
			{
			case 2:
				{
					this.daydream.iconSkill.sprite = GetDisableSkillSprite( this._spriteName );
				}
				break;
			case 3:
				{
					this.daydream.iconSkill.sprite = GetSkillSprite( this._spriteName );
				}
				break;
			}

			this._prevIState = state;
		}
		
		/// <summary>
		/// Groups weapon types onto three entries of the active-skill icon array. Any other type
		/// returns null, which the fire-icon setters turn into a hidden icon.
		/// </summary>
		private Sprite GetWeaponIcon(EWeaponType type)
		{
			switch(type)
			{
			case EWeaponType.Bullet:
			case EWeaponType.AutoBullet:
				return UIManager.instance._uiResources._spriteActiveSkillIcon[2];

			case EWeaponType.Rocket:
			case EWeaponType.FlakCannon:
				return UIManager.instance._uiResources._spriteActiveSkillIcon[1];

			case EWeaponType.MissileAirToGround:
			case EWeaponType.MissileAirToAir:
			case EWeaponType.MissileAirToShip:
				return UIManager.instance._uiResources._spriteActiveSkillIcon[0];
			}

			return null;
		}

		/// <summary>
		/// A null or unknown skill name falls back to daydream.iconEmpty. GetDisableSkillSprite
		/// matches the same five names against the disabled-icon array.
		/// </summary>
		private Sprite GetSkillSprite(string spriteName)
		{
			if(null == spriteName)
				return daydream.iconEmpty;

			switch( spriteName)
			{
			case "Flare":
				{
					return UIManager.instance._uiResources._spriteActiveSkillIcon[6];
				}
			case "EMP":
				{
					return UIManager.instance._uiResources._spriteActiveSkillIcon[8];
				}
			case "Bomber":
				{
					return UIManager.instance._uiResources._spriteActiveSkillIcon[3];
				}
			case "Shield":
				{
					return UIManager.instance._uiResources._spriteActiveSkillIcon[4];
				}
			case "DroneSpawn":
				{
					return UIManager.instance._uiResources._spriteActiveSkillIcon[7];
				}
			}

			return daydream.iconEmpty;
		}

		private Sprite GetDisableSkillSprite(string spriteName)
		{
			if(null == spriteName)
				return daydream.iconEmpty;

			switch( spriteName)
			{
			case "Flare":
				{
					return UIManager.instance._uiResources._spriteDisableSkillIcon[3];
				}
			case "EMP":
				{
					return UIManager.instance._uiResources._spriteDisableSkillIcon[5];
				}
			case "Bomber":
				{
					return UIManager.instance._uiResources._spriteDisableSkillIcon[0];
				}
			case "Shield":
				{
					return UIManager.instance._uiResources._spriteDisableSkillIcon[1];
				}
			case "DroneSpawn":
				{
					return UIManager.instance._uiResources._spriteDisableSkillIcon[4];
				}
			}

			return daydream.iconEmpty;
		}

		/// <summary>
		/// Caches the last rate so the GearVR booster gauge is written only on change; the cache
		/// starts at 0.
		/// </summary>
		public void				SetBoostGauge( float rate )
		{
			if( _boostGaugeRate != rate)
			{
				gearVr.BoosterGauge.fillAmount	= rate;
				_boostGaugeRate = rate;
			}
		}
		public void				SetVisibleBooster( bool visible )
		{
			if( gearVr.BoosterObject.activeSelf != visible)
				gearVr.BoosterObject.SetActive( visible );
		}
		/// <summary>
		/// On the GearVR platform the GearVR rocket gauge is used, and on any other platform the
		/// Daydream one. The tint is reapplied on every call, even when the fill is unchanged.
		/// </summary>
		public void				SetRocketGauge( float rate )
		{
			if( Framework.instance._platform == Framework.Platform.GearVR)
			{
				if( gearVr.RocketGauge.fillAmount != rate )
				{
					gearVr.RocketGauge.fillAmount = rate;
				}

				UpdateColor( gearVr.RocketGauge, rate );
			}
			else
			{
				if( daydream.RocketGauge.fillAmount != rate )
				{
					daydream.RocketGauge.fillAmount = rate;
				}

				UpdateColor( daydream.RocketGauge, rate );
			}
				
		}
		public void				SetGunGauge( float rate )
		{
			if( daydream.GunGauge.fillAmount != rate )
			{
				daydream.GunGauge.fillAmount	= rate;
			}
				
			UpdateColor( daydream.GunGauge, rate );
		}
		public void				SetMissileGauge(float rate )
		{
			if( daydream.Missile.fillAmount != rate )
			{
				daydream.Missile.fillAmount = rate;
			}

			UpdateColor( daydream.Missile, rate );
		}
		/// <summary>
		/// A null unit hides the target HP display.
		/// </summary>
		public void				SetNonPlayerUnit( NonPlayerUnit unit)
		{
			common.HP.SetUnit( unit );
			common.HP.SetVisible( null != unit );
		}
		public Unit				GetNonPlayerUnit()
		{
			return common.HP.GetUnit();
		}

        /// <summary>
        /// Tints from red toward white as fRate rises above MinRate. With MinRate 0.2, an fRate of
        /// 0.1 or 0.2 gives b = 0, which is pure red. An fRate of 0.3 gives b = (0.3 − 0.2) / 0.2 =
        /// 0.5, and 0.4 gives b = 1, which is white.
        /// </summary>
        protected void UpdateColor(Image img, float fRate)
        {
            float b = 0.0f;
            if (fRate > common.MinRate)
            {
                b = ((fRate - common.MinRate) / common.MinRate);
            }
            img.color = new Color(1.0f, b, b);
        }
		
		public void SetSkillIcon(Sprite spr)
		{
			daydream.iconSkill.sprite = spr;
		}

		public bool				Visible
		{
			get		{ return _gameObject.activeSelf; }
			set		{ _gameObject.SetActive(value); }
		}
	}
}
