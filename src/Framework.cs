/*
 * Boots the application through a queue of steps driven from Update, then hands control to the
 * scene manager. Startup creates the singleton if needed and calls Initialize. Initialize queues
 * steps for logging, resources and input, intro setup, the intro itself, preloading and table
 * loading, then ends with OnStartupComplete. Platform prefabs are instantiated at once rather than
 * in a step. Each step's EnterAction and UpdateAction work through that step's own counters, and
 * the static _startup flag is set only at the very end. The remaining methods place, show and hide
 * the Daydream controller pointer created here.
 */
#define LOG_CRITICAL
using System;
using UnityEngine;
using UnityEngine.UI;
using TELRATO;
using TELRATO.Resource;
using TELRATO.Resource.Loader;
using TELRATO.Resource.Preloader;
using TELRATO.Input;
using System.Security.Cryptography.X509Certificates;
using TELRATO.Scene;
using TELRATO.Languages;
using System.Linq;

namespace TELRATO
{
	/// <summary>
	/// Singleton component that owns the startup StepController and the Daydream controller
	/// pointer; Update advances the flow every frame until it reports completion.
	/// </summary>
	public class Framework : PrefabSingleton<Framework>
	{
		// Serialize Field ///////////////////////////////////////////////////////////////////////////
		[Header("[Platform]")]
		public Platform _platform;

		// Field /////////////////////////////////////////////////////////////////////////////////////
		private bool _initialized = false;

		// Property //////////////////////////////////////////////////////////////////////////////////
		public bool _Initialized { get { return _initialized; } }

		//////////////////////////////////////////////////////////////////////////////////////////////

		[Header("[Platform Prefab")]
		public GameObject GearVR;
		public GameObject Daydream;
		public GameObject DaydreamPointer;
		/// <summary>
		/// Set only in Initialize on the Daydream platform when DaydreamPointer is assigned, and
		/// null on every other platform, so each method that dereferences it without a check needs
		/// that case.
		/// </summary>
		private ArmModelManager _controllerPointer;

		public GPGSManager GPGSManager_Prefab;

		/// <summary>
		/// Static, so it is shared by every instance; it is set only in OnStartupComplete, the end
		/// step's EnterAction, and from then on Startup returns at once.
		/// </summary>
		private static bool _startup = false;
		StepController _startupFlow = new StepController();

		[Header("[Loader Type]")]
		public TELRATO.Resource.Loader.EType _resourceLoadType = TELRATO.Resource.Loader.EType.AssetbundleAsync;

		// Framework Static Interface		
		public enum Platform
		{
			Mobile,
			GearVR,
			PS4VR,
            XBox,
			Daydream
		}

		[Header("[Preloader]")]
		[SerializeField]
		private TELRATO.Resource.Preloader.Default _defualtPreloader = new TELRATO.Resource.Preloader.Default();
		
		private TELRATO.Scene.Intro _introScene = null;

		/// <summary>
		/// Creates the singleton lazily under the shared lock on first access, through
		/// InstanceHelper with the "Common/Framework" path, so later reads return the same object;
		/// CreateFramework relies on this side effect.
		/// </summary>
		public static Framework instance
		{
			get
			{
				lock (PrefabSingleton<Framework>._lock)
				{
					if (PrefabSingleton<Framework>._Instance == null)
					{
						PrefabSingleton<Framework>._Instance = InstanceHelper("Common/Framework");
					}

					return PrefabSingleton<Framework>._Instance;
				}
			}
		}

		// Unity Message ////////////////////////////////////////////////////////////////////
		private void Update()
		{
			// Drives the queued startup steps one frame at a time; once the controller reports
			// completion, the flow is no longer updated.
			if (_startupFlow != null && !_startupFlow._IsComplete)
				_startupFlow.Update();

			// Releasing Escape quits the application at any point, including during startup.
			if (UnityEngine.Input.GetKeyUp(KeyCode.Escape))
			{
				Application.Quit();
			}
		}

