namespace TELRATO.Input.Device
{
    /// <summary>
    /// Input device kind. The value is also the saved controllerMode, where 0 means none chosen.
    /// </summary>
    public enum EType
    {
        None = 0,
        StandAlone = 1,
        Mobile = 2,
        Touch = 3,
        SamsumgGamePad = 4,
        PSGamePad = 5,
        XBoxGamePad = 6,
        SteelSeries = 7,
        Daydream = 8,
        Daydream_v2 = 9,
    }

    /// <summary>
    /// How a value set from the UI is held: Down keeps it every frame until Up, Up releases it,
    /// None applies it for the current frame only.
    /// </summary>
    public enum EButtonStatus
    {
        None,
        Down,
        Up,
    }

    public enum DaydreamButton
    {
        App,
        Click,
        Touchpad,
    }

    /// <summary>
    /// Touchpad sector. None (also written NONE) is the centre, and on a mapping means any area.
    /// </summary>
    public enum DaydreamTouchArea
    {
        None = 0,
        NONE = None,
        Up,
        Down,
        Left,
        Right,
    }

    public enum DaydreamAxis
    {
        GvrAxis_X,
        GvrAxis_Z,
    }

    /// <summary>
    /// Gestures before Tmp_UpDown are discrete swipes; those after it are continuous values.
    /// </summary>
    public enum DaydreamGesture
    {
        Swipe_Ready = 0,
        Swipe_Left,
        Swipe_Right,
        Swipe_Up,
        Swipe_Down,

        Tmp_UpDown,

        Swipe_UpDown,
        Swipe_LeftRight,
        Swipe_X,
        Swipe_Y,
    }

    /// <summary>
    /// Joystick button number, as used in the "joystick N button B" key names.
    /// </summary>
    public enum GamepadButton
    {
        Button_0 = 0,
        Button_1,
        Button_2,
        Button_3,
        Button_4,
        Button_5,
        Button_6,
        Button_7,
        Button_8,
        Button_9,
        Button_10,
        Button_11,
        Button_12,
        Button_13,
        Button_14,
        Button_15,
        Button_16,
        Button_17,
        Button_18,
        Button_19,
    }

    /// <summary>
    /// Joystick axis number, as used in the axis names of the input settings.
    /// </summary>
    public enum GamepadAxis
    {
        Axis_0 = 0,
        Axis_1,
        Axis_2,
        Axis_3,
        Axis_4,
        Axis_5,
        Axis_6,
        Axis_7,
        Axis_8,
        Axis_9,
    }
}
