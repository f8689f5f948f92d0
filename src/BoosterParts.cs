/*
 * Runs a boost gauge. While the boost button is held and power remains, power drains per second,
 * the on-effects show, the looping sound starts and the user controller is told boost is in use.
 * Each frame of use resets a recovery delay; once that delay runs out, power refills per second up
 * to the engine maximum. BoosterButton sets the held state that the next Update reads. Initialize
 * must run before Update, with _engineData already assigned, because it loads the effects and the
 * sound.
 */
using UnityEngine;

namespace TELRATO
{
	public class BoosterParts : Parts 
	{
		// 공식 
		// 1 초 소비 = boost_use;
		// 1 초 충전 = boost_charging;

		public EngineData	_engineData;	//엔진 관련 정보
		
		/// <summary>
		/// Remaining boost, from 0 to the engine maximum; it starts full.
		/// </summary>
		float _fCurBoostPower;	//boostpower
		
		bool  _bButton;			//boost버튼 누르는지
		bool  _bUse;			//사용 여부
		/// <summary>
		/// Together with _bUse, this starts the sound only on the frame boost begins and stops it
		/// only on the frame boost ends.
		/// </summary>
		bool  _bUseOld;			//이전 사용여부
		
		/// <summary>
		/// Seconds left before recovery starts; each frame of use resets it to the engine's recover
		/// delay.
		/// </summary>
		float _fRecoverCoolTime;//회복 모드 진입 지연 타임

		UserController _usercontroller;

		GameObject[] _aEffectOffObj;	//부스터 이펙트 : 비 사용
		GameObject[] _aEffectOnObj;		//부스터 이펙트 : 사용
		
		SoundSource _soundSource;		//사운드재생
		
		public override void Initialize (GameObject parentObj, PartsData partsData)
		{
			base.Initialize(parentObj, partsData);
			Init();
		}
		
		private void Init()
		{
			// 부스터 처음 파워는 맥스 파워로 한다.
			_fCurBoostPower = _engineData._fBoostPowerMax;
			
			if (_obj != null)
			{
				_usercontroller = _obj.GetComponent<UserController>();
			}

			// A single socket gets one off-effect and one on-effect; otherwise the left and right
			// sockets each get a pair. Both arrays therefore always have equal length, which
			// UpdateEffect relies on.
			if (_tfSocket != null)
			{
				_aEffectOffObj = new GameObject[1];
				_aEffectOffObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, true);
				_aEffectOffObj[0].transform.SetParent(_tfSocket);
				_aEffectOffObj[0].transform.localPosition	= Vector3.zero;
				_aEffectOffObj[0].transform.localRotation	= Quaternion.identity;
				_aEffectOffObj[0].transform.localScale		= Vector3.one;
				
				_aEffectOnObj		= new GameObject[1];
				_aEffectOnObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, true);
				_aEffectOnObj[0].transform.SetParent(_tfSocket);
				_aEffectOnObj[0].transform.localPosition = Vector3.zero;
				_aEffectOnObj[0].transform.localRotation = Quaternion.identity;
				_aEffectOnObj[0].transform.localScale = Vector3.one;
				_aEffectOnObj[0].SetActive(false);
			}
			else
			{
				_aEffectOffObj = new GameObject[2];
				_aEffectOffObj[0] =  Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, true);
				_aEffectOffObj[0].transform.SetParent(_tfSocketL);
				_aEffectOffObj[0].transform.localPosition = Vector3.zero;
				_aEffectOffObj[0].transform.localRotation = Quaternion.identity;
				_aEffectOffObj[0].transform.localScale = Vector3.one;
				
