/*
 * Shows the success or failure image when a stage ends and then waits for any key to restart.
 * OnClear activates the object, picks clear sprite 0 on success or 1 on failure, and sets the step
 * to View. Update then moves through View, Delay and WaitInput. A key press copies the campaign's
 * restart episode, stage and difficulty back into the current ones and clears the mission.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class VRResultUI : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake and cleared in OnDestroy so other code can reach the live screen.
		/// </summary>
		static public VRResultUI _Instance = null;

		public enum EResultStep
		{
			None = -1,
			View = 0,
			Delay,
			WaitInput,
		};

		[SerializeField]
		Sprite[] _clearSprites;
		[SerializeField]
		float _waitTime;

		Image _imgResult;
		Text _txtInput;

		public bool _IsFade = true;

		EResultStep _step = EResultStep.None;
		float _remainTime;

		void Awake()
		{
			_Instance = this;

			Transform trObject = null;
			// These lookups run in Awake, before Start deactivates the object, so the references
			// exist for later OnClear calls.
			trObject = Utility.SearchHierarchyForTransform(transform, "ImageResult");
			_imgResult = trObject.GetComponentInChildren<Image>();

			trObject = null;
			trObject = Utility.SearchHierarchyForTransform(transform, "TxtInput");
			_txtInput = trObject.GetComponentInChildren<Text>();
		}

		void OnDestroy()
		{
			_Instance = null;
		}

		void Start()
		{
			if (gameObject.activeSelf)
			{
				gameObject.SetActive(false);
			}
		}

		void Update()
		{
			switch (_step)
			{
				case EResultStep.View:	UpdateView();		break;
				case EResultStep.Delay:	UpdateDelay();		break;
				case EResultStep.WaitInput:	UpdateWaitInput();	break;
			}
		}

		public void OnClear(bool succ)
		{
			// Calls made while the screen is already shown are ignored.
			if (gameObject.activeSelf)
				return;

			// The failure fade only runs when _IsFade is set and both GameManager and
			// VRColorEffect instances exist.
			if (false == succ && _IsFade)
			{
				if (null != GameManager.instance && null != VRColorEffect._Instance) {

					VREffectInfo vrInfo = GameManager.instance._VREffectInfo;

					VRColorEffect._Instance.Fade(vrInfo._FailColor,
												 vrInfo._FEffectTime,
												 vrInfo._FAlphaSource,
												 vrInfo._FAlphaDest);
				}
			}

			gameObject.SetActive(true);

			_imgResult.sprite = _clearSprites[succ ? 0 : 1];
			_imgResult.SetNativeSize();

			// The input prompt stays hidden until the delay runs out.
			_txtInput.rectTransform.localScale = Vector3.zero;

			_remainTime = _waitTime;
			_step = EResultStep.View;
		}

		private void UpdateView()
		{
			// View lasts exactly one frame before the delay starts.
			_step = EResultStep.Delay;
		}

		private void UpdateDelay()
		{
			// _remainTime is reloaded from _waitTime on each result; a zero or negative value
			// moves straight to WaitInput.
			if(0f < _remainTime)
			{
				_remainTime -= Time.deltaTime;
			}
			if (0f >= _remainTime)
			{
				_step = EResultStep.WaitInput;
				_txtInput.rectTransform.localScale = Vector3.one;
			}
		}

		private void UpdateWaitInput()
		{
			// Setting the step to None stops further key handling until OnClear runs again.
			if (UnityEngine.Input.anyKeyDown)
			{
				Singleton<CampaignManager>.instance.episode	= Singleton<CampaignManager>.instance.reStartEpi;
				Singleton<CampaignManager>.instance.stage	 = Singleton<CampaignManager>.instance.reStartStage;
				Singleton<CampaignManager>.instance.difficulty = Singleton<CampaignManager>.instance.reStartdiff;

				Singleton<MissionManager>.instance.Clear();
				_step = EResultStep.None;
			}
		}
	}
}