		// For Starter 
		public static void Startup()
		{
			// Does nothing once startup has finished or an existing instance is already
			// initialized; an existing but uninitialized instance falls through to Initialize.
			if (_startup == true)
				return;

			if (PrefabSingleton<Framework>.IsExist())
			{
				if (instance._Initialized)
					return;
			}
			else
			{
				// When no instance exists, reading instance creates one; if that fails, an error
				// is logged and nothing is initialized.
				if (CreateFramework() == false)
				{
					Debug.LogError("Startup fail");
					return;
				}
			}

			instance.Initialize();
		}

        public static bool IsStartup()
        {
            bool result = true;
            return _startup == result;
        }

		private static bool CreateFramework()
        {
            // DoNothing only forces the instance getter to run, which creates the object; IsExist
            // then reports whether that worked.
            instance.DoNothing();

            return PrefabSingleton<Framework>.IsExist();
        }

        // Process For Initialize
        public void Initialize() 
		{
			// If already initialized 
			if (_initialized)
				return;

            // Set Renderscale to 1
            UnityEngine.VR.VRSettings.renderScale = 1f;

			// Set before any step is queued, so a second Initialize call returns at once instead
			// of queuing the sequence twice.
			_initialized = true;
					   			
			// First Initialize Step
			{
				// Step one: entry starts LogManager, creates IAPManager and raises _CompleteStep;
				// the update raises _CurrentStep on each call.
				Step initStep = new Step();
				initStep.EnterAction = () =>
				{
					initStep._CompleteStep++;

					LogManager.instance.Init();

					IAPManager.instance.DoNothing();
				};

				initStep.UpdateAction = () =>
				{
					initStep._CurrentStep++;
				};

				_startupFlow.AddStep(initStep);
			}

			// Second Initialize Step
			{
				// Step two starts ResourceManager, GoogleLVL, the InputManager bound to _platform,
				// and CommandManager, all in a single entry call.
				Step initStep = new Step();
				initStep.EnterAction = () =>
				{
					initStep._CompleteStep++;

					ResourceManager.instance.Initialize();

					GoogleLVL.instance.Initialize();

					// Input Manager Create for Use Manually
					InputManager.instance.DoNothing();
					// Intialize
					InputManager.instance.Initialize();
					// Update All Devices
					InputManager.instance.SetPlatformInput(_platform);

                    // Load System Command
                    CommandManager.instance.DoNothing();
                };

				initStep.UpdateAction = () =>
				{
					initStep._CurrentStep++;
				};

				_startupFlow.AddStep(initStep);
			}

			// Set Platform Prefab for Camera
			switch (_platform)
			{
				// GearVR and Daydream get their camera prefab parented under this object right
				// away, outside the step flow; Mobile, PS4VR and XBox add nothing here.
				case Platform.GearVR:
					GameObject gearvr = GameObject.Instantiate(GearVR);

					gearvr.transform.SetParent(transform);
					break;
				case Platform.Daydream:
					GameObject daydream = GameObject.Instantiate(Daydream);

					daydream.transform.SetParent(transform);

					// The pointer is created only once, and only when a DaydreamPointer prefab is
					// assigned; it is not parented here.
					if (_controllerPointer == null && DaydreamPointer != null)
					{
						var pointer = GameObject.Instantiate(DaydreamPointer);
						_controllerPointer = pointer.GetComponent<ArmModelManager>();
					}

					// Daydream also creates a GPGSManager from GPGSManager_Prefab, initializes it
					// and keeps it under this object.
					GPGSManager gpgs = GameObject.Instantiate(GPGSManager_Prefab);
					gpgs.InitializeGPGS();
					gpgs.gameObject.transform.SetParent(transform);
					break;
			}

			// Attach Intro Start
			{
				// Step three prepares the intro: it loads intro data and the language table,
				// applies saved or system-language options, sets up UIManager and ContentsManager,
				// and sets sound volumes.
				Step initStep = new Step();
				initStep.EnterAction = () =>
				{
					// Looked up again in the next step; here it only decides whether the GearVR
					// joystick wait applies.
					_introScene = GameObject.FindObjectOfType<TELRATO.Scene.Intro>();

					// Load introdata.table (Only Once)
					TableManager.instance.LoadIntrodata();
					// Initializing Broadcast Language of Singleton
					LanguageManager.instance.DoNothing();

					// 최초 설치 시 System의 Language로 초기화
					if (OptionMgr.instance.FirstOptionData)
					{
						//이미 Option Save data 가 있다면 제외
						//설치 시 System Language 체크하여 적용
						OptionMgr.instance.LanguageIndex = (int)Language.ConvertLanguage(Application.systemLanguage);
						// On first run, the system-derived index is applied before the language
						// table load below reads LanguageIndex.
						OptionMgr.instance.OnChangeOption();
					}

					// 언어 테이블 로드 완료시 설정하판 처리
					TableManager.instance.language.LoadLanguage((ELanguage)OptionMgr.instance.LanguageIndex, true);

					// UIManager 생성(Only Exist)
					UIManager.instance.DoNothing();
					// 현재 플랫폼 타입으로 변경
					UIManager.instance.SetPlatformType(this._platform);
					// Intro Show/Hide Cursor 위치 값이 상이해서. 이후에 초기 처리
					UIManager.instance.ShowCursor(false);

					// ContentsManager(Only Exist)
					ContentsManager.instance.DoNothing();

					// OptionMgr Create (Save File Load)
					OptionMgr.instance.DoNothing();

					// 음악, 사운드 볼륨 설정
					SoundManager.instance.SetVolumePer(EAudioGroup.Music, OptionMgr.instance.MusicVolume);
					SoundManager.instance.SetVolumePer(EAudioGroup.Sound, OptionMgr.instance.SoundVolume);

					// GearVR에서는 Controller가 붙으면 부터 진행
					if (this._platform == Platform.GearVR && this._introScene != null)
					{
						// On GearVR with an intro, entry shows the connect prompt and raises
						// _CompleteStep only when no joystick is connected. The update hides the
						// prompt and raises _CurrentStep on every frame a joystick is present. On
						// other platforms, or without an intro, neither counter changes in this
						// step.
						if(UnityEngine.Input.GetJoystickNames().Length == 0)
                        {
							ContentsManager.instance._connectJoysticUI.Show();
							initStep._CompleteStep++;
						}
					}
				};

				initStep.UpdateAction = () =>
				{
					// GearVR에서는 Controller가 붙으면 부터 진행
					if (this._platform == Platform.GearVR && this._introScene != null && UnityEngine.Input.GetJoystickNames().Length != 0)
					{
						ContentsManager.instance._connectJoysticUI.Hide();
						initStep._CurrentStep++;
					}
				};

				_startupFlow.AddStep(initStep);
			}

			// Attach Intro Start
			{
				// Step four starts the intro found in the scene and raises _CompleteStep; its
				// update runs IntroProcess each frame and raises _CurrentStep once IsIntroComplete
				// is true. With no Intro object, neither counter changes.
				Step initStep = new Step();
				initStep.EnterAction = () =>
				{
					_introScene = GameObject.FindObjectOfType<TELRATO.Scene.Intro>();

					if (_introScene)
					{
						_introScene.StartIntro();
						// The loading and fade UI are each shown and hidden at once, so both are
						// hidden when the intro begins.
						ContentsManager.instance._loadingUI.Show();
						ContentsManager.instance._loadingUI.Hide();
						ContentsManager.instance._fadeUI.Show();
						ContentsManager.instance._fadeUI.Hide();

						initStep._CompleteStep++;
					}
				};

				initStep.UpdateAction = () =>
				{
					if (_introScene)
					{
						_introScene.IntroProcess();

						if (_introScene.IsIntroComplete())
						{
							initStep._CurrentStep++;
						}
					}
				};

				_startupFlow.AddStep(initStep);
			}

			// Preload Scripts Load from Resource Directory
			{
				// Step five runs the default preloader; its update raises _CurrentStep on each
				// frame where IsLoadComplete holds.
				Step preloadStep = new Step();
				preloadStep.EnterAction = () =>
				{
					preloadStep._CompleteStep++;
					// Pre-loading Contents from ResourceManager preload through type. and Load
					_defualtPreloader.Load();
				};
				preloadStep.UpdateAction = () =>
				{

					if (_defualtPreloader.IsLoadComplete())
					{
						preloadStep._CurrentStep++;
					}

					// Progress is passed to the loading UI only while the flow is incomplete and
					// _StepProgress is nonzero, so a zero value is never sent.
					if (_startupFlow._IsComplete == false && _startupFlow._StepProgress != 0.0f)
					{
						ContentsManager.instance._loadingUI.SetProgress(_startupFlow._StepProgress);
					}
				};

				_startupFlow.AddStep(preloadStep);
			}

			// Second Initialize Step
			{
				// Step six swaps the intro data for the full tables, broadcasts the saved
				// language, creates the sound, log, item and user-data singletons, and applies
				// _platform to UIManager again.
				Step initStep = new Step();
				initStep.EnterAction = () =>
				{
					initStep._CompleteStep++;

					TableManager.instance.DoNothing();
					// UnloadIntrodata runs before Load, releasing the intro data loaded in step
					// three.
					TableManager.instance.UnloadIntrodata();
					TableManager.instance.Load();

					// Initializing Broadcast Language of Singleton
					LanguageManager.instance.DoNothing();
					// Language
					LanguageManager.instance.BroadcastLanguage((ELanguage)OptionMgr.instance.LanguageIndex);
					// Sound 
					SoundManager.instance.DoNothing();
					// Log파일 기록매니저
					LogWrite.instance.DoNothing();
					// ItemManager Create
					ItemManager.instance.DoNothing();

					UserData.instance.DoNothing();
                    UserData.instance.Initialize();

                    UIManager.instance.DoNothing();
					// 현재 플랫폼 타입으로 변경
					UIManager.instance.SetPlatformType(this._platform);
				};

				initStep.UpdateAction = () =>
				{
					initStep._CurrentStep++;

					if (_startupFlow._IsComplete == false && _startupFlow._StepProgress != 0.0f)
					{
						ContentsManager.instance._loadingUI.SetProgress(_startupFlow._StepProgress);
					}
				};

				_startupFlow.AddStep(initStep);
			}

			// Startup Complete
			Step endStep = new Step();
			// The last step has only an EnterAction, OnStartupComplete.
			endStep.EnterAction = OnStartupComplete;

			_startupFlow.AddStep(endStep);

			// Initalize StepController
			_startupFlow.StartStep();

            // Runs after StartStep and replaces the scale of 1 set at the top of this method with
            // one chosen by screen height.
            SetRenderScale();
        }

