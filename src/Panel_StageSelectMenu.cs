/*
 * Stage-select menu panel. Awake wires each stage slot and the difficulty and episode buttons to a
 * click sound followed by a public callback. The Set methods let the owner fill texts, slot data
 * and button availability. Callbacks receive a 1-based stage number or a step of +1 or -1.
 */
using UnityEngine;
using UnityEngine.UI;
using TELRATO.UI;
using System;

namespace TELRATO
{
    public class Panel_StageSelectMenu : Panel
    {
        [Serializable]
        public class Inspactor
        {
            public Button _downDifficultyBtn;
            public Button _upDifficultyBtn;
            public Button _prevEpisodeBtn;
            public Button _nextEpisodeBtn;
            public Text _difficultyText;
            public Text _episodeText;
            public Text _episodeTitle;
            public Item_StageSelectSlot[] _item;
            public UIAnimationCurve _aniCurve;
        }

        [SerializeField]
        Inspactor _inspactor = new Inspactor();

        /// <summary>
        /// All five default to null and are invoked without a check, so the owner must assign them
        /// before any button is clicked.
        /// </summary>
        public Action<int> _onSelectStage = null;
        public Action<int> _onChangeDifficultyUp = null;
        public Action<int> _onChangeDifficultyDown = null;
        public Action<int> _onNextEpisode = null;
        public Action<int> _onPrevEpisode = null;
        // ============================================================================= //

        public override void Awake()
        {
            base.Awake();

            for (int i = 0; i < _inspactor._item.Length; i++)
            {
                // Copied into a per-iteration local so each lambda keeps its own number; the
                // for-loop variable is shared by all closures. Slot 0 reports stage 1.
                int stage = 1 + i;
                _inspactor._item[i].GetComponent<Button>().onClick.AddListener( () =>
                {
                    OnClickSound();
                    OnSelectStage( stage );
                } );
            }
            // Sound listeners are added before the callback listeners, so the sound plays first on
            // each click.
            _inspactor._downDifficultyBtn.onClick.AddListener( OnClickSound );
            _inspactor._upDifficultyBtn.onClick.AddListener( OnClickSound );
            _inspactor._nextEpisodeBtn.onClick.AddListener( OnClickSound );
            _inspactor._prevEpisodeBtn.onClick.AddListener( OnClickSound );

            // Down and previous pass -1, up and next pass +1, as steps for the owner to apply.
            _inspactor._downDifficultyBtn.onClick.AddListener( () => {  _onChangeDifficultyDown(-1); } );
            _inspactor._upDifficultyBtn.onClick.AddListener( () => {  _onChangeDifficultyUp(1); } );
            _inspactor._nextEpisodeBtn.onClick.AddListener( () => {  _onNextEpisode(1); } );
            _inspactor._prevEpisodeBtn.onClick.AddListener( () => {  _onPrevEpisode(-1); } );
        }

        public void SetPrevEpisodeBtnEnable( bool isEnable )
        {
            _inspactor._prevEpisodeBtn.interactable = isEnable;
        }

        public void SetNextEpisodeBtnEnable( bool isEnable )
        {
            _inspactor._nextEpisodeBtn.interactable = isEnable;
        }

        public void SetDiffUpBtnEnable( bool isEnable )
        {
            _inspactor._upDifficultyBtn.interactable = isEnable;
        }

        public void SetDiffDownBtnEnable( bool isEnable )
        {
            _inspactor._downDifficultyBtn.interactable = isEnable;
        }

        public void SetPanelData( string episodeString , string episodeTitle )
        {
            _inspactor._episodeText.text = episodeString;
            _inspactor._episodeTitle.text = episodeTitle;
        }

        /// <summary>
        /// stageIndex is the 0-based position in _item, separate from the displayed stNumber.
        /// </summary>
        public void SetItemData( int stageIndex, int stNumber, bool isClear, bool isLock, bool isEnter )
        {
            _inspactor._item[stageIndex].SetData( stNumber, isClear, isLock, isEnter );
        }

        public void SetDifficulty(int diff)
        {
            // Difficulty offsets a fixed language key: diff 2 reads key 103304.
            _inspactor._difficultyText.text = Singleton<TableManager>.instance.language.GetLanguage((EStrIndex)(103302 + diff));
        }

        public void ShowAniPlay()
        {
            // Curve 0 shows the panel; curve 1 hides it and is handed endAction.
            _inspactor._aniCurve.Play( 0, null );
        }

        public void HideAniPlay(Action endAction)
        {
            _inspactor._aniCurve.Play( 1, endAction );
        }

        private void OnSelectStage( int stage )
        {
            _onSelectStage( stage );
        }
    }
}
