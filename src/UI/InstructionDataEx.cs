namespace TELRATO
{
    /// <summary>
    /// Instruction table row with the time it may be shown again.
    /// </summary>
    public class InstructionDataEx : InstructionData
    {
        public float NextShowTime = 0f;

        public InstructionDataEx(InstructionData data)
        {
            Index = data.Index;
            InstructionType = data.InstructionType;
            Priority = data.Priority;
            InstructionSubDataList = data.InstructionSubDataList;
            InstructionCoolDownTime = data.InstructionCoolDownTime;
        }
    }
}