				_aEffectOffObj[1] =  Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOff, true, true);
				_aEffectOffObj[1].transform.SetParent(_tfSocketR);
				_aEffectOffObj[1].transform.localPosition = Vector3.zero;
				_aEffectOffObj[1].transform.localRotation = Quaternion.identity;
				_aEffectOffObj[1].transform.localScale = Vector3.one;
				
				
				_aEffectOnObj		= new GameObject[2];
				_aEffectOnObj[0] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, true);
				_aEffectOnObj[0].transform.SetParent(_tfSocketL);
				_aEffectOnObj[0].transform.localPosition = Vector3.zero;
				_aEffectOnObj[0].transform.localRotation = Quaternion.identity;
				_aEffectOnObj[0].transform.localScale = Vector3.one;
				_aEffectOnObj[0].SetActive(false);
				
				_aEffectOnObj[1] = Singleton<ResourceManager>.instance.LoadResource<GameObject>(_engineData._strEffectOn, true, true);
				_aEffectOnObj[1].transform.SetParent(_tfSocketR);
				_aEffectOnObj[1].transform.localPosition = Vector3.zero;
				_aEffectOnObj[1].transform.localRotation = Quaternion.identity;
				_aEffectOnObj[1].transform.localScale = Vector3.one;
				_aEffectOnObj[1].SetActive(false);
			}

			//루프 재생
			_soundSource = Singleton<SoundManager>.instance.GetSound(_engineData._strBoosterSound, EAudioGroup.PlayerBooster, true);
			
		}

		/// <summary>
		/// 게이지 사용여부 반환
		/// </summary>
		/// <value>true <--> false</value>
		public bool isuse { get { return _bUse; } }


		public float curboostpower { get { return _fCurBoostPower; } }
		
		/// <summary>
		/// Read-through values from the engine data for other systems, such as speed and
		/// field-of-view settings.
		/// </summary>
		public float boostpowermax { get { return _engineData._fBoostPowerMax; } }
		public float boostmaxspeed { get { return _engineData._fBoostMaxSpeed; } }
		public float boostacceleratespeed { get { return _engineData._fBoostAccelerateSpeed; } }
		public float boostdecelatetespeed { get { return _engineData._fBoostDeceletateSpeed; } }
		
		public int fovminvalue { get { return _engineData._iFovMinValue; } }
		public int fovmaxvalue { get { return _engineData._iFovMaxValue; } }
		public int fovacceleratespeed { get { return _engineData._iFovAccelerateSpeed; } }
		public int fovdeceleratespeed { get { return _engineData._iFovDecelerateSpeed; } }

		/// <summary>
		/// Drain rate per second while boosting.
		/// </summary>
		public float PowerAmount
		{
			get
			{ 
				return _engineData._fBoostPowerUseAmount;
			}
		}

		public override void Update()
		{
			// While paused, nothing drains or refills and the sound is left as it is.
			if(TSingleton<GameEnviroment>.instance.isPauseGame)
			{
				return;
			}


			// Cleared each frame; only a frame that drains power sets it again.
			_bUse = false;
			
			if (_bButton)
			{
				if (_fCurBoostPower > 0.0f)
				{
					// Example: a maximum of 100 and a use amount of 20 empty a full gauge after 5
					// seconds of holding.
					_fCurBoostPower -= _engineData._fBoostPowerUseAmount * Time.deltaTime;
					if (_fCurBoostPower < 0.0f)
					{
						// The frame that clamps power to zero still counts as use; the next frame
						// finds no power and turns boost off.
						_fCurBoostPower = 0.0f;
						if (CameraManager._Instance.CurrentCamera != null)
						{
							CameraManager._Instance.CurrentCamera.PlayEffect(CameraManager._Instance.CurrentCamera.EffectHPHult);
						}
					}
					
					_bUse = true;
					_fRecoverCoolTime = _engineData._fBoostPowerRecoverCool;
					UpdateEffect(true);
				}
				else
				{
					_bUse = false;
					UpdateEffect(false);
				}
			}
			else
			{
				UpdateEffect(false);
			}
			

			if ((_bUse == true) && (_bUseOld == false))
			{
				_soundSource.Play();
			}
			else if ((_bUse == false) && (_bUseOld == true))
			{
				_soundSource.Stop();
			}

			if (_usercontroller != null)
			{
				if (_bUse == true)
				{
					_usercontroller.SetUseBoost(true);
				}
				else
				{
					_usercontroller.SetUseBoost(false);
				}
			}
			
			if (_fRecoverCoolTime > 0.0f)
			{
				_fRecoverCoolTime -= Time.deltaTime;
				if (_fRecoverCoolTime < 0.0f)
				{
					_fRecoverCoolTime = 0.0f;
				}
			}
			
			// Example: a recover delay of 1 and a recover amount of 10 mean nothing refills for 1
			// second after release, then an empty gauge takes 10 seconds to fill.
			if (_fRecoverCoolTime <= 0.0f)
			{
				_fCurBoostPower += _engineData._fBoostPowerRecoverAmount * Time.deltaTime;
				if (_fCurBoostPower > _engineData._fBoostPowerMax)
				{
					_fCurBoostPower = _engineData._fBoostPowerMax;
				}

			}
			
			_bUseOld = _bUse;
		}

		void UpdateEffect(bool bOn)
		{
			// Only objects whose state differs are toggled, so repeated calls with the same value
			// change nothing.
			for (int i = 0; i < _aEffectOffObj.Length; ++i)
			{
				if (_aEffectOffObj[i].activeSelf == bOn)
				{
					_aEffectOffObj[i].SetActive(!bOn);
				}
				
				if (_aEffectOnObj[i].activeSelf == !bOn)
				{
					_aEffectOnObj[i].SetActive(bOn);
				}
			}
		}

		/// <summary>
		/// 부스터 버튼 눌림 상태 설정
		/// </summary>
		public void BoosterButton(bool bButton)
		{
			_bButton = bButton;
		}
	}
}
