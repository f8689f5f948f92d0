/*
 * Mission setup screen shown before a campaign stage starts. Setter methods fill the title, story,
 * mission, reward, difficulty and special-item sections. Button and toggle events are forwarded to
 * public Action fields for the owner to handle. Difficulty is an int 0, 1 or 2 throughout: it
 * indexes the stage's title captions, selects toggles, and is passed back through _onDifficulty.
 * Reward and item slots also raise press events that drive the shared tooltip from
 * ContentsManager.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
	public class Panel_MissionSettingMenu : TELRATO.UI.Panel  
	{
		[Serializable]
		public class Inspactor
		{
			// [Text]
			[Header("[Title]")]
			public Text _stageText;
			public Text _episodeText;
			public Text _titleText;
			
			[Header("[Story]")]
			public Text _storyText;
			public RectTransform _storyContent;
			public Text _storyDescText;
			
			[Header("[Mission]")]
			public Text _missionText;
			public RectTransform _missionContent;
			public Text _missionDescText;
			
			[Header("[Reward]")]
			public Text _rewardText;
			public Item_RewardSlot[] _rewardSlot;
						
			[Header("[Defficulty]")]
			public Text _difficultyText;
			public ToggleCustom _normalToggle;
			public ToggleCustom _hardToggle;
			public ToggleCustom _extremeToggle;
			public Text _trainingText;
			
			[Header("[Item]")]
			public Text _specialText;
			public Item_SpecialItemSlot[] _item;
			
			[Header("[Package]")]
			public Button _buyAllPackage;
			
			[Header("[Stage]")]
			public Button _nextStageButton;
			public Button _prevStageButton;
			
			public Button _startButton;
			public Text _startButtonText;
			public RectTransform _ammoCostRoot;
			public Text _ammoCostText;
			
			// etc.
			public UIAnimationCurve _aniCurve;
		}
		
		//===============================================================
		public System.Action<int, bool> _onDifficulty;
		public System.Action _onGameStart;
		public System.Action _onBuyAllPackage;
		public System.Action _setNextStage;
		public System.Action _setPrevStage;
		
		[SerializeField] 
		private Inspactor _inspactor = new Inspactor();
		
		
		//===============================================================
		public override void Awake()
		{
			base.Awake();
			
			/* Button Event */
			_inspactor._startButton.onClick.AddListener(OnClickSound);
			// The toggle sound lambdas ignore the new value, so a click sound plays on both on and
			// off changes.
			_inspactor._normalToggle.onValueChanged.AddListener((bool result) => {OnClickSound();});
			_inspactor._hardToggle.onValueChanged.AddListener((bool result) => {OnClickSound();});
			_inspactor._extremeToggle.onValueChanged.AddListener((bool result) => {OnClickSound();});
			_inspactor._nextStageButton.onClick.AddListener(OnClickSound);
			_inspactor._prevStageButton.onClick.AddListener(OnClickSound);
			
			// These handlers run after the sound listeners above, because UnityEvent calls
			// listeners in the order they were added.
			_inspactor._startButton.onClick.AddListener(OnGameStart);
			_inspactor._normalToggle.onValueChanged.AddListener(OnNormal);
			_inspactor._hardToggle.onValueChanged.AddListener(OnHard);
			_inspactor._extremeToggle.onValueChanged.AddListener(OnExtreme);
			_inspactor._nextStageButton.onClick.AddListener(SetNextStage);
			_inspactor._prevStageButton.onClick.AddListener(SetPrevStage);
			_inspactor._buyAllPackage.onClick.AddListener(OnBuyAllPackage);
			
			/* Press Event */
			for (int i = 0; i < _inspactor._rewardSlot.Length; ++i)
				_inspactor._rewardSlot[i]._onPress += OnRewardPress;
			
			for (int i = 0; i < _inspactor._item.Length; ++i)
				_inspactor._item[i]._onPress += OnSPItemPress;
		}
		
		public void Init()
		{
			// The label text is looked up in the language table by a numeric key rather than an
			// EStrIndex value.
			_inspactor._ammoCostText.text = Singleton<TableManager>.instance.language.GetLanguage(14001);
		}
		
		/********************
		 *                  *
		 *  Set Data        *
		 *                  *
		 ********************/
		public void ShowAniPlay()
		{
			_inspactor._aniCurve.Play((int)EAnimaState.Show, null);
		}
		
		public void SetTitleData(StageBaseData stageBaseData, int episode, int stage, int difficulty)
		{
			string _episodeTitle 					= Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_EpisodeButton) + " " + episode.ToString("D2");
			string _stageTitle 						= Singleton<TableManager>.instance.language.GetLanguage(EStrIndex.Campaign_StageButton) + " " + stage.ToString("D2");
			// difficulty indexes TitleCaptionIndexList, so the title can differ per difficulty and
			// difficulty must be within that list's range. Example: episode 2, stage 5 gives the
			// episode label + " 02" and the stage label + " 05".
			int _titleIndex 						= stageBaseData.TitleCaptionIndexList[difficulty];					
			string _title 							= Singleton<TableManager>.instance.language.GetLanguage(_titleIndex);
			
			_inspactor._stageText.text 	= _stageTitle;
			_inspactor._episodeText.text = _episodeTitle;
			_inspactor._titleText.text = _title;
			
			if (_inspactor._trainingText != null)
			{
				// The training text appears only for episode 1, stage 1, and SetActive is called
				// only when the state actually changes.
				bool bCheck = episode == 1 && stage == 1 ? true : false;
				if (_inspactor._trainingText.gameObject.activeSelf != bCheck)
					_inspactor._trainingText.gameObject.SetActive(bCheck);
			}
		}
		
		public void SetStoryData(string story, string desc)
		{
			_inspactor._storyText.text 					= story;
			_inspactor._storyDescText.text 			= desc;
			
			// Height is set to the description's preferred height plus 10, so the scroll content
			// fits the text, while the width stays as authored. For example, a preferred height of
			// 240 gives 250.
			_inspactor._storyContent.sizeDelta 	= new Vector2 (_inspactor._storyContent.sizeDelta.x, _inspactor._storyDescText.preferredHeight + 10);
		}
		
		public void SetMissionData(string mission, string missionDesc)
		{
			_inspactor._missionText.text 				= mission;
			_inspactor._missionDescText.text 		= missionDesc;

			// Same sizing rule as the story block, applied to the mission content.
			_inspactor._missionContent.sizeDelta 	= new Vector2 (_inspactor._missionContent.sizeDelta.x, _inspactor._missionDescText.preferredHeight + 10);
		}
		
		public void SetRewardText(string reward)
		{
			_inspactor._rewardText.text = reward;
		}
		
		public void SetRewardData(int index, EItemType awardType, int itemIndex, int value)
		{
			// Indexes at or past the slot count log an error and are dropped instead of throwing.
			if (_inspactor._rewardSlot.Length <= index)
			{
				Debug.LogError("한 스테이지에 등장 할 수 있는 아이템은 총 6개 입니다. 테이블을 확인해 주세요");
				return;
			}
			
			_inspactor._rewardSlot[index].SetItem(awardType, itemIndex, value);
		}
		
		/// <summary>
		/// currentDiff turns on one toggle and leaves all toggles untouched if outside 0..2.
		/// openDiff unlocks levels up to itself: 0 enables normal only, 1 adds hard, and 2 or any
		/// other value enables all three.
		/// </summary>
		public void SetDifficultyData(int currentDiff, int openDiff)
		{
			// Check
			switch (currentDiff)
			{
				case 0:
					_inspactor._normalToggle.isOn = true;
					break;
				case 1:
					_inspactor._hardToggle.isOn = true;
					break;
				case 2:
					_inspactor._extremeToggle.isOn = true;
					break;
			}
			
			// Activation
			switch (openDiff)
			{
				case 0:
					_inspactor._normalToggle.interactable = true;
					_inspactor._hardToggle.interactable = false;
					_inspactor._extremeToggle.interactable = false;
					break;
				case 1:
					_inspactor._normalToggle.interactable = true;
					_inspactor._hardToggle.interactable = true;
					_inspactor._extremeToggle.interactable = false;
					break;
				case 2:
					_inspactor._normalToggle.interactable = true;
					_inspactor._hardToggle.interactable = true;
					_inspactor._extremeToggle.interactable = true;
					break;
				default:
					_inspactor._normalToggle.interactable = true;
					_inspactor._hardToggle.interactable = true;
					_inspactor._extremeToggle.interactable = true;
					break;
			}
		}
		
		public void SetEquipItemText(string item)
		{
			_inspactor._specialText.text = item;
		}
		
		/// <summary>
		/// Stores the slot's shop action, then its display data. Unlike SetRewardData there is no
		/// range check, so index must be below the slot count.
		/// </summary>
		public void SetEquipItemData(int index, int itemIndex, string name, int count, int icon, System.Action action)
		{
			_inspactor._item[index]._goShop = action;
			_inspactor._item[index].SetData(itemIndex, name, count, icon);
		}
		
		public void HideAniPlay(System.Action endAction)
		{
			_inspactor._aniCurve.Play((int)EAnimaState.Hide, endAction);
		}
		
		/********************
		 *                  *
		 *  FlowControl     *
		 *                  *
		 ********************/
		
		public void SetButton(bool isEnter)
		{
			// true enables start with white text and hides the ammo cost by zero scale. false
			// disables start, dims the text to RGB 148,155,161 and shows the cost. The cost box is
			// toggled by scale, not by SetActive.
			if (isEnter)
			{
				_inspactor._startButton.interactable = true;
				_inspactor._startButtonText.color = Color.white;
				_inspactor._ammoCostRoot.localScale = Vector3.zero;
			}
			else
			{
				_inspactor._startButton.interactable = false;
				_inspactor._startButtonText.color = new Color (148f / 255f, 155f / 255f, 161f / 255f);
				_inspactor._ammoCostRoot.localScale = Vector3.one;
			}
		}
		
		public void MoveScrollUI(float intensity)
		{
			Vector3 _cPos = Vector3.zero;
			
			// Zero intensity does nothing; otherwise only the story content shifts vertically by
			// intensity (5 moves it up 5 units). The mission content is only moved by
			// ResetScollMove.
			if (intensity != 0.0f)
			{
				_cPos = _inspactor._storyContent.GetComponent<RectTransform>().localPosition;
				_inspactor._storyContent.GetComponent<RectTransform>().localPosition = new Vector3(_cPos.x, _cPos.y + intensity, _cPos.z);
			}
		}
		
		public void ResetScollMove()
		{
			// Returns both content areas to local origin, undoing any MoveScrollUI offsets.
			_inspactor._storyContent.GetComponent<RectTransform>().localPosition = Vector3.zero;
			_inspactor._missionContent.GetComponent<RectTransform>().localPosition = Vector3.zero;
		}
		
		
		
		/********************
		 *                  *
		 *  Button Event    *
		 *                  *
		 ********************/
		
		private void SetNextStage()
		{
			_setNextStage();
		}
		
		private void SetPrevStage()
		{
			_setPrevStage();
		}
				
		private void OnGameStart()
		{
			_onGameStart();
		}
		
		/// <summary>
		/// Each toggle reports its difficulty number plus the new checked state, so the owner
		/// receives both unchecked and checked events.
		/// </summary>
		private void OnNormal(bool isCheck)
		{
			_onDifficulty(0, isCheck);
		}
		
		private void OnHard(bool isCheck)
		{
			_onDifficulty(1, isCheck);
		}
		
		private void OnBuyAllPackage()
		{
			_onBuyAllPackage();
		}
		
		private void OnExtreme(bool isCheck)
		{
			_onDifficulty(2, isCheck);
		}
		
		/********************
		 *                  *
		 *  Tooltip         *
		 *                  *
		 ********************/
		private void OnRewardPress(bool press, EItemType type, int value, Transform trans)
		{
			// Press shows a reward tooltip anchored at the slot's transform; release hides the
			// shared tooltip.
			if (press)
				TSingleton<ContentsManager>.instance._tooltipUI.ShowReward(type, value, trans);
			else
				TSingleton<ContentsManager>.instance._tooltipUI.Hide();
		}
		
		private void OnSPItemPress(bool press, int value, Transform trans)
		{
			if (press)
				TSingleton<ContentsManager>.instance._tooltipUI.ShowSPItem(value, trans);
			else
				TSingleton<ContentsManager>.instance._tooltipUI.Hide();
		}

		/// <summary>
		/// The owner enables the stage arrows separately. Only interactable changes, so the buttons
		/// stay visible.
		/// </summary>
		public void SetActiveLeftButton(bool isActive)
		{
			_inspactor._prevStageButton.interactable = isActive;
		}
		
		public void SetACtiveRightButton(bool isActive)
		{
			_inspactor._nextStageButton.interactable = isActive;
		}
		
		public void SetActivePackageButton(bool isActive)
		{
			_inspactor._buyAllPackage.gameObject.SetActive(isActive);
		}
		
		public void SetActiveStartButton(bool isActive)
		{
			_inspactor._startButton.gameObject.SetActive(isActive);
		}
		
	}
}
