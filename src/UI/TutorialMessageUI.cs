/*
 * Shows tutorial captions and picks which instruction to present when a condition fires.
 * CheckCondition scans the instruction-condition table for entries matching the given type and
 * argument. It resolves their instruction indices through a cache of InstructionDataEx objects
 * built on demand from the instruction table. It keeps the highest-priority instruction whose
 * NextShowTime has passed and starts that instruction's cool-down. The pick stays in
 * _instructionData, and a non-None ConditionType blocks any further pick until it is set back.
 * _instance is set on Awake and cleared on destroy only while it still points to this copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TELRATO
{
    /// <summary>
    /// Caption box of the tutorial scenes, and the holder of the instruction that the last met
    /// condition picked for AllowInstruction.
    /// </summary>
    public class TutorialMessageUI : MonoBehaviour
    {
        public static TutorialMessageUI _instance = null;

        public GameObject _root;
        public Text _text;

        private InstructionDataEx _instructionData = null;
        /// <summary>
        /// Keyed by instruction index. The cached objects carry NextShowTime from one check to the
        /// next, which is how cool-downs persist across calls.
        /// </summary>
        private Dictionary<int, InstructionDataEx> _instructions = new Dictionary<int, InstructionDataEx>();

        /// <summary>
        /// Condition of the instruction being shown; None once AllowInstruction has finished it.
        /// </summary>
        public AllowInstruction.eConditionType ConditionType { get; set; }

        void Awake()
        {
            _instance = this;
            // Starts with no instruction in progress, so the first CheckCondition is free to pick
            // one.
            ConditionType = AllowInstruction.eConditionType.None;
        }

        void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public void SetActive(bool active)
        {
            // Falls back to this component's own object when _root is unset, and calls SetActive
            // only when the state actually changes.
            GameObject root = (_root != null) ? _root : gameObject;
            if (root.activeSelf != active)
            {
                root.SetActive(active);
            }
        }

        public void SetText(string text)
        {
            if (_text != null)
            {
                _text.text = text;
            }
        }

        public void SetState(ETutorialState state, int stringIndex)
        {
            // The caption text is looked up in the language table by stringIndex.
            SetText(Singleton<TableManager>.instance.language.GetLanguage(stringIndex));
        }

        public InstructionDataEx GetInstructionData()
        {
            return _instructionData;
        }

        /// <summary>
        /// Among the instructions of the conditions of this type and argument, takes the one of
        /// highest priority whose cool-down has passed. Nothing changes while an instruction is
        /// still being shown.
        /// </summary>
        public void CheckCondition(AllowInstruction.eConditionType conditionType, int argument)
        {
            if (ConditionType != AllowInstruction.eConditionType.None)
            {
                return;
            }

            InstructionDataEx best = null;
            var conditions = Singleton<TableManager>.instance.instructionConditionTable.GetEnumerator();
            while (conditions.MoveNext())
            {
                InstructionConditionsData condition = conditions.Current.Value;
                if (condition.eConditionType != conditionType || condition.Argument != argument)
                {
                    continue;
                }

                for (int i = 0; i < condition.InstructionList.Count; ++i)
                {
                    InstructionDataEx data = GetInstruction(condition.InstructionList[i]);
                    // Skips indices that are missing from the instruction table and instructions
                    // still in their cool-down.
                    if (data == null || data.NextShowTime > Time.time)
                    {
                        continue;
                    }
                    // The comparison is strict, so ties keep the first one found in the table's
                    // enumeration order; for priorities 3, 5, 5 the first 5 wins.
                    if (best == null || data.Priority > best.Priority)
                    {
                        best = data;
                    }
                }
            }

            // With nothing eligible, no state changes and ConditionType stays None.
            if (best == null)
            {
                return;
            }

            // For example, at Time.time 100 with a cool-down of 30, this instruction cannot be
            // picked again before 130.
            best.NextShowTime = Time.time + best.InstructionCoolDownTime;
            _instructionData = best;
            ConditionType = conditionType;
        }

        private InstructionDataEx GetInstruction(int index)
        {
            InstructionDataEx data = null;
            if (_instructions.TryGetValue(index, out data))
            {
                return data;
            }

            InstructionData tableData = Singleton<TableManager>.instance.instructionTable.FindData(index);
            if (tableData == null)
            {
                return null;
            }

            data = new InstructionDataEx(tableData);
            // Only entries found in the table are cached, so a missing index is looked up again on
            // every check.
            _instructions.Add(index, data);
            return data;
        }
    }
}
