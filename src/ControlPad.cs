/*
 * InputType describes a single binding for a player and controller: a key, an Xbox button, a
 * joystick axis with a direction, or a mouse button.
 */
using SFML.Window;

public class InputType
{
    public PlayerNumber PlayerType { get; set; }

    public ControllerId ControllerId { get; set; }

    public Keyboard.Key? Key { get; set; }

    public XBoxButton? Button { get; set; }

    public ControlPad? ControlPad { get; set; }

    public Mouse.Button? MouseButton { get; set; }
}

public struct ControlPad
{
    public Joystick.Axis? Axis { get; set; }

    public float Direction { get; set; }
}
