using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TELRATO.AssetBundles;
using UnityEngine;

namespace TELRATO.Scene
{
    public class Intro : Base
    {
        enum EState
        {
            None,
            Awake,
            Start,
            IntroUI,
            PerMissionCheck,
            GoogleLVL,
            GoogleLogin,
            LoadGoogleCloudData,
            LoadLocalData,
            DataCheck,


            Dradevo,
            DradevoResult,
            Eula,
            EulaAllow,
            Login,
            LoginResult,
            Profile,
            ProfileResult,
            CheckVersion,
            CheckVersionResult,
            FirstDownload,
            UpdateDownload,
            FileLoad,

            IntroCompleteWait,
            IntroComplete,
        }

        FuncStateMachine<EState> _fsm;

        [SerializeField]
        GameObject _whiteCamera;

        [SerializeField]
        GameObject _enviObject;

        string _url=Environment.GetEnvironmentVariable("TELRATO_ZONE_URL") ?? "http://203.0.113.10/gbranch/branch/getzone";
        StopWatchTimer _timer;
        bool _dradevoResult;
        bool _loginResult;
        bool _profileResult;

        int newVersion;
        int currVersion;

        int loadcount;      // 번들 로딩 총 개수
        int currloadcount;  // 현재 다운받고 있는 번들

        Contents.UI.IntroSceneUI _introSceneUI;

        protected GoogleCloudDataSteam _googleCloudDataSteam;
        protected LocalDataSteam _localDataStream;

        public SaveFileInfo localFileInfo;
        public SaveFileInfo googleCloudFileInfo;

        public JsonGameDataParser jsonGameDataParser;

        bool _reciveLicense = false;
        EGoogleLicense _reciveResult = EGoogleLicense.NOT_LICENSED;

        public Intro()
        {
            _timer = new StopWatchTimer();

            _googleCloudDataSteam   = new GoogleCloudDataSteam();
            _localDataStream        = new LocalDataSteam();
            localFileInfo           = new SaveFileInfo();
            googleCloudFileInfo     = new SaveFileInfo();
            jsonGameDataParser      = new JsonGameDataParser();

            _fsm = new FuncStateMachine<EState>();
        }

        protected override void AwakeProcess()
        {
            base.AwakeProcess();

            InitFSM();
            _fsm.ChangeState(EState.Awake);

        }

        public override void Enter()
        {
            base.Enter();

            AnalysisController.instance.LogScreen(AnalysisController.EScreen.Intro);

            Singleton<IXRENIXSceneManager>.instance.ChangeScene(EType.Lobby, true);
        }

        public override void Exit()
        {
            base.Exit();
            TSingleton<ContentsManager>.instance._introSceneUI.Hide();
        }

        public void StartIntro()
        {
            _fsm.ChangeState(EState.Start);
        }

        public void IntroProcess()
        {
            _fsm.UpdateProcess();
        }

        public bool IsIntroComplete()
        {
            InputManager.instance.IsUpdate = true;
            return _fsm.GetCurrKey() == EState.IntroComplete;
        }

        void InitFSM()
        {
            _fsm.AddState(EState.None, null, null, null);

            _fsm.AddState(EState.Awake, EnterAwake, null, null);
            _fsm.AddState(EState.Start, EnterStart, ExcuteStart, null);
            _fsm.AddState(EState.IntroUI, EnterIntroUI, null, null);


            _fsm.AddState(EState.PerMissionCheck, EnterPermissionCheck, ExecutePermissionCheck,null);

            // 구글 LVL 로 라이센스 확인
            _fsm.AddState(EState.GoogleLVL, EnterGoogleLVL, ExecuteGoogleLVL, null);

            // 구글 클라우드 & 구글 드라이브 체크
            _fsm.AddState(EState.GoogleLogin, EnterGoogleLogin,null,null);
            _fsm.AddState(EState.LoadGoogleCloudData, EnterLoadGoogleCloudData,ExecuteLoadGoogleCloudData, null);

            _fsm.AddState(EState.LoadLocalData, EnterLoadLocalData, null, null);
            _fsm.AddState(EState.DataCheck, EnterDataCheck, null, null);



            // 네트워크 환경 체크
            _fsm.AddState(EState.Dradevo, EnterDradevo, null, null);
            _fsm.AddState(EState.DradevoResult, EnterDradevoResult, ExecuteDradevoResult, null);

            _fsm.AddState(EState.Eula, EnterEula, null, null);
            _fsm.AddState(EState.EulaAllow, EnterEulaAllow, null, null);
            _fsm.AddState(EState.Login, EnterLogin, null, null);
            _fsm.AddState(EState.LoginResult, EnterLoginResult, null, null);
            _fsm.AddState(EState.Profile, EnterProfile, null, null);
            _fsm.AddState(EState.ProfileResult, EnterProfileResult, null, null);
            _fsm.AddState(EState.CheckVersion, EnterCheckVersion, null, null);
            _fsm.AddState(EState.CheckVersionResult, EnterCheckVersionResult, null, null);


            _fsm.AddState(EState.IntroCompleteWait, EnterIntroCompleteWait, null, null);
            _fsm.AddState(EState.IntroComplete, EnterIntroComplete, null, null);

            
        }

