/*
 * Runs the special VR HUD panel. Start hides the three warning texts and remembers the HP gauge
 * colour. Setters then update the gun gauge, the target HP display and the player HP gauge.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_VRHUDSpecial : UI.Panel
	{
		[Header("[Weapon State]")]
		public Image				GunGauge;
		public Transform			AssistGroup;
		
		[Header("")]
		public Image				HPGauge;
		public AnimationCurve		HPGaugeCurve;
		public VRCrosshair			Crosshair;
		public DamageEffectUI[]		Damage = null;

		[Header("[Warning Message]")]
		public TextWithBackground	HullCritical = null;
		public TextWithBackground	MissileWarning = null;
		public TextWithBackground	OutOfMissionArea = null;
		public TargetHpUI			HP = null;

		private Color				orgHPGaugeColor = Color.white;

		[Header("")]
		public float	MinRate = 0.2f;

		public override void Start()
		{
			base.Start();

			this.HullCritical.SetActive( false );
			this.MissileWarning.SetActive( false );
			this.OutOfMissionArea.SetActive( false );

			// Captured once here so UpdateHP can restore the gauge colour after a low-HP tint.
			orgHPGaugeColor = HPGauge.color;
		}

		public void			SetGunGauge(float rate)
		{
			if( this.GunGauge.fillAmount != rate )
			{
				this.GunGauge.fillAmount		= rate;
			}

			UpdateColor(GunGauge, rate, MinRate );
		}

		public void				SetNonPlayerUnit( NonPlayerUnit unit )
		{
			this.HP.SetUnit( unit );
			this.HP.SetVisible( null != unit );
		}

		public Unit				GetNonPlayerUnit()
		{
			return this.HP.GetUnit();
		}


		/// <summary>
		/// Writes only when the value changes. Below 0.3 the gauge keeps the red channel of the
		/// stored colour and zeroes green and blue; at 0.3 or above the stored colour returns.
		/// </summary>
		public void				UpdateHP(float hp)
		{
			if( this.HPGauge.fillAmount != hp )
			{
				this.HPGauge.fillAmount		= hp;

				if( hp < 0.3f )
				{
					this.HPGauge.color = new Color(orgHPGaugeColor.r, 0.0f, 0.0f);
				}
				else
				{
					this.HPGauge.color = orgHPGaugeColor;
				}
			}
		}

		/// <summary>
		/// Applies the same tint as the normal HUD but with the threshold passed in: minRate 0.2
		/// and fRate 0.3 give b = 0.5.
		/// </summary>
		protected void UpdateColor(Image img, float fRate, float minRate)
		{
			float b = 0.0f;
			if( fRate > minRate )
			{
				b = ((fRate - minRate) / minRate);
			}

			img.color	= new Color(1.0f, b, b);
		}

		public bool				Visible
		{
			get		{ return _gameObject.activeSelf; }
			set		{ _gameObject.SetActive(value); }
		}
	}
}
