/*
 * Runs one tutorial instruction as a NodeCanvas action: it takes the current instruction from the
 * tutorial message UI and shows its sub-instructions one after another. OnExecute caches the UI
 * and sub-instruction table and rewinds the index. The first OnUpdate with no instruction fetches
 * one and loads the first sub-instruction through NextSubInstructionIndex. After that, eStep
 * drives the outer flow and eSubStep drives each caption's show, timed, hide cycle inside
 * OnUpdateUI. When the list runs out, the Complete step resets the UI's condition type and ends
 * the action with success.
 */
using UnityEngine;


using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace TELRATO
{
    [Category("★ TELRATO Tutorial")]
    public class AllowInstruction : ActionTask
    {
        /// <summary>
        /// Only None is assigned in the code here: the Complete step writes it back to the UI
        /// message as the instruction finishes.
        /// </summary>
        public enum eConditionType { None = 0, WeaponEquipped, SkillEquipped, HelicopterOnBoard }
        
        public enum eStep
        {
            Init        = 0,
            Update      = 1,
            Complete    = 2,
        }
        public enum eSubStep
        {
            None        = 0,
            Init        = 1,
            Update      = 2,
            Complete    = 3,
        }

        protected TutorialMessageUI             _uiMessage;

        protected InstructionDataEx             _curInstruction;
        protected SubInstructionData            _curSubInstruction;
        protected SubInstructionTable           _subInstructionTable;
        protected AllowInstruction.eStep        _eCurStep = AllowInstruction.eStep.Init;
        protected AllowInstruction.eSubStep     _eCurStepUI = AllowInstruction.eSubStep.Init;

        /// <summary>
        /// Position of the next entry to read in InstructionSubDataList. Because of the
        /// post-increment, it sits one past the entry on screen.
        /// </summary>
        protected int _curSubIndex                  = 0;
        protected float _instructionElapsedTime     = 0f;
        protected float _emphasizeAppearElapsedTime = 0f;
        protected float _emphasizeDisappearElapsedTime = 0f;
        /// <summary>
        /// Selects which emphasis timer advances. Sub-step Init does not reset it, so its phase
        /// carries over from one caption to the next.
        /// </summary>
        protected bool _bToggle = false;

        /// <summary>
        /// Runs each time the action starts. _curInstruction is not touched here because the
        /// Complete step has already cleared it to null.
        /// </summary>
        protected override void OnExecute()
        {
            _uiMessage = TutorialMessageUI._instance;
            _subInstructionTable    = Singleton<TableManager>.instance.subInstructionTable;
            _eCurStep               = AllowInstruction.eStep.Init;
            _curSubIndex            = 0;
        }

        protected override void OnUpdate()
        {
            if ( _curInstruction == null )
            {
                // If the fetched list is empty, NextSubInstructionIndex moves straight to
                // eStep.Complete, and the action ends on the next frame without showing any
                // caption.
                _curInstruction = _uiMessage.GetInstructionData();
                NextSubInstructionIndex();
            }
            else
            {
                switch(_eCurStep)
                {
                    case eStep.Init:
                    {
                        // Init only spends one frame. Captions start being driven from the
                        // following frame on.
                        _eCurStep = AllowInstruction.eStep.Update;
                        break;
                    }
                    case eStep.Update:
                    {
                        OnUpdateUI();
                        break;
                    }
                    // Clearing _curInstruction makes the next run fetch again; that run starts
                    // from the first sub-step.
                    case eStep.Complete:
                    {
                        _uiMessage.ConditionType    = AllowInstruction.eConditionType.None;
                        _curInstruction             = null;
                        EndAction(true);
                        break;
                    }
                }

            }
        }

        private void OnUpdateUI()
        {   
            switch(_eCurStepUI)
            {
                case eSubStep.Init:
                {
                    _instructionElapsedTime = 0f;
                    _emphasizeAppearElapsedTime = 0f;
                    _emphasizeDisappearElapsedTime = 0f;

                    // The caption is resolved through the language table by CaptionIndex. The
                    // timers are zeroed just before this so each caption starts its timing fresh.
                    string captionText  = Singleton<TableManager>.instance.language.GetLanguage(_curSubInstruction.CaptionIndex);
                    TutorialMessageUI._instance.SetText(captionText);
                    TutorialMessageUI._instance.SetActive(true);

                    _eCurStepUI = eSubStep.Update;
                    break;
                }
                case eSubStep.Update:
                {
                    _instructionElapsedTime += Time.deltaTime;
                    // The two phases alternate, each timed by its own counter. For example, with
                    // an appear duration of 0.5 and a disappear duration of 0.3, the flag flips on
                    // the first frame past 0.3 s and again on the first frame past 0.5 s after
                    // that.
                    if ( _bToggle)
                    {
                        _emphasizeAppearElapsedTime += Time.deltaTime;
                        if ( _emphasizeAppearElapsedTime > _curSubInstruction.EmphasizeAppearDuration)
                        {
                            _emphasizeAppearElapsedTime = 0f;
                            _emphasizeDisappearElapsedTime = 0f;

                            _bToggle = !_bToggle;
                        }
                    }
                    else
                    {
                        _emphasizeDisappearElapsedTime += Time.deltaTime;
                        if (_emphasizeDisappearElapsedTime > _curSubInstruction.EmphasizeDisappearDuration)
                        {
                            _emphasizeAppearElapsedTime = 0f;
                            _emphasizeDisappearElapsedTime = 0f;

                            _bToggle = !_bToggle;
                        }
                    }    

                    // Uses a strict comparison. With InstructionTime 3, the caption hides on the
                    // first frame whose running total exceeds 3 seconds. With 0, it hides on the
                    // first Update frame.
                    if ( _curSubInstruction.InstructionTime < _instructionElapsedTime )
                    {
                        _uiMessage.SetActive(false);

                        _instructionElapsedTime = 0f;
                        _emphasizeAppearElapsedTime = 0f;
                        _emphasizeDisappearElapsedTime = 0f;

                        _eCurStepUI = eSubStep.Complete;
                    }

                    break;
                }
                case eSubStep.Complete:
                {
                    // Advancing here sets the sub-step back to Init for the next entry, or to None
                    // with eStep.Complete when none remain.
                    TutorialMessageUI._instance.SetActive(false);
                    NextSubInstructionIndex();
                    break;
                }
            
            }
        }

        private void NextSubInstructionIndex()
        {
            // Once the index passes the last entry, the UI state becomes None and the step
            // moves to eStep.Complete.
            if ( _curSubIndex > _curInstruction.InstructionSubDataList.Count-1 )
            {
                _eCurStepUI = AllowInstruction.eSubStep.None;
                _eCurStep = AllowInstruction.eStep.Complete;
                return;
            }

            // Trace for a list of two entries: Count-1 is 1. Index 0 loads the first entry and
            // becomes 1. Index 1 loads the second and becomes 2. Then 2 > 1 ends the instruction.
            int index = _curInstruction.InstructionSubDataList[_curSubIndex++];
            _curSubInstruction = _subInstructionTable.FindData(index);
            _eCurStepUI = AllowInstruction.eSubStep.Init;
        }
    }
}