        void EnterAwake()
        {
            if(_whiteCamera!=null)
                _whiteCamera.SetActive(true);

            if(_enviObject!=null)
            {
                _enviObject.SetActive(false);
            }
        }

        void EnterStart()
        {
            _timer.Start(0.5f);
        }

        void ExcuteStart()
        {
            if (!_timer.IsStarted() || !_timer.IsTimedOut())
            {
                return;
            }
            _timer.Stop();

            if (_whiteCamera != null)
                _whiteCamera.SetActive(false);

            TSingleton<ContentsManager>.instance._logoUI.ShowEffect(() =>
            {
                _fsm.ChangeState(EState.IntroUI);
            }, () =>
            {
                
                if (_whiteCamera != null)
                    _whiteCamera.SetActive(false);

                if (_enviObject != null)
                {
                    _enviObject.SetActive(true);
                }
            });
        }
                
        void EnterIntroUI()
        {
            if (_whiteCamera != null)
                _whiteCamera.SetActive(false);

            if (_enviObject != null)
            {
                _enviObject.SetActive(true);
            }
            TSingleton<ContentsManager>.instance._logoUI.Hide();

            Singleton<IXRENIXSceneManager>.instance.FindScene();
            UIManager.instance.SetUseRaycast(true);
            Framework.instance.SetActiveControllerUI(true);
            _introSceneUI = TSingleton<ContentsManager>.instance._introSceneUI;
            _introSceneUI.Show();
            UIManager.instance.ShowCursor(true);

            _introSceneUI.SetProgress(0);

            _fsm.ChangeState(EState.PerMissionCheck);
        }

        void ReqPermissionCallBack(Dictionary<string,bool> reqList)
        {
            _fsm.ChangeState(EState.IntroCompleteWait);
        }


        void EnterPermissionCheck()
        {
            string desc = Singleton<TableManager>.instance.language.GetLanguage(11011); // 권한 정보 체크
            _introSceneUI.SetDesc(desc);

            if (!PerMissionManager.instance.CheckPermission(PerMissionManager.EPermission.READ_EXTERNAL_STORAGE))
            {
                _fsm.ChangeState(EState.IntroCompleteWait);
                return;
            }
            _fsm.ChangeState(EState.IntroCompleteWait);
            return;
        }

        void ExecutePermissionCheck()
        {
           
        }

        void EnterGoogleLVL()
        {
            _introSceneUI.SetDesc(11012);   // 라이센스 정보 확인
            _reciveLicense = false;
            GoogleLVL.instance.RequestLicense((rt,lvl)=>
            {
                _reciveLicense = true;
                _reciveResult = lvl;
            });
        }

        void ExecuteGoogleLVL()
        {
            if(_reciveLicense)
            {
                switch(_reciveResult)
                {
                    case EGoogleLicense.LICENSED:
                        _fsm.ChangeState(EState.IntroCompleteWait);
                        break;
                    default:
                        {
                            string ment = Singleton<TableManager>.instance.language.GetLanguage(11013);    // 라이센스 확인 실패 메시지 ( 잘못된 경로로 다운로드 하셨습니다. 구글 플레이를 확인해 주시기 바랍니다.)

#if UNITY_EDITOR
                            ment = string.Empty;
#endif

                            TSingleton<ContentsManager>.instance._messageBoxUI.MessageBoxOK(string.Empty, ment, ()=>
                            {
                                Application.Quit();
                                return;
                            }, null);
                        }
                        break;
                }
            }
        }

        void EnterGoogleLogin()
        {
            _introSceneUI.SetDesc(901001);   // 구글 로그인 중
            global::Singleton<GPGSManager>.GetInstance.LoginGPGS((rt) => {
                if(rt)
                {
                    _fsm.ChangeState(EState.LoadGoogleCloudData);
                }
                else
                {
                    _fsm.ChangeState(EState.IntroCompleteWait);
                }
            });
        }

        void EnterLoadGoogleCloudData()
        {
            _introSceneUI.SetDesc(901002);   // 구글 클라우드 검색 중
            if(_googleCloudDataSteam.Load() == false)
            {
                _fsm.ChangeState(EState.IntroCompleteWait);
            }
        }

        void ExecuteLoadGoogleCloudData()
        {
            if(_googleCloudDataSteam.IsLoaded)
            {
                if(_googleCloudDataSteam.loadResult)
                {
                    _fsm.ChangeState(EState.LoadLocalData);
                }
                else
                {
                    _fsm.ChangeState(EState.IntroCompleteWait);
                }
            }
        }

        void EnterLoadLocalData()
        {
            _localDataStream.Load();

            _fsm.ChangeState(EState.DataCheck);
        }

