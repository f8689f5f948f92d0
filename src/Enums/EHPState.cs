namespace TELRATO
{
    /// <summary>
    /// Damage steps of the hull HUD.
    /// </summary>
    public enum EHPState
    {
        None,
        State_Step1,
        State_Step2,
        State_Play,
    }
}
