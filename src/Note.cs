/*
 * One falling note, tied to a command picked at random from its lane's set, which decides which
 * frame of the key sheet it shows. It stays hidden until the lane sets IsVisible, and a hidden
 * note neither draws nor collides. Update re-applies the frame and copies Position to the sprite.
 * Radius and collision come from the sprite's scaled bounds.
 */
using SFML.Graphics;
using SFML.System;
public class Note : GameObject
{
    /// <summary>
    /// Size of one square frame in texture pixels; half of it centres the sprite on Position.
    /// </summary>
    private int _spriteDiameter = 64;
    private Sprite _noteSprite;
    private Random _random = new Random();
    private Command _command;
    private Command[] _possibleComands;
    private AssetManager _assetManager = AssetManager.Instance;

    public bool IsVisible { get; set; }

    public Note(Command[] possibleComands, Vector2f scale)
    {
        Scale = scale;
        IsVisible = false;
        _possibleComands = possibleComands;
        _noteSprite = new Sprite(_assetManager.GetTexture("KeySheet.png"));
        _noteSprite.Origin = new Vector2f(_spriteDiameter / 2, _spriteDiameter / 2);
        _noteSprite.Scale = Scale;
        SetRandomKey();
    }

    public override void Update(float deltaTime)
    {
        SetTexture();
        _noteSprite.Position = Position;
    }

    public override void Draw(RenderWindow window)
    {
        if (IsVisible)
        {
            window.Draw(_noteSprite);
        }
    }

    public void SetTexture()
    {
        // The frame depends only on the fixed command, so this produces the same rectangle every
        // frame.
        _noteSprite.TextureRect = GetIntRectPosition(_command);
    }

    public bool CorrectCommandPressed(Command command)
    {
        return command == _command;
    }

    public float GetNoteRadius()
    {
        // Half the scaled frame height; with a scale of 2 a 64 frame gives a radius of 64.
        return _noteSprite.GetGlobalBounds().Height / 2;
    }

    public bool CheckCollision(FloatRect collider)
    {
        if (IsVisible)
        {
            // Hidden notes never collide, so a note that has been rated cannot be rated again.
            return _noteSprite.GetGlobalBounds().Intersects(collider);
        }
        return false;
    }

    private IntRect GetIntRectPosition(Command command)
    {
        // All sixteen commands use the second row of the sheet, with columns by direction: Left 0,
        // Down 1, Right 2, Up 3. Lane side and player do not change the frame; RDownP2, for
        // example, gives (64, 64, 64, 64). Any other command throws, including during
        // construction.
        return command switch
        {
            Command.LUpP1 => new IntRect(_spriteDiameter * 3, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LLeftP1 => new IntRect(0, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LDownP1 => new IntRect(_spriteDiameter, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LRightP1 => new IntRect(_spriteDiameter * 2, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RUpP1 => new IntRect(_spriteDiameter * 3, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RLeftP1 => new IntRect(0, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RDownP1 => new IntRect(_spriteDiameter, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RRightP1 => new IntRect(_spriteDiameter * 2, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LUpP2 => new IntRect(_spriteDiameter * 3, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LLeftP2 => new IntRect(0, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LDownP2 => new IntRect(_spriteDiameter, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.LRightP2 => new IntRect(_spriteDiameter * 2, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RUpP2 => new IntRect(_spriteDiameter * 3, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RLeftP2 => new IntRect(0, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RDownP2 => new IntRect(_spriteDiameter, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            Command.RRightP2 => new IntRect(_spriteDiameter * 2, _spriteDiameter, _spriteDiameter, _spriteDiameter),
            _ => throw new ArgumentException("Key not registred"),
        };
    }

    private void SetRandomKey()
    {
        // Next returns an index from 0 to Length minus 1; an empty command set makes the indexing
        // throw.
        int index = _random.Next(_possibleComands.Length);
        _command = _possibleComands[index];
        _noteSprite.TextureRect = GetIntRectPosition(_command);
    }
}
