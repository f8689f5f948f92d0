namespace TELRATO.Input
{
    /// <summary>
    /// Every input command. Command.Base registers every value except None, and the fire and
    /// weapon-replacement commands are reached by adding an offset to their first member.
    /// </summary>
    public enum ECommand
    {
        None = 0,
        NONE = None,

        // UI
        Ok,
        Back,
        Help,
        Option,
        UIClick,
        UIDownUp,
        UIPageUp,
        UIPageDown,
        UIPageSlideX,
        UIPageSlideY,
        UISwipeX,
        UISwipeY,

        // Gunship
        MoveForward,
        MoveBackward,
        MoveRight,
        MoveUp,
        Boost,
        RotateX,
        RotateY,

        ActiveSkill,
        Fire,

        // One per normal-fire weapon: CommandManager binds weapon k to Fire1 + k.
        Fire1 = 100,
        Fire2,
        Fire3,
        Fire4,
        Fire5,

        // Daydream v2: weapon k is selected by WeaponReplacement + k.
        WeaponReplacement,
        WeaponReplacement1 = WeaponReplacement,
        WeaponReplacement2,
        WeaponReplacement3,
    }
}
