using UnityEngine;

namespace TELRATO
{
	// 유닛 쉴드
	public class UnitShield
	{
		public int _TableIndex;
		protected Unit _unit;
		
		protected enum EState
		{
			None,
			CoolTime,
			Regen,
			Broken,
		}
		
		protected EState _state = EState.None;
		public ShieldBaseElem _TableData;
		
		public AttributeData _curValueData = new AttributeData(0);
		public AttributeData _maxValueData = new AttributeData(0);
		
		public float _regenSpeed;
		protected float _lateDamageTime;
		protected GameObject _effectObject;
		protected ParticleController _particleController;
		protected float _effectTime;

		public UnitShield(int tableIndex, Unit unit)
		{
			_TableIndex = tableIndex;
			_unit = unit;
		}
		
		public float _CurValue
		{
			get
			{
				return _curValueData.GetValue();
			}
			set
			{
				_curValueData.SetValue(value);
			}
		}
		
		public float _MaxValue
		{
			get
			{
				return _maxValueData.GetValue();
			}
			set
			{
				_maxValueData.SetValue(value);
			}
		}

		public virtual float GetRadius()
		{
			return 0f;
		}
		
		public virtual void Initialize()
		{
			_TableData = Singleton<TableManager>.instance.shieldBaseTable.FindData(_TableIndex);
			_regenSpeed = _TableData.RegenSpeed;
			
			_state = EState.None;
			_lateDamageTime = 0.0f;
			
			int sppower = 0;
			if(Singleton<CampaignManager>.IsExist())
			{
				if(Singleton<CampaignManager>.instance._difficultyData != null)
				{
					sppower = Mathf.FloorToInt(_TableData.MaxSP * Singleton<CampaignManager>.instance._difficultyData._fShieldortifyRatio);
				}
			}
			_MaxValue = _TableData.MaxSP + sppower;
			_CurValue = _MaxValue;
			
			AttachEffect(_TableData.ShieldFx);
			
			if(CanRegen())
			{
				_state = EState.Regen;
			}
		}

		public virtual void Release()
		{
			_CurValue = 0.0f;
			_state = EState.Broken;
			if(_effectObject != null)
			{
				_effectObject.transform.parent = null;
				ResourceManager.ReturnObject(_effectObject);
#if UNITY_EDITOR
				Debug.Log (string.Format("** ResourceManager.ReturnObject : {0} , {1}", _effectObject.name, "UnitShield.cs( 167 )"));
#endif
			}
			_effectObject = null;
			_particleController = null;
		}
		
		public virtual void UpdateProcess()
		{
			if(CanRegen())
			{
				Regen(_regenSpeed * Time.deltaTime);
			}
			
			EffectProcess();
		}
		
		bool CanRegen ()
		{
			if(_TableData.RegenType == 0)
			{
				return false;
			}			
			if(_state == EState.Broken)
			{
				return false;
			}
			if(_TableData.RegenCoolTime > 0.0f)
			{
				float coolTime = Time.time - _lateDamageTime;
				if(coolTime < _TableData.RegenCoolTime)
				{
					return false;
				}
			}
			return true;
		}
		
		public void Regen(float value)
		{
			if(IsBroken())
			{
				return;
			}

			if(value < 0.0f)
			{
				return;
			}
			
			float prevValue = _CurValue;
			_CurValue += value;
			if(_CurValue > _MaxValue)
			{
				_CurValue = _MaxValue;
			}
			OnRegen(prevValue);
		}
		
		public void Recorvery(float value)
		{
			_state = EState.Regen;
			Regen(value);
		}
		
		public virtual void Broken()
		{
			_CurValue = 0.0f;
			_state = EState.Broken;
		}
		
		public bool IsBroken()
		{
			return (_state == EState.Broken);
		}
		
		public virtual void OnDamage(UnitDamage unitDamage, float damageSP)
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
				leftoverDamage = Mathf.Abs(_CurValue);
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
		
		protected virtual void OnRegen(float prevValue)
		{
		}

		public void AttachEffect(string path)
		{
			if(string.IsNullOrEmpty(path))
			{
				return;
			}

			if(_effectObject != null)
			{
				ResourceManager.ReturnObject(_effectObject);
#if UNITY_EDITOR
				Debug.Log (string.Format("** ResourceManager.ReturnObject : {0} , {1}", _effectObject.name, "UnitShield.cs( 327 )"));
#endif
				_effectObject = null;
			}

			GameObject obj = Singleton<ResourceManager>.instance.LoadResource<GameObject>(path);
			if(obj != null)
			{
				_effectObject = obj;
				_effectObject.transform.SetParent(_unit.gameObject.transform);
				_effectObject.transform.localPosition = Vector3.zero;
				_effectObject.transform.localRotation = Quaternion.identity;
				_effectObject.transform.localScale = Vector3.one;
				_particleController = _effectObject.GetComponent<ParticleController>();
				
				if(_particleController != null)
				{
					_particleController._bSelfDestory = false;
				}
				
				if(_effectObject.gameObject.activeSelf)
				{
					_effectObject.gameObject.SetActive(false);
				}
			}
		}
		
		protected void PlayEffect(Vector3 pos)
		{
			if(_effectObject == null)
			{
				return;
			}

			if(_effectObject.gameObject.activeSelf == false)
			{
				_effectObject.gameObject.SetActive(true);
			}

			if(_particleController != null)
			{
				_particleController.Play(); 
			}
			
			Vector3 dir = (pos - _unit.transform.position).normalized;
			if(dir == Vector3.zero)
			{
				dir = _unit.transform.forward;
			}
			_effectObject.transform.rotation = Quaternion.LookRotation(dir);
			
			_effectTime = 2.0f;
			
			PlayUnderAttackSound();
		}

		protected void StopEffect()
		{
			if(_particleController != null)
			{
				_particleController.Stop(); 
			}

			if(_effectObject != null && _effectObject.gameObject.activeSelf)
			{
				_effectObject.gameObject.SetActive(false);
			}
		}
		
		protected virtual void PlayUnderAttackSound()
		{
		}
		
		void EffectProcess()
		{
			if(_effectTime > 0)
			{
				_effectTime -= Time.deltaTime;
				if(_effectTime <= 0.0f)
				{
					if(_effectObject.gameObject.activeSelf)
					{
						_effectObject.gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
