/*
 * Turns SFML window events from the keyboard, mouse and joysticks into a state for each command
 * that game code polls. A fixed table maps each Command to a key, mouse button, joystick button or
 * POV axis direction, together with the player and controller it belongs to. Event handlers set
 * the held state and the one-frame Down and Up flags, and Update clears those flags and moves the
 * cursor with the analog sticks. Initialize must run once before polling, and
 * InitPlayerControllerInput then reassigns controllers to players from GameSettings.TwoPlayers.
 */
using SFML.Graphics;
using SFML.Window;
using SFML.System;
using System;
using System.Collections.Generic;

using JoystickAxis = SFML.Window.Joystick.Axis;

public class InputManager
{
    private static InputManager? _instance;
    public static InputManager Instance
    {
        get => _instance ?? (_instance = new InputManager());
    }
    /// <summary>
    /// These are read from joystick slots 0 and 1 only in Initialize, and Update does not refresh
    /// them.
    /// </summary>
    public bool ControllerOneConnected { get; private set; }
    public bool ControllerTwoConnected { get; private set; }
    /// <summary>
    /// Becomes true on any event from joystick 0 and stays true through events from other
    /// joysticks. Only a keyboard event sets it back to false.
    /// </summary>
    public bool IsControllerOneInput { get; private set; }
    public Vector2f MousePosition { get; private set; }

