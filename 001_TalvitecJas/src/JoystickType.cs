/// <summary>
/// Lists three joystick modes: fixed, floating and dynamic.
/// </summary>
public enum JoystickType
{
    Fixed,
    Floating,
    Dynamic
}
