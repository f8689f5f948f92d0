/*
 * Player shield that, while it holds points, swaps the unit's collision to a trigger sphere and
 * drains over time. SetData supplies the sphere and the drain rate. SetState flips which collider
 * is enabled on break, on release and when regeneration lifts the value above zero. Damage never
 * passes through this shield.
 */
using UnityEngine;

namespace TELRATO
{
	// 플레이어 쉴드
	public class PlayerUnitShield : UnitShield
	{
		protected Collider _defaultCollider;
		protected Collider _shieldCollider;
		protected float _shieldRadius;
		protected float _deduction;
		protected SoundSource _soundSource;
		
		public PlayerUnitShield(int tableIndex, Unit unit) : base(tableIndex, unit)
		{
		}

		public override float GetRadius ()
		{
			return _shieldRadius;
		}

		public override void Initialize ()
		{
			base.Initialize ();
			
			SetState(_CurValue > 0.0f ? true : false);
			_state = EState.None;
			// Replaces the base's values with the table's MaxSP and InitSP, after the collider
			// state was already chosen from the base's full value.
			_MaxValue = _TableData.MaxSP;
			_CurValue = _TableData.InitSP;
		}
		
		public override void Release ()
		{
			SetState(false);
			ResourceManager.ReturnObject(_shieldCollider);
			_shieldCollider = null;
			base.Release ();
		}
		
		public override void UpdateProcess ()
		{
			base.UpdateProcess ();
			
			if(_CurValue > 0.0f && _deduction > 0)
			{
				// Drains _deduction points per second; at 5 per second, 10 points last 2 seconds.
				_CurValue -= _deduction * Time.deltaTime;
				if(_CurValue < 0.0f)
				{
					StopEffect ();
					Broken();
				}
			}
		}
		
		public override void Broken()
		{
			SetState(false);
			_CurValue = 0.0f;
			_state = EState.Broken;
		}
		
		public void SetData(float radius, float deduction)
		{
			SphereCollider collider = _unit.gameObject.GetComponent<SphereCollider>();
			if(collider == null)
			{
				collider = _unit.gameObject.AddComponent<SphereCollider>();
				// Only a collider added here is stored, so only that one is toggled by SetState
				// and returned on Release.
				_shieldCollider = collider;
			}
			
			_shieldRadius = collider.radius = radius;
			collider.isTrigger = true;
			_deduction = deduction;
		}
		
		protected void SetState(bool on)
		{
			if(_defaultCollider != null)
			{
				_defaultCollider.enabled = !on;
			}
			if(_shieldCollider != null)
			{
				_shieldCollider.enabled = on;
			}
		}

		public override void OnDamage(UnitDamage unitDamage, float damageSP)
		{
			if(IsBroken())
			{
				return;
			}

			_lateDamageTime = Time.time;

			_CurValue -= damageSP;
			
			float leftoverDamage = 0.0f;
			if(_CurValue < 0.0f)
			{
				// Leftover stays zero, so a hit larger than the remaining points is fully
				// absorbed.
				leftoverDamage = 0.0f;
				_CurValue = 0.0f;
			}
			
			unitDamage._fDamage = leftoverDamage;
			if(_CurValue <= 0.0f)
			{
				Broken();
				StopEffect ();
			}
			else
			{
				PlayEffect(unitDamage._vPos);
			}
		}
		
		protected override void OnRegen (float prevValue)
		{
			// 고갈 상태에서 회복량이 0보다 큰 경우 충돌체 On
			if(prevValue <= 0.0f && _CurValue > 0.0f)
			{
				SetState(true);
				
				if(_state == EState.Broken)
				{
					_state = EState.None;
				}
			}
		}

		protected override void PlayUnderAttackSound ()
		{
			if(_soundSource == null)
			{
				// Fetched on first use and cached for later hits.
				_soundSource = Singleton<SoundManager>.instance.GetSound("sound_weapon_shield_underattack", EAudioGroup.Player);
			}
			
			if(_soundSource != null)
			{
				_soundSource.Play();
			}
		}
	}
}
