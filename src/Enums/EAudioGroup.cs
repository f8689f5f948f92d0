namespace TELRATO
{
    /// <summary>
    /// Mixer groups, in the order FindMatchingGroups("Master") returns the groups of
    /// the mixer: SoundManager indexes _audioMixerGroup by (int)EAudioGroup.
    /// </summary>
    public enum EAudioGroup
    {
        Master,
        Music,
        Sound,
        Player,
        PlayerRotor,
        PlayerBooster,
        PlayerWeaponFire,
        PlayerWeaponHit,
        PlayerEnvHit,
        PlayerState,
        PlayerDeathAlarm,
        Unit,
        UnitState,
        UnitWeaponFire,
        UnitWeaponHit,
        EnemyWeaponHit,
        MonsterWeaponHit,
        MonsterWeaponExplosion,
        UI,
        EffPitchShifter,
        EffHighPassFilter,
    }
}
