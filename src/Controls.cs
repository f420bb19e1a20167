/// <summary>
/// Gamepad buttons and axes. The names must match the Input manager entries that GamepadState reads,
/// and LT and RT stay at button indices 6 and 7, which GamepadState fills from their axes.
/// </summary>
public static class Controls
{
    public enum Button
    {
        A,
        B,
        X,
        Y,
        LB,
        RB,
        LT,
        RT,
        BackButton,
        StartButton,
        LStick,
        RStick
    }

    public enum Axis
    {
        Horizontal,
        Vertical,
        RStickX,
        RStickY,
        DPadX,
        DPadY,
        LT,
        RT
    }
}