        /// <summary>
        /// Screens up to 1080 pixels high get 0.7 and taller ones get 0.6; for example, a height of
        /// 1080 gives 0.7 and 1440 gives 0.6.
        /// </summary>
        public void SetRenderScale()
        {
            if (Screen.height <= 1080f)
            {
                UnityEngine.VR.VRSettings.renderScale = 0.7f;
            }
            else
            {
                UnityEngine.VR.VRSettings.renderScale = 0.6f;
            }
		}

		/// <summary>
		/// Like ResetController, AttachController, both SetActive methods and GetLaserPointer, this
		/// needs the Daydream pointer created in Initialize.
		/// </summary>
		public void SetInverseController(bool inverse)
		{
			_controllerPointer.SetInverse(inverse);
		}

		public void ResetController()
		{
			_controllerPointer.RecenterController.Init();
		}
		

		public void AttachController(Transform tf)
		{
			_controllerPointer.Attach(tf);
		}

		public void DetachController()
		{
			// Returns the pointer to this object's transform; when no pointer exists, the call
			// does nothing.
			if (_controllerPointer == null)
				return;

			_controllerPointer.Attach(this.transform);
		}

		/// <summary>
		/// True shows calibration and attaches the pointer to the UI_shutter_01 object when it
		/// exists, otherwise to the main camera's parent; false hides the pointer.
		/// </summary>
		public void SetActiveControllerCalibration(bool bActive)
		{
			if (bActive)
			{
				_controllerPointer.ShowCalibration();

				GameObject go = GameObject.Find("UI_shutter_01");

				Transform pos = null;

				if (go != null)
				{
					pos = go.transform;
				}
				else
				{
					pos = Camera.main.transform.parent;
				}

				_controllerPointer.Attach(pos);
			}
			else
			{
				_controllerPointer.Hide();
			}
		}

