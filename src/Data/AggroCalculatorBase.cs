namespace TELRATO
{
    /// <summary>
    /// What AIAgent asks of its aggro calculator (AggroManagedCalc).
    /// </summary>
    public interface AggroCalculatorBase
    {
        void Init(AIAgent agent);
        void Release();
        void UpdateAggro();
        void OnDamagedFrom(Unit actor, float damage);
        void OnTargetedFrom(Unit actor);
        void OnEnemyContact(Unit enemy);
    }
}
