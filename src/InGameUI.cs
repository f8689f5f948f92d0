/*
 * Owns the in-game HUD object: SetInstance loads the ui_InGameUI prefab on first need and shows or
 * hides it by platform, and every static accessor calls it before lazily finding and caching one
 * child UI component. Instance methods switch groups of those panels on and off for battle,
 * tutorial, pause/result and PvP states, and each one calls SetActive only when the state differs.
 * A two-phase panel transition is started by SetSlidLayer and then driven by calling
 * UpdateSlidPanel once per frame. The outgoing layer plays the curves forward over limitTime, then
 * the incoming layer plays them backward to zero. Clear hands the cached objects back to
 * ResourceManager on Release or destroy.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class InGameUI : Singleton<InGameUI>
	{
		/// <summary>
		/// Inspector-serializable group holding a gunship icon sprite array; InGameUI itself also
		/// declares a separate public array with the same name.
		/// </summary>
		[System.Serializable]
		public class UIResource
		{
			[SerializeField]
			public Sprite[]					_imageGunshipIcon;
		}
			
		/// <summary>
		/// Sampled at the elapsed transition time. The value is passed to SlidePanel.UpdateSlide as
		/// the slide rate and, negated, becomes the incoming layer's starting x position.
		/// </summary>
		public AnimationCurve				panelSlidCurve;
		/// <summary>
		/// Sampled at the same time as panelSlidCurve and passed to UpdateSlide as the opacity
		/// rate.
		/// </summary>
		public AnimationCurve				panelOpaCurve;

		/// <summary>
		/// Transition clock in seconds. It counts up from 0 to limitTime while sliding out, then
		/// down from limitTime to 0 while sliding in, so the in phase reads both curves in reverse.
		/// </summary>
		float								_fCurRateTime;

		/// <summary>
		/// Layer leaving the screen; when SetSlidLayer receives null here, the out phase is skipped
		/// entirely.
		/// </summary>
		SlidePanel							_SlidOutLayer;
		/// <summary>
		/// Layer entering the screen; it is activated and initialized when the out phase ends.
		/// </summary>
		SlidePanel							_SlidInLayer;

		/// <summary>
		/// Phase read by UpdateSlidPanel; any step other than slideOutEff or slideInEff, such as
		/// stop, makes that method do nothing.
		/// </summary>
		EChangeEffStep						_eChangeStep;

		/// <summary>
		/// Length in seconds of each phase. With limitTime 1 and steady 0.25 s frames, the out
		/// phase samples 0.25, 0.5, 0.75, 1.0 and the in phase samples 0.75, 0.5, 0.25, 0, so the
		/// curve value at 1.0 is read only once.
		/// </summary>
		public float						limitTime = 1.0f;

		public EChangeEffStep						changeStep	{ get { return _eChangeStep; }	}

		/// <summary>
		/// Loads and parents the HUD prefab only while no instance is registered. Mobile shows it,
		/// GearVR and Daydream hide it, and PS4VR, XBox and any other platform leave it as loaded.
		/// </summary>
		public static void SetInstance()
		{
			if( null == _Instance )
			{
				var gkObject = ResourceManager.instance.LoadResource<GameObject>("ui_InGameUI" , true , true );
				if( null != gkObject )
				{
					Utility.SetParent( gkObject , null , true );
				}
				switch( Framework.instance._platform )
				{
				case Framework.Platform.Mobile:
					{
						gkObject.gameObject.SetActive( true );
					}
					break;
				case Framework.Platform.GearVR :
				case Framework.Platform.Daydream:
					{
						gkObject.gameObject.SetActive( false );
					}
					break;
				case Framework.Platform.PS4VR :
					{
					}
					break;
				case Framework.Platform.XBox :
					{
					}
					break;
				}
			}
		}

		/// <summary>
		/// Shows the PvP panel only for PVP stages and hides it for every other stage type; nothing
		/// runs when no GameManager exists.
		/// </summary>
		void Start()
		{
			if( false == GameManager.IsExist() )
			{
				return;
			}

			bool isPvPStage = false;
			EStageType type = CampaignManager.instance.StageType;
			switch( type )
			{
				case EStageType.PVP:
					{
						isPvPStage = true;
					}
					break;
				default:
					{
						isPvPStage = false;
					}
					break;
			}

			if( null != pvppanelui )
			{
				pvppanelui.SetActive( isPvPStage );
			}
		}

		/// <summary>
		/// Starts a transition by clearing the clock and beginning with the out phase. With no
		/// outgoing layer, it instead starts the in phase at limitTime and brings the incoming
		/// layer up at once.
		/// </summary>
		public void SetSlidLayer( SlidePanel slidOutLayer , SlidePanel slidInLayer )
		{
			_SlidOutLayer	= slidOutLayer;
			_SlidInLayer	= slidInLayer;
			
			_fCurRateTime	= 0.0f;
			_eChangeStep	= EChangeEffStep.slideOutEff;

			if( null == slidOutLayer )
			{
				_fCurRateTime	= limitTime;
				_eChangeStep	= EChangeEffStep.slideInEff;
				if( null != slidInLayer )
				{
					slidInLayer.SetActive( true );
					slidInLayer.Initialize();
				}
			}
		}


		/// <summary>
		/// The owner must call this every frame after SetSlidLayer; once the step reaches stop it
		/// does nothing.
		/// </summary>
		public void	UpdateSlidPanel()
		{
			switch( _eChangeStep )
			{
				case EChangeEffStep.slideOutEff	:	{ UpdateOut();	}break;
				case EChangeEffStep.slideInEff	:	{ UpdateIn();	}break;
			}
		}

		/// <summary>
		/// Plays the outgoing layer forward. The final frame may overshoot, for example 0.9 + 0.2
		/// samples the curves at 1.1, but the clock is then set back to exactly limitTime for the
		/// in phase.
		/// </summary>
		void UpdateOut()
		{
			_fCurRateTime					 += Time.deltaTime;

			float	fSlidRate				= panelSlidCurve.Evaluate( _fCurRateTime );
			float	fOpasityRateOut			= panelOpaCurve.Evaluate( _fCurRateTime );

			_SlidOutLayer.UpdateSlide( fSlidRate , fOpasityRateOut , true );

			if( limitTime <= _fCurRateTime )
			{
				_eChangeStep				= EChangeEffStep.slideInEff;
				_fCurRateTime				= instance.limitTime;

				_SlidOutLayer.ResetAlpha();
				_SlidOutLayer.SetActive( false );

				Vector3	vecPosition			= _SlidInLayer.transform.localPosition;
				// The incoming layer starts at x = -fSlidRate, the last slide value sampled in the
				// out phase; a curve value of 300 there places it at x = -300.
				vecPosition.x				= -fSlidRate;
				_SlidInLayer.transform.localPosition = vecPosition;
				_SlidInLayer.SetActive( true );
				_SlidInLayer.Initialize();
			}
		}

		/// <summary>
		/// Subtracts before sampling, so the first in-phase frame already reads below limitTime. It
		/// passes false to UpdateSlide where the out phase passes true.
		/// </summary>
		void UpdateIn()
		{
			_fCurRateTime					-= Time.deltaTime;

			float	fSlidRate				= panelSlidCurve.Evaluate( _fCurRateTime );
			float	fOpasityRateIn			= panelOpaCurve.Evaluate( _fCurRateTime );
	
			// The incoming layer is animated whenever one is set, with or without an outgoing layer.
			if( null != _SlidInLayer )		{ _SlidInLayer.UpdateSlide( fSlidRate , fOpasityRateIn , false ); }

			// Stops at or below zero; the clock may end slightly negative and is not clamped.
			if( 0.0f >= _fCurRateTime )
			{
				_eChangeStep				= EChangeEffStep.stop;
			}
		}

		/// <summary>
		/// Shows or hides the result and pause UIs together, calling SetActive only on a panel
		/// whose state differs.
		/// </summary>
		public static void SetActiveUI( bool active )
		{
			if( active != resultUI.gameObject.activeSelf )
			{
				resultUI.gameObject.SetActive( active );
			}

			if( active != pauseUI.gameObject.activeSelf )
			{
				pauseUI.gameObject.SetActive( active );
			}
		}
		
		/// <summary>
		/// A missing PvP panel is silently ignored.
		/// </summary>
		public void SetActivePvPUI( bool bActive )
		{
			if( pvppanelui != null )
			{
				if( bActive != pvppanelui.gameObject.activeSelf )
				{
					pvppanelui.gameObject.SetActive( bActive );
				}
			}
		}

		/// <summary>
		/// Last value given to BattleUIVisible; starts true.
		/// </summary>
		bool _bBattleUIOn = true;

		public bool BattleUIVisible
		{
			get { return _bBattleUIOn; }
			// The flag is stored even when no HUD panel exists, and in that case no panel is
			// touched. Otherwise it toggles the battle HUD widgets and shows or hides the in-game
			// menu through ContentsManager.
			set
			{
				_bBattleUIOn = value;

				if( null == hudPanel )
				{
					return;
				}
				if( _bBattleUIOn != hudPanel.gameObject.activeSelf )
				{
					hudPanel.gameObject.SetActive( _bBattleUIOn );
				}

				if( _bBattleUIOn != autoTargetUI.gameObject.activeSelf )
				{
					autoTargetUI.gameObject.SetActive( _bBattleUIOn );
				}

				if( _bBattleUIOn != lockonUI.activeSelf )
				{
					lockonUI.gameObject.SetActive( _bBattleUIOn );
				}

				if( _bBattleUIOn != missionAssistUI.gameObject.activeSelf )
				{
					missionAssistUI.gameObject.SetActive( _bBattleUIOn );
				}

				if( _bBattleUIOn != hudPanel._distinctHPPanel.gameObject.activeSelf )
				{
					hudPanel._distinctHPPanel.gameObject.SetActive( _bBattleUIOn );
				}

		        if( _bBattleUIOn != coolTimeUI.gameObject.activeSelf )
		        {
		        	coolTimeUI.gameObject.SetActive( _bBattleUIOn );
		        }

				if( _bBattleUIOn != adjustUI.gameObject.activeSelf )
				{
					adjustUI.gameObject.SetActive( _bBattleUIOn );
				}

				if( _bBattleUIOn )
				{
					ContentsManager.instance._inGameMenuUI.Show();
				}
				else
				{
					ContentsManager.instance._inGameMenuUI.Hide();
				}
			}
		}
		/// <summary>
		/// Toggles the controls used by the tutorial. autoTargetUI, lockonUI and missionAssistUI
		/// are also driven by BattleUIVisible, so whichever of the two runs last decides their
		/// state.
		/// </summary>
		public void SetTutorialUI( bool bActive)
		{
			if( bActive != hudPanel._LeftTop.activeSelf )
			{
				hudPanel._LeftTop.SetActive( bActive );
			}
			if( bActive != hudPanel._boosterGage.activeSelf )
			{
				hudPanel._boosterGage.SetActive( bActive );
			}
			if( bActive != boostbuttonUI.gameObject.activeSelf )
			{
				boostbuttonUI.gameObject.SetActive( bActive );
			}

			if( bActive != controlmanager.gameObject.activeSelf )
			{
				controlmanager.gameObject.SetActive( bActive );
			}

			if( bActive != crosshairUI.gameObject.activeSelf )
			{
				crosshairUI.gameObject.SetActive( bActive );
			}

			if( bActive != missionUI.gameObject.activeSelf )
			{
				missionUI.gameObject.SetActive( bActive );
			}

			if( bActive != gunshipWeaponButtonUI.gameObject.activeSelf )
			{
				gunshipWeaponButtonUI.gameObject.SetActive( bActive );
			}
			if( bActive != swipeUI.gameObject.activeSelf )
			{
				swipeUI.gameObject.SetActive( bActive );
			}

			if( bActive != hphult.gameObject.activeSelf )
			{
				hphult.gameObject.SetActive( bActive );
			}

			if( bActive != autoTargetUI.gameObject.activeSelf )
			{
				autoTargetUI.gameObject.SetActive( bActive );
			}
			if( bActive != lockonUI.activeSelf )
			{
				lockonUI.gameObject.SetActive( bActive );
			}
			if( bActive != missionAssistUI.gameObject.activeSelf )
			{
				missionAssistUI.gameObject.SetActive( bActive );
			}
		}
		/// <summary>
		/// Returns the UI objects before the base singleton release runs.
		/// </summary>
		public override void Release()
		{
			Clear();
			base.Release();
		}
		/// <summary>
		/// Also clears when Unity destroys the object, so the UI objects are handed back even
		/// without Release.
		/// </summary>
		void OnDestroy()
		{
			Clear();
		}

		/// <summary>
		/// Hands each cached UI's game object back to ResourceManager. The cached fields keep their
		/// references afterwards; only _pauseButtonUI is set to null.
		/// </summary>
		public void Clear()
		{
			_pauseButtonUI = null;
			DestroyUI(_HudPanel);
			DestroyUI(_AutoTargetUI);
			DestroyUI(_WeaponButtonUI);
			DestroyUI(_GunshipWeaponButtonUI);
			DestroyUI(_AmmoUI);
			DestroyUI(_CrosshairUI);
			DestroyUI(_DamageDirectionUI);
			DestroyUI(_RadarUI);
			DestroyUI(_MissionAssistUI);
			DestroyUI(_CoolTimeUI);
			DestroyUI(_MissionUI);
			DestroyUI(_DialogUI);
			DestroyUI(_PauseUI);
			DestroyUI(_ResultUI);
			DestroyUI(_WarningUI);			
			DestroyUI(_AdjustUI);
			DestroyUI(_AnlogUI);
			DestroyUI(_boostbuttonUI);
			DestroyUI(_optionUI);
			DestroyUI(_swipeUI);
			DestroyUI(_hpHult);
			
			DestroyUI(_pvpPanelUI);
			DestroyUI(_pvpHPPanelUI);
			DestroyUI(_pvpTimeIDPanelUI);
			DestroyUI(_pvpChangeButtonUI);
			DestroyUI(_pvpChangeUI);
			DestroyUI(_pvpResultUI);
			DestroyUI(_pvpKillInfoUI);
		}

		/// <summary>
		/// Null entries, such as a panel never looked up or absent from the prefab, are skipped.
		/// </summary>
		void DestroyUI( MonoBehaviour UI )
		{
			if( null != UI )
			{
				ResourceManager.ReturnObject(UI.gameObject);
			}
		}

		/// <summary>
		/// Caches filled on first access by the matching static getter below.
		/// </summary>
		HUDPanel						_HudPanel;
		AutoTargetUI					_AutoTargetUI;
		WeaponButtonUI					_WeaponButtonUI;
		GunshipWeaponUI					_GunshipWeaponButtonUI;
		AmmoUI							_AmmoUI;
		CrosshairUI						_CrosshairUI;
		CanvasScaler					_HUDCanvasScaler;
		RectTransform					_HUDRectTransform;
		DamageDirectionUI				_DamageDirectionUI;
		RadarUI							_RadarUI;
		TargetUI						_targetUI;
		MissionAssistUI					_MissionAssistUI;
		public Sprite[]					_imageGunshipIcon;
		CoolTimeObjectUI				_CoolTimeUI;
		MissionUI						_MissionUI;
		DialogUI						_DialogUI;
		PauseUI							_PauseUI;
		ResultUI						_ResultUI;
		WarningUI						_WarningUI;
		AdjustUI						_AdjustUI;
		AnalogUI						_AnlogUI;
		GameObject						_LockOnUI;
		GameObject						_pauseButtonUI;
		BoosterButtonUI					_boostbuttonUI;
		OptionUI						_optionUI;
		ControlManager					_controlmanager;
		SwipeUI							_swipeUI;
		HPHult							_hpHult;

		PvPPanelUI						_pvpPanelUI;
		PvPHPPanelUI					_pvpHPPanelUI;
		PvPTimeIDPanelUI				_pvpTimeIDPanelUI;
		PvPChangeButtonUI				_pvpChangeButtonUI;
		PvPChangeUI						_pvpChangeUI;
		PvPResultUI						_pvpResultUI;
		PvPKillInfoUI					_pvpKillInfoUI;

		/// <summary>
		/// Each getter follows this pattern: make sure the HUD is loaded, search the instance's
		/// children for the component and cache it. A miss stays null and is searched for again on
		/// the next access.
		/// </summary>
		public static HUDPanel				hudPanel
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._HudPanel )
				{
					instance._HudPanel = Utility.GetComponentInChildren<HUDPanel>( instance.transform );
				}
				return instance._HudPanel;
			}
		}
		public static AutoTargetUI			autoTargetUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._AutoTargetUI )
				{
					instance._AutoTargetUI = Utility.GetComponentInChildren<AutoTargetUI>( instance.transform );
				}
				return instance._AutoTargetUI;
			}
		}
		public static WeaponButtonUI		weaponButtonUI
		{
			get
			{
				SetInstance();

				if( null == instance._WeaponButtonUI )
				{
					instance._WeaponButtonUI = Utility.GetComponentInChildren<WeaponButtonUI>( instance.transform );
				}
				return instance._WeaponButtonUI;
			}
		}

		public static GunshipWeaponUI		gunshipWeaponButtonUI
		{
			get
			{
				SetInstance();

				if( null == instance._GunshipWeaponButtonUI )
				{
					instance._GunshipWeaponButtonUI = Utility.GetComponentInChildren<GunshipWeaponUI>( instance.transform );
				}
				return instance._GunshipWeaponButtonUI;
			}

		}
	
		public static AmmoUI				ammoUI
		{
			get
			{
				SetInstance();

				if( null == instance._AmmoUI )
				{
					instance._AmmoUI = Utility.GetComponentInChildren<AmmoUI>( instance.transform );
				}
				return instance._AmmoUI;
			}
		}
			
		public static CrosshairUI			crosshairUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._CrosshairUI )
				{
					instance._CrosshairUI = Utility.GetComponentInChildren<CrosshairUI>( instance.transform );
				}
				return instance._CrosshairUI;
			}
		}

		/// <summary>
		/// Found by the object name HUDCanvas anywhere in the scene rather than under the instance,
		/// and cached once found.
		/// </summary>
		public static CanvasScaler			hudCanvasScaler
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._HUDCanvasScaler )
				{
					var gkObject						= GameObject.Find( "HUDCanvas" );
					if( null != gkObject )
					{
						instance._HUDCanvasScaler		= gkObject.GetComponent<CanvasScaler>();
					}
				}
				return instance._HUDCanvasScaler;
			}
		}

		/// <summary>
		/// Only the RectTransform is cached, so each read returns HUDCanvas's current rect and
		/// later size changes are seen.
		/// </summary>
		public static Rect					hudCanvasRect
		{
			get
			{
				SetInstance();

				if ( null == instance._HUDRectTransform )
				{
					var gkhudObject					= GameObject.Find( "HUDCanvas" );
					instance._HUDRectTransform		= gkhudObject.GetComponent<RectTransform>();
				}

				return instance._HUDRectTransform.rect;
			}
		}

		public static DamageDirectionUI		damageDirectionUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._DamageDirectionUI )
				{
					instance._DamageDirectionUI = Utility.GetComponentInChildren<DamageDirectionUI>( instance.transform );
				}
				return instance._DamageDirectionUI;
			}
		}

		public static RadarUI				radarUI
		{
			get
			{
				SetInstance();

				if( null == instance._RadarUI )
				{
					instance._RadarUI = Utility.GetComponentInChildren<RadarUI>( instance.transform );
				}
				return instance._RadarUI;
			}
		}

		public static TargetUI				targetUI
		{
			get
			{
				SetInstance();

				if( null == instance._targetUI )
				{
					instance._targetUI = Utility.GetComponentInChildren<TargetUI>( instance.transform );
				}
				return instance._targetUI;
			}
		}

		public static MissionAssistUI		missionAssistUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._MissionAssistUI )
				{
					instance._MissionAssistUI = Utility.GetComponentInChildren<MissionAssistUI>( instance.transform );
				}
				return instance._MissionAssistUI;
			}
		}

		public static CoolTimeObjectUI		coolTimeUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._CoolTimeUI )
				{
					instance._CoolTimeUI = Utility.GetComponentInChildren<CoolTimeObjectUI>( instance.transform );
				}
				return instance._CoolTimeUI;
			}
		}

		public static MissionUI				missionUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._MissionUI )
				{
					instance._MissionUI = Utility.GetComponentInChildren<MissionUI>( instance.transform );
				}
				return instance._MissionUI;
			}
		}

		public static DialogUI				dialogUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._DialogUI )
				{
					instance._DialogUI = Utility.GetComponentInChildren<DialogUI>( instance.transform );
				}
				return instance._DialogUI;
			}
		}

		public static PauseUI				pauseUI
		{
			get
			{
				SetInstance();

				if( null == instance._PauseUI )
				{
					instance._PauseUI = Utility.GetComponentInChildren<PauseUI>( instance.transform );
				}
				return instance._PauseUI;
			}
		}

		public static ResultUI				resultUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._ResultUI )
				{
					instance._ResultUI = Utility.GetComponentInChildren<ResultUI>( instance.transform );
				}
				return instance._ResultUI;
			}
		}

		public static WarningUI				warningUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._WarningUI )
				{
					instance._WarningUI = Utility.GetComponentInChildren<WarningUI>( instance.transform );
				}
				return instance._WarningUI;
			}
		}	

		public static AdjustUI				adjustUI
		{
			get
			{
				SetInstance();

				if ( null == instance )
				{
					return null;
				}

				if( null == instance._AdjustUI)
				{
					instance._AdjustUI = Utility.GetComponentInChildren<AdjustUI>( instance.transform );
				}
				return instance._AdjustUI;
			}
		}

		public static AnalogUI		analogUI
		{
			get
			{
				SetInstance();

				if( null == instance._AnlogUI)
				{
					instance._AnlogUI = Utility.GetComponentInChildren<AnalogUI>( instance.transform );
				}
				return instance._AnlogUI;
			}
		}

		/// <summary>
		/// GameObject.Find matches by name and returns only active objects, so while LockOnPanel is
		/// inactive the lookup yields null and is retried on each access.
		/// </summary>
		public static GameObject				lockonUI
		{
			get
			{
				SetInstance();

				if( null == instance._LockOnUI )
				{
					instance._LockOnUI = GameObject.Find("LockOnPanel");
				}
				return instance._LockOnUI;
			}
		}

		/// <summary>
		/// Same name-based lookup for PauseButton; because Clear resets this reference, it is
		/// searched for again afterwards.
		/// </summary>
		public static GameObject			PauseButtonUI
		{
			get
			{
				SetInstance();
				
				if (null == instance._pauseButtonUI)
				{
					instance._pauseButtonUI = GameObject.Find("PauseButton");
				}
				return instance._pauseButtonUI;
			}
		}

		public static BoosterButtonUI		boostbuttonUI
		{
			get
			{
				SetInstance();

				if( null == instance._boostbuttonUI)
				{
					instance._boostbuttonUI = Utility.GetComponentInChildren<BoosterButtonUI>( instance.transform );
				}
				return instance._boostbuttonUI;
			}
		}
		
		public static OptionUI				optionUI
		{
			get
			{
				SetInstance();

				if( null == instance._optionUI )
				{
					instance._optionUI = Utility.GetComponentInChildren<OptionUI>( instance.transform );
				}
				return instance._optionUI;
			}
		}

		public static ControlManager		controlmanager
		{
			get
			{
				SetInstance();

				if(null == instance._controlmanager)
				{
					instance._controlmanager = Utility.GetComponentInChildren<ControlManager>( instance.transform );
				}
				return instance._controlmanager;
			}
		}

		public static SwipeUI swipeUI
		{
			get
			{
				SetInstance();

				if(null == instance._swipeUI)
				{
					instance._swipeUI = Utility.GetComponentInChildren<SwipeUI>( instance.transform );
				}
				return instance._swipeUI;
			}

		}

		public static HPHult hphult
		{
			get
			{
				SetInstance();
				
				if(null == instance._hpHult)
				{
					instance._hpHult = Utility.GetComponentInChildren<HPHult>( instance.transform );
				}
				return instance._hpHult;
			}
		}

		/// <summary>
		/// Read by Start to show this panel only on PVP stages.
		/// </summary>
		public static PvPPanelUI pvppanelui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpPanelUI )
				{
					instance._pvpPanelUI = Utility.GetComponentInChildren<PvPPanelUI>( instance.transform );
				}
				return instance._pvpPanelUI;
			}
		}

		public static PvPHPPanelUI pvphppanelui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpHPPanelUI	)
				{
					instance._pvpHPPanelUI = Utility.GetComponentInChildren<PvPHPPanelUI>( instance.transform );
				}
				return instance._pvpHPPanelUI;
			}
		}

		public static PvPTimeIDPanelUI pvptimeidpanelui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpTimeIDPanelUI	)
				{
					instance._pvpTimeIDPanelUI = Utility.GetComponentInChildren<PvPTimeIDPanelUI>( instance.transform );
				}
				return instance._pvpTimeIDPanelUI;
			}
		}

		public static PvPChangeButtonUI pvpchangebuttonui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpChangeButtonUI	)
				{
					instance._pvpChangeButtonUI = Utility.GetComponentInChildren<PvPChangeButtonUI>( instance.transform );
				}
				return instance._pvpChangeButtonUI;
			}
		}

		public static PvPChangeUI pvpchangeui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpChangeUI	)
				{
					instance._pvpChangeUI = Utility.GetComponentInChildren<PvPChangeUI>( instance.transform );
				}
				return instance._pvpChangeUI;
			}
		}

		public static PvPResultUI pvpresultui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpResultUI )
				{
					instance._pvpResultUI = Utility.GetComponentInChildren<PvPResultUI>( instance.transform );
				}
				return instance._pvpResultUI;
			}
		}

		public static PvPKillInfoUI pvpkillinfoui
		{
			get
			{
				SetInstance();
				
				if( null == instance._pvpKillInfoUI	)
				{
					instance._pvpKillInfoUI = Utility.GetComponentInChildren<PvPKillInfoUI>( instance.transform );
				}
				return instance._pvpKillInfoUI;
			}
		}

	}	
}