		/// <summary>
		/// Works like the calibration method but shows the controller UI and anchors it to
		/// ControlPosition, falling back to the main camera's parent.
		/// </summary>
		public void SetActiveControllerUI(bool bActive)
		{
			if (bActive)
			{
				_controllerPointer.ShowUI();

				GameObject go = GameObject.Find("ControlPosition");

				Transform pos = null;

				if (go != null)
				{
					pos = go.transform;
				}
				else
				{
					pos = Camera.main.transform.parent;
				}

				_controllerPointer.Attach(pos);
			}
			else
			{
				_controllerPointer.Hide();
			}
		}

		/// <summary>
		/// Unlike the SetActive methods, this tolerates a missing pointer.
		/// </summary>
		public void SetHideController()
		{
			if (_controllerPointer != null)
				_controllerPointer.Hide();

		}

		public GvrLaserPointer GetLaserPointer()
		{
			return _controllerPointer.LaserPointer;
		}

        /// <summary>
        /// Sets _startup, so Startup and IsStartup see completion, then has the scene manager find
        /// the current scene and change to that scene's own type with false and null.
        /// </summary>
        public void OnStartupComplete()
        {
            _startup = true;
            // Load IXRENIXScene Interface (Only Exist)
            IXRENIXSceneManager.instance.DoNothing();

            IXRENIXSceneManager.instance.FindScene();
            IXRENIXSceneManager.instance.ChangeScene(IXRENIXSceneManager.instance._currScene.sceneType, false, null);
        }