    /// <summary>
    /// Holds whether each command is held down. The next two dictionaries are edge flags, set on a
    /// change of state and cleared by Update.
    /// </summary>
    private readonly Dictionary<Command, bool> _pressedCommand = new Dictionary<Command, bool>();
    private readonly Dictionary<Command, bool> _commandUpThisFrame = new Dictionary<Command, bool>();
    private readonly Dictionary<Command, bool> _commandDownThisFrame = new Dictionary<Command, bool>();
    /// <summary>
    /// P1 entries start on ControllerId.None and P2 entries on ControllerId.One until
    /// InitPlayerControllerInput changes them. Direction is compared for exact equality with the
    /// event's POV position, so only a full press to ±100 triggers the command.
    /// </summary>
    private readonly Dictionary<Command, InputType> _commands = new Dictionary<Command, InputType>()
    {
        {
            Command.LUpP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.W,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovY,
                    Direction = 100f
                }
            }
        },
        {
            Command.LLeftP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.A,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovX,
                    Direction = -100f
                }
            }
        },
        {
            Command.LDownP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.S,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovY,
                    Direction = -100f
                }
            }
        },
        {
            Command.LRightP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.D,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovX,
                    Direction = 100f
                }
            }
        },
        {
            Command.RUpP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.Up,
                Button = XBoxButton.Y
            }
        },
        {
            Command.RDownP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.Down,
                Button = XBoxButton.A
            }
        },
        {
            Command.RLeftP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.Left,
                Button = XBoxButton.X
            }
        },
        {
            Command.RRightP1, new InputType()
            {
                PlayerType = PlayerNumber.One,
                ControllerId = ControllerId.None,
                Key = Keyboard.Key.Right,
                Button = XBoxButton.B
            }
        },
        {
            Command.LUpP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovY,
                    Direction = 100f
                }
            }
        },
        {
            Command.LLeftP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovX,
                    Direction = -100f
                }
            }
        },
        {
            Command.LDownP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovY,
                    Direction = -100f
                }
            }
        },
        {
            Command.LRightP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                ControlPad = new ControlPad()
                {
                    Axis = JoystickAxis.PovX,
                    Direction = 100f
                }
            }
        },
        {
            Command.RUpP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                Button = XBoxButton.Y
            }
        },
        {
            Command.RDownP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                Button = XBoxButton.A
            }
        },
        {
            Command.RLeftP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                Button = XBoxButton.X
            }
        },
        {
            Command.RRightP2, new InputType()
            {
                PlayerType = PlayerNumber.Two,
                ControllerId = ControllerId.One,
                Button = XBoxButton.B
            }
        },
        {
            Command.Start, new InputType()
            {
                Key = Keyboard.Key.Escape,
                Button = XBoxButton.Start
            }
        },
        {
            Command.MouseLeftClick, new InputType()
            {
                MouseButton = Mouse.Button.Left,
                Button = XBoxButton.A
            }
        },
        {
            Command.Space, new InputType()
            {
                Key = Keyboard.Key.Space
            }
        },
        {
            Command.Enter, new InputType()
            {
                Key = Keyboard.Key.Enter
            }
        },
        {
            Command.VolumeDown, new InputType()
            {
                Key = Keyboard.Key.Num1
            }
        },
        {
            Command.VolumeUp, new InputType()
            {
                Key = Keyboard.Key.Num2
            }
        }
    };

    private InputManager() { }

    /// <summary>
    /// Subscribes the handlers and fills all three state dictionaries with every command set to
    /// false. Calling it a second time would throw on the duplicate keys passed to Add, and would
    /// subscribe each handler twice.
    /// </summary>
    public void Initialize(RenderWindow window)
    {
        window.KeyPressed += OnKeyPressed;
        window.KeyReleased += OnKeyReleased;
        window.JoystickButtonPressed += OnButtonPressed;
        window.JoystickButtonReleased += OnButtonReleased;
        window.JoystickMoved += OnJoystickMoved;
        window.MouseButtonPressed += OnMouseButtonPressed;
        window.MouseButtonReleased += OnMousButtonReleased;
        window.MouseMoved += OnMouseMoved;

        foreach(KeyValuePair<Command, InputType> pair in _commands)
        {
            _pressedCommand.Add(pair.Key,false);
            _commandUpThisFrame.Add(pair.Key,false);
            _commandDownThisFrame.Add(pair.Key,false);
        }

        // Refreshes SFML's joystick state so that IsConnected reports the controllers attached
        // right now.
        Joystick.Update();
        ControllerOneConnected = Joystick.IsConnected(0);
        ControllerTwoConnected = Joystick.IsConnected(1);
    }

    /// <summary>
    /// Clears every Down and Up flag, so each flag stays true from the event that set it until the
    /// next Update. The held state in _pressedCommand is kept.
    /// </summary>
    public void Update(float deltaTime)
    {
        Joystick.Update();
        // Only moves the cursor and does not touch any command state.
        MoveMouse(deltaTime);
       
        foreach(KeyValuePair<Command, bool> pair in _commandUpThisFrame)
        {
            _commandUpThisFrame[pair.Key] = false;
        }

        foreach(KeyValuePair<Command, bool> pair in _commandDownThisFrame)
        {
            _commandDownThisFrame[pair.Key] = false;
        }
    }

    /// <summary>
    /// Sets each command's ControllerId from its PlayerType. Start and MouseLeftClick are skipped
    /// because the button handlers accept them from any joystick. Example: with two players and
    /// controller two connected, player one gets One and player two gets Two. With two players and
    /// only one controller, player one gets None and player two gets One. With one player and
    /// controller one connected, player one gets One and player two gets None.
    /// </summary>
    public void InitPlayerControllerInput()
    {
        foreach(KeyValuePair<Command, InputType> pair in _commands)
        {
            if (pair.Key == Command.Start || pair.Key == Command.MouseLeftClick) continue;
            if (GameSettings.TwoPlayers && ControllerTwoConnected)
                ChangeControllerId(ControllerId.One, ControllerId.Two, pair.Value);
            else if (GameSettings.TwoPlayers && !ControllerTwoConnected)
                ChangeControllerId(ControllerId.None,ControllerId.One,pair.Value);
            else if (!GameSettings.TwoPlayers && ControllerOneConnected)
                ChangeControllerId(ControllerId.One,ControllerId.None,pair.Value);
            else
                ChangeControllerId(ControllerId.None,ControllerId.None,pair.Value);
        }    
    }

    /// <summary>
    /// Before Initialize the dictionaries are empty, so every query logs an error and returns false
    /// instead of throwing.
    /// </summary>
    public bool GetCommandDown(Command command)
    {
        if (!_commandDownThisFrame.ContainsKey(command))
        {
            Logger.LogError(new ArgumentException($"Command \"{command}\" is not registrated."));
            return false;
        }
        return _commandDownThisFrame[command];
    }

    public bool GetCommandUp(Command command)
    {
        if (!_commandUpThisFrame.ContainsKey(command))
        {
            Logger.LogError(new ArgumentException($"Command \"{command}\" is not registrated."));
            return false;
        }
        return _commandUpThisFrame[command]; 
    }

    public bool GetCommandPressed(Command command)
    {
        if (!_pressedCommand.ContainsKey(command))
        {
            Logger.LogError(new ArgumentException($"Command \"{command}\" is not registrated."));
            return false;
        }
        return _pressedCommand[command]; 
    }

    private void OnKeyReleased(object? sender, KeyEventArgs e)
    {
        IsControllerOneInput = false;
        foreach (var pair in _commands)
        {
            if (pair.Value.Key == e.Code)
            {
                HandleReleased(pair.Key);
            }
        }
    }
    
    /// <summary>
    /// Key events ignore PlayerType and ControllerId, so the keyboard drives its commands whatever
    /// controllers are assigned.
    /// </summary>
    private void OnKeyPressed(object? sender, KeyEventArgs e)
    {
        IsControllerOneInput = false;
        foreach (var pair in _commands)
        {
            if (pair.Value.Key == e.Code)
            {
                HandlePressed(pair.Key);
            }
        }
    }

    /// <summary>
    /// A command is pressed only when the axis, the exact direction and the controller id cast from
    /// the event's joystick id all match. A centred axis at 0 releases the commands for both
    /// directions on that axis for that controller, and HandleReleased ignores any that were not
    /// held.
    /// </summary>
    private void OnJoystickMoved(object? sender, JoystickMoveEventArgs e)
    {
        IsControllerOneInput = e.JoystickId == 0 || IsControllerOneInput;
        foreach (var pair in _commands)
        {
            if (pair.Value.ControlPad?.Axis == e.Axis && pair.Value.ControlPad?.Direction == e.Position
            && pair.Value.ControllerId == (ControllerId)e.JoystickId)
            {
                HandlePressed(pair.Key);
            }
            else if (pair.Value.ControlPad?.Axis == e.Axis && e.Position == 0.0f
            && pair.Value.ControllerId == (ControllerId)e.JoystickId)
            {
                HandleReleased(pair.Key);
            }
        }
    }

    private void OnButtonPressed(object? sender, JoystickButtonEventArgs e)
    {
        IsControllerOneInput = e.JoystickId == 0 || IsControllerOneInput;
        foreach (var pair in _commands)
        {
            // Ordinary button commands need the matching controller, while the else branch accepts
            // Start and MouseLeftClick from any joystick. Several commands share a button; for
            // example A maps to RDownP1, RDownP2 and MouseLeftClick, so one press can set more
            // than one command.
            if (pair.Value.Button == (XBoxButton)e.Button 
            && pair.Value.ControllerId == (ControllerId)e.JoystickId)
            {
                HandlePressed(pair.Key);
            }
            else if ((pair.Key == Command.Start || pair.Key == Command.MouseLeftClick)
            && pair.Value.Button == (XBoxButton)e.Button)
            {
                HandlePressed(pair.Key);
            }
        }
    }

    /// <summary>
    /// Mirrors OnButtonPressed, so the command a press set is the one that gets released.
    /// </summary>
    private void OnButtonReleased(object? sender, JoystickButtonEventArgs e)
    {
        IsControllerOneInput = e.JoystickId == 0 || IsControllerOneInput;
        foreach (var pair in _commands)
        {
            if (pair.Value.Button == (XBoxButton)e.Button 
            && pair.Value.ControllerId == (ControllerId)e.JoystickId)
            {
                HandleReleased(pair.Key);
            }
            else if ((pair.Key == Command.Start || pair.Key == Command.MouseLeftClick)
            && pair.Value.Button == (XBoxButton)e.Button)
            {
                HandleReleased(pair.Key);
            }
        }
    }

    private void OnMouseButtonPressed(object? sender, MouseButtonEventArgs e)
    {
        foreach (var pair in _commands)
        {
            if (pair.Value.MouseButton == e.Button)
            {
                HandlePressed(pair.Key);
            }
        }
    }
    private void OnMousButtonReleased(object? sender, MouseButtonEventArgs e)
    {
        foreach (var pair in _commands)
        {
            if (pair.Value.MouseButton == e.Button)
            {
                HandleReleased(pair.Key);
            }
        }
    }
    private void OnMouseMoved(object? sender, MouseMoveEventArgs e)
    {
        // This is the position within the window taken from the event, while MoveMouse works in
        // desktop coordinates through Mouse.GetPosition() without a window.
        MousePosition = new Vector2f(e.X,e.Y);
    }

    /// <summary>
    /// The Down flag is set only when the command goes from not held to held, so repeated key or
    /// joystick events while it is held do not set Down again.
    /// </summary>
    private void HandlePressed(Command command)
    {
        if (!_pressedCommand.ContainsKey(command)) return;
        if (!_pressedCommand[command])
        {
            _commandDownThisFrame[command] = true;
            _pressedCommand[command] = true;
        }
    }

    /// <summary>
    /// Up is set only if the command was held, so a release without an earlier press changes
    /// nothing.
    /// </summary>
    private void HandleReleased(Command command)
    {
        if (!_pressedCommand.ContainsKey(command)) return;   
        if (_pressedCommand[command])
        {
            _commandUpThisFrame[command] = true;
            _pressedCommand[command] = false;
        }
    }

    /// <summary>
    /// Example: a stick X position of 100 with a deltaTime of 0.016 moves the cursor 100 × 0.016 ×
    /// 10 = 16 pixels. The int cast drops the fraction, so at that frame time a stick value under
    /// 6.25 moves nothing. Controller two's stick moves the same cursor, but only if it was
    /// connected at Initialize.
    /// </summary>
    private void MoveMouse(float deltaTime)
    {
        Vector2i mousePos = Mouse.GetPosition();
        mousePos.X += (int)(Joystick.GetAxisPosition(0,JoystickAxis.X) * deltaTime * 10f);
        mousePos.Y += (int)(Joystick.GetAxisPosition(0,JoystickAxis.Y) * deltaTime * 10f);
        if (ControllerTwoConnected)
        {
            mousePos.X += (int)(Joystick.GetAxisPosition(1,JoystickAxis.X) * deltaTime * 10f);
            mousePos.Y += (int)(Joystick.GetAxisPosition(1,JoystickAxis.Y) * deltaTime * 10f);
        }
        Mouse.SetPosition(mousePos);
    }

    private void ChangeControllerId(ControllerId p1, ControllerId p2, InputType inputType)
    {
        // Entries that never set PlayerType also hold One, the default, and are treated the same.
        if(inputType.PlayerType == PlayerNumber.One) inputType.ControllerId = p1;
        if(inputType.PlayerType == PlayerNumber.Two) inputType.ControllerId = p2;
    }

}