        void EnterDataCheck()
        {
            _introSceneUI.SetDesc(string.Empty);

            // 구글 클라우드 조회
            if (jsonGameDataParser.ParsingFileinfoOnly(_googleCloudDataSteam.ReadData, ref googleCloudFileInfo) == false)
            {
                _fsm.ChangeState(EState.IntroCompleteWait);
                return;
            }

            if(jsonGameDataParser.ParsingFileinfoOnly(_localDataStream.ReadData, ref localFileInfo) == false)
            {
                MessageGoogleCloud();
                return;
            }

            int localCheckDate = localFileInfo.lateDateValue - localFileInfo.createDateValue;
            int googleCheckDate = googleCloudFileInfo.lateDateValue - googleCloudFileInfo.createDateValue;

            if( localCheckDate >= googleCheckDate || googleCheckDate == 0)
            {
                _fsm.ChangeState(EState.IntroCompleteWait);
            }
            else
            {
                // message
                MessageGoogleCloud();
            }
        }

        void MessageGoogleCloud()
        {
            string temp = Singleton<TableManager>.instance.language.GetLanguage(11014); // 구글클라우드 에 저장된 데이터가 더 최근입니다.

            temp += googleCloudFileInfo.lateDate;
            TSingleton<ContentsManager>.instance._messageBoxUI.MessageBoxYesNo(null, temp, (result) => 
            {
                if (result)
                {
                    _localDataStream.Save(_googleCloudDataSteam.ReadData);
                }
                _fsm.ChangeState(EState.IntroCompleteWait);
            }, null);
        }

        void EnterDradevo()
        {
            _introSceneUI.SetProgress(0);
            IXRENIXDradevoManager._isInitialized = false;
            IXRENIXDradevoManager._url = _url;
            IXRENIXDradevoManager.Initialize(result =>
            {
                _dradevoResult = result;
                _fsm.ChangeState(EState.DradevoResult);
            });
        }

        void EnterDradevoResult()
        {
            _introSceneUI.SetProgress(0);
            _timer.Start(1.0f);
        }

        void ExecuteDradevoResult()
        {
            if (!_timer.IsStarted() || !_timer.IsTimedOut())
            {
                return;
            }
            _timer.Stop();

            if (_dradevoResult == true)
            {
                if (IXRENIXDradevoManager.isAllowedEULA())
                {
                    _fsm.ChangeState(EState.Login);
                }
                else
                {
                    _fsm.ChangeState(EState.Eula);
                }
            }
            else
            {
                _fsm.ChangeState(EState.Dradevo);
            }
        }

        void EnterEula()
        {
            _introSceneUI.Hide();
            TSingleton<ContentsManager>.instance._eulaUI.Show(()=>
            {
                _fsm.ChangeState(EState.EulaAllow);

            });
        }

        void EnterEulaAllow()
        {
            TSingleton<ContentsManager>.instance._eulaUI.Hide();

            IXRENIXDradevoManager.SetAllowedEULA(true);
            TSingleton<ContentsManager>.instance._introSceneUI.Show();
            _fsm.ChangeState(EState.Login);
        }

        void EnterLogin()
        {
            _introSceneUI.SetProgress(0);
            IXRENIXDradevoManager.AutoLogin(result => {
                _loginResult = result;
                _fsm.ChangeState(EState.LoginResult);
            });
        }

        void EnterLoginResult()
        {
            if (_loginResult == true)
            {
                _fsm.ChangeState(EState.Profile);
            }
            else
            {
                _fsm.ChangeState(EState.Login);
            }
        }

        void EnterProfile()
        {            
            _introSceneUI.SetProgress(0);
            IXRENIXDradevoManager.GetProfile(result => {
                _profileResult = result;
                _fsm.ChangeState(EState.ProfileResult);
            });
        }

        void EnterProfileResult()
        {
            if (_profileResult == true)
            {
                _fsm.ChangeState(EState.CheckVersion);
            }
            else
            {
                _fsm.ChangeState(EState.Profile);
            }
        }

        void EnterCheckVersion()
        {
            StartCoroutine(VersionCheck());
            _introSceneUI.SetProgress(0);
        }

        IEnumerator VersionCheck()
        {
            string url = AssetBundles.Manager._BaseDownloadingURL + "/Version.txt";

            WWW www = new WWW(url);
            yield return www;

            string newVersionString = www.text;
            if (!string.IsNullOrEmpty(newVersionString))
                newVersion = Int32.Parse(newVersionString);
            string path = Utility.PathForDocumentsFile("version.txt");
            using (FileStream file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(file))
                {
                    string currVersionString = sr.ReadLine();
                    if (!string.IsNullOrEmpty(currVersionString))
                        currVersion = Int32.Parse(currVersionString);
                }
            }

            _fsm.ChangeState(EState.CheckVersionResult);
        }

        void EnterCheckVersionResult()
        {
            _fsm.ChangeState(EState.IntroCompleteWait);
        }

        void EnterIntroCompleteWait()
        {
            _introSceneUI.SetDesc(106002);
            _introSceneUI.PleaseTouch(() => {
                _fsm.ChangeState(EState.IntroComplete);
            });
        }

        void EnterIntroComplete()
        {
        }

        void SaveVersion()
        {
            string path = Utility.PathForDocumentsFile("version.txt");
            FileStream file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            StreamWriter sw = new StreamWriter(file);
            sw.Write(newVersion.ToString());
            sw.Close();
        }
    }
}