        /// <summary>
        /// Builds a notice message, converts the subject and body from the default encoding to
        /// UTF-8, and sends the message over SMTP on port 25 without default credentials.
        /// </summary>
        private static void SendEmail()
        {
            System.Net.Mail.MailMessage s = new System.Net.Mail.MailMessage();
            s.From = new System.Net.Mail.MailAddress("build-notice@mail.example");
            s.To.Add(new System.Net.Mail.MailAddress("build-team@mail.example"));

            string sbj = "빌드 안내 메일 입니다.";
            string body = "빌드가 완료되어 메일 보냅니다. apk는 아래 링크에서 받아주세요~. \n\nhttp://203.0.113.10:8000/\n\n 추신) 이 메일은 자동 발신 메일입니다.";

            var encoding = System.Text.Encoding.Default;

            var encoding2 = System.Text.Encoding.UTF8;

            var srcBytes = encoding.GetBytes(sbj);

            var dstBytes = System.Text.Encoding.Convert(encoding, encoding2, srcBytes);

            var result = encoding2.GetString(dstBytes);

            s.Subject = result;

            var encoding3 = System.Text.Encoding.Default;

            var encoding4 = System.Text.Encoding.UTF8;

            var encoding5 = encoding3.GetBytes(body);

            var encoding6 = System.Text.Encoding.Convert(encoding3, encoding4, encoding5);

            var encoding7 = encoding4.GetString(encoding6);

            s.Body = encoding7;

            s.BodyEncoding = encoding4;

            System.Net.Mail.SmtpClient smt = new System.Net.Mail.SmtpClient();

            smt.Port = 25;

            smt.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;

            smt.UseDefaultCredentials = false;

            smt.Host = "smtp.mail.example";

            smt.Send(s);
        }
	}
}
