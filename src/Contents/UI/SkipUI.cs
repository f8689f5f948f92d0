/*
 * Shows a hold-to-skip overlay driven by a state machine that advances on each panel update. Show
 * starts it in the hidden state. A back press shows the info prompt, and pressing OK fills a bar
 * over _skipTimeMax seconds while held. Releasing OK drains the bar back down. A full bar fades
 * the panel, turns off subtitles and changes to the campaign play scene behind the loading effect;
 * an info prompt left alone, or a drained bar, fades the panel instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using TELRATO.UI;
using TELRATO.Scene;

namespace TELRATO.Contents.UI
{
    public class SkipUI : Base<Panel_Skip>
    {
        public enum EState
        {
            None,
            Hide,
            Info,
            Progress,
            UnProgress,
            Skip,
            Cancel,
        }

        private FuncStateMachine<EState> _fsm = new FuncStateMachine<EState>();
        private float _hideTime = 0f;
        private float _skipTime = 0f;
        /// <summary>
        /// Seconds OK must be held to fill the bar and trigger the skip.
        /// </summary>
        private float _skipTimeMax = 2f; // sec

        public SkipUI()
        {
            panelName = "ui_Panel_Skip_CCS";
            panelVRName = "ui_Panel_Skip_SSC";

            // States are registered with the handlers given; None has none, so nothing runs until
            // Show moves the machine to Hide.
            _fsm.AddState(EState.None, null, null, null);
            _fsm.AddState(EState.Hide, EnterHide, null, null);
            _fsm.AddState(EState.Info, EnterInfo, ExecuteInfo, null);
            _fsm.AddState(EState.Progress, EnterProgress, ExecuteProgress, null);
            _fsm.AddState(EState.UnProgress, null, ExecuteUnProgress, null);
            _fsm.AddState(EState.Skip, EnterSkip, null, null);
            _fsm.AddState(EState.Cancel, EnterCancel, null, null);

            _fsm.ChangeState(EState.None);
        }

        public override void Show()
        {
            base.Show();

            _fsm.ChangeState(EState.Hide);
        }

        public override void UpdateFromPanel()
        {
            _fsm.UpdateProcess();
        }

        void EnterHide()
        {
            _panel.HideRoot();
        }

        void EnterInfo()
        {
            _panel.ShowInfo();
            _hideTime = 0f;
        }

        void ExecuteInfo()
        {
            _hideTime += Time.deltaTime;
            // The info prompt lasts 1 second without input, then goes to Cancel, which fades it.
            if (_hideTime >= 1f)
            {
                _fsm.ChangeState(EState.Cancel);
            }
        }

        void EnterProgress()
        {
            _panel.ShowProgress();
            _skipTime = 0f;
        }

        void ExecuteProgress()
        {
            _skipTime += Time.deltaTime;
            // For example, at a 0.016 s frame time the bar reads 0.5 after about 1 s and reaches
            // Skip after about 125 frames; the state changes before the bar is set to 1.
            if (_skipTime >= _skipTimeMax)
            {
                _fsm.ChangeState(EState.Skip);
                _panel.SetProgress(1f);
            }
            else
            {
                _panel.SetProgress(_skipTime / _skipTimeMax);
            }
        }

        void ExecuteUnProgress()
        {
            // The bar drains at the rate it filled, so releasing at 1.2 s empties it in about 1.2
            // s before Cancel.
            _skipTime -= Time.deltaTime;
            if (_skipTime <= 0f)
            {
                _fsm.ChangeState(EState.Cancel);
                _panel.SetProgress(0f);
            }
            else
            {
                _panel.SetProgress(_skipTime / _skipTimeMax);
            }
        }

        void EnterCancel()
        {
            _panel.FadeRoot();
        }

        void EnterSkip()
        {
            _panel.FadeRoot();

            // if have sub title, then off
            var subtitleCanvas = GameObject.Find("SubtitleCanvas");
            if(subtitleCanvas != null)
            {
                subtitleCanvas.SetActive(false);
            }

			// The scene change runs only after the loading effect has faded in, and it passes the
			// scene manager's kept scene along.
			TSingleton<ContentsManager>.instance._loadingUI.ShowEffect(()=>
			{
				Singleton<IXRENIXSceneManager>.instance.ChangeScene(EType.CampaignPlay, true, Singleton<IXRENIXSceneManager>.instance._keepScene);
			}, true);
        }



		public override void Hide()
		{
			base.Hide();

		}

        public override void OnLast()
        {
            TSingleton<CommandManager>.instance.UIInput(true, false, false);
        }

        public override bool OnBack()
        {
            // Back only reveals the info prompt from the hidden state.
            if (_fsm.GetCurrKey() == EState.Hide)
            {
                _fsm.ChangeState(EState.Info);
            }

            base.OnBack();
            return false;
        }

        public override bool OnOK()
        {
			if (_fsm.GetCurrKey() == EState.Hide 
                || _fsm.GetCurrKey() == EState.Cancel)
            {
                // Passing through Info runs its entry, which shows the prompt, before Progress
                // starts filling.
                _fsm.ChangeState(EState.Info);
                _fsm.ChangeState(EState.Progress);
            }
            else if (_fsm.GetCurrKey() == EState.Info)
            {
                _fsm.ChangeState(EState.Progress);
            }
            else if(_fsm.GetCurrKey() == EState.UnProgress)
            {
                // Entering Progress resets _skipTime to zero, so pressing again while the bar
                // drains restarts the fill from empty.
                _fsm.ChangeState( EState.Progress );
            }

            base.OnOK();
            return false;
        }

        public override bool OnOkUp()
        {
            // Releasing OK matters only while the bar is filling.
            if (_fsm.GetCurrKey() == EState.Progress)
            {
                _fsm.ChangeState(EState.UnProgress);
            }

            base.OnOkUp();
            return false;
        }
    }
}
