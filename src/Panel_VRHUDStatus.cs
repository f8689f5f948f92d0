/*
 * Drives the VR status HUD: HP and shield gauges, item effect icons and a damage flash. Start runs
 * Initialize, which records the icons' starting alphas and hooks the damage animation's end event.
 * Start then records the HP gauge color that UpdateHP restores.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_VRHUDStatus : UI.Panel
	{
		[Header("[Gauge]")]
		public Gauge_ActiveSkill	SkillGauge;
		public Image		ShieldGauge;
		public Image		HPGauge;

		[Header("[Damage]")]
		public Image			DamageEffect;
		private AnimationEventer DamageEffectEventer;

		[Header("[ItemEffect]")]
		public Image		MaxUp;
		public Image		RewardExpUp;
		public Image		TotalAmmoUp;

		private Color orgHPGaugeColor = Color.white;
		private float OrgMaxUpAlpha = 1.0f;
		private float OrgRewardExpUpAlpha = 1.0f;
		private float OrgTotalAmmoUpAlpha = 1.0f;

		public override void Start()
		{
			base.Start();

			Initialize();

			orgHPGaugeColor = HPGauge.color;
		}

		public void Initialize()
		{
			OrgMaxUpAlpha			= MaxUp.color.a;
			OrgRewardExpUpAlpha		= RewardExpUp.color.a;
			OrgTotalAmmoUpAlpha		= TotalAmmoUp.color.a;

			VisibleDamageEffect( false );

			DamageEffectEventer = DamageEffect.gameObject.GetComponent<AnimationEventer>();
			if ( DamageEffectEventer != null ) {
				DamageEffectEventer._onAnimationEventAction = OnAnimationEnd;
			}
		}

		/// <summary>
		/// hp is a fill fraction. A value of 0.25 turns the gauge red, while 0.3 or more restores
		/// the recorded color. An unchanged value returns before any write.
		/// </summary>
		public void UpdateHP(float hp)
		{
			float fillAmount = HPGauge.fillAmount;
			if ( fillAmount == hp ) {
				return;
			}
			HPGauge.fillAmount = hp;
			if (hp < 0.3f) {
				HPGauge.color = new Color(orgHPGaugeColor.r, 0, 0);
			}
			else {
				HPGauge.color = orgHPGaugeColor;
			}
		}

		/// <summary>
		/// Fades green and blue together above minRate. With minRate 0.3 and fRate 0.45, g = (0.45
		/// - 0.3) / 0.3 = 0.5. At or below minRate only red is kept.
		/// </summary>
		protected void UpdateColor( Image img, float fRate, float minRate )
		{
			float g = 0.0f;


			if ( fRate > minRate ) {
				g = fRate - minRate;
				g /= minRate;
			}

			img.color = new Color( img.color.r, g, g );
		}

		public void UpdateShield(float shield)
		{
			float FillAmount = ShieldGauge.fillAmount;
			if ( FillAmount == shield ) {
				return;
			}
			ShieldGauge.fillAmount = shield;
		}

		public void SetVisibleItemEffect( EItemEffect itemEffect, bool active )
		{
			switch( itemEffect ) {
			case EItemEffect.MaxHpUp:
				// Inactive effects dim to alpha 0.3, and active ones return to the alpha recorded
				// in Initialize.
				float MaxUpAlpha = active ? OrgMaxUpAlpha : 0.3f;
				SetAlpha( MaxUp, MaxUpAlpha );
				break;
			case EItemEffect.TotalAmmoUp:
				float TotalAmmoUpAlpha = active ? OrgTotalAmmoUpAlpha : 0.3f;
				SetAlpha( TotalAmmoUp, TotalAmmoUpAlpha );
				break;
			case EItemEffect.RewardExpUp:
				float RewardExpUpAlpha = active ? OrgRewardExpUpAlpha : 0.3f;
				SetAlpha( RewardExpUp, RewardExpUpAlpha );
				break;
			}
		}

		protected void SetAlpha( Image img, float alpha )
		{
			Color Org = img.color;
			if ( Org.a == alpha ) {
				return;
			}
			img.color = new Color( Org.r, Org.g, Org.b, alpha );
		}

		public void OnDamageAnimation()
		{
			VisibleDamageEffect( true );
			// Needs the AnimationEventer found in Initialize. Its end event then hides the effect
			// again.
			DamageEffectEventer.OnStart(0.0f);
		}

		public void OnAnimationEnd()
		{
			VisibleDamageEffect( false );
		}

		private void VisibleDamageEffect( bool visible )
		{
			if ( DamageEffect.gameObject.activeSelf != visible ) {
				DamageEffect.gameObject.SetActive( visible );
			}
		}

		public bool Visible {
			set { _gameObject.SetActive( value ); }
			get { return _gameObject.activeSelf; }
		}
	}
}
