// Stand-in for Joystick Pack's FixedJoystick: a joystick whose background stays where it was placed.
public class FixedJoystick : Joystick
{
}
