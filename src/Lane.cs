/*
 * Notes start above the hitbox at distances proportional to their beat times and move down at one
 * fixed speed. Each therefore reaches the hitbox centre when its beat time has elapsed. Each
 * Update clears LastHit, then moves every note and reveals it once it is inside the lane band.
 * Next it rates a key press on a note touching the hitbox, or records a miss for a note that has
 * passed.
 */
using SFML.Graphics;
using SFML.System;
/// <summary>
/// A scrolling column of notes that fall onto a hitbox. Each frame it reports at most one rating,
/// that of the last note rated.
/// </summary>
public class Lane : GameObject
{
    private const int SHOWN_BEATS = 5;

    private InputManager _inputManager = InputManager.Instance;
    private AssetManager _assetManager = AssetManager.Instance;
    private Sprite _hitboxSprite = new Sprite();

    private List<Note> _notes;
    private Command[] _possibleComands;

    private float _noteSpeed;
    private float _perfectTolerance = 0.075f;

    public HitType LastHit { get; private set; }

    public Lane(Vector2f position, Vector2f scale, Command[] possibleComands, float laneHeight, float[] rythmList, float beatDiff, bool isRight = false)
    {
        Position = position;
        Scale = scale;
        _notes = new List<Note>();

        // The hitbox and speed must be set before InitNotes, because note start positions depend
        // on both.
        InitHitbox(laneHeight, isRight);
        _possibleComands = possibleComands;
        // The lane height spans five of the shortest beat gaps. With a height of 500 and a gap of
        // 0.5 the speed is 200 per second, so a note at beat 2.0 starts 400 above the hitbox
        // centre.
        _noteSpeed = laneHeight / (SHOWN_BEATS * beatDiff);

        InitNotes(rythmList);
    }

    public override void Update(float deltaTime)
    {
        LastHit = HitType.None;
        for (int i = 0; i < _notes.Count; i++)
        {
            _notes[i].Position = new Vector2f(_notes[i].Position.X, _notes[i].Position.Y + deltaTime * _noteSpeed);
            // Notes start hidden and are shown only while their centre lies between the lane top
            // plus a radius and the hitbox top minus a radius. Nothing else in this method hides
            // them again.
            if (_notes[i].Position.Y > Position.Y + _notes[i].GetNoteRadius() && _notes[i].Position.Y < _hitboxSprite.GetGlobalBounds().Top - _notes[i].GetNoteRadius())
            {
                _notes[i].IsVisible = true;
            }
            // CheckHit runs before note.Update copies the new Position to the sprite. Collision
            // therefore uses the sprite's previous position, while timing and misses use the new
            // Position.
            CheckHit(_notes[i]);
            _notes[i].Update(deltaTime);
        }
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_hitboxSprite);
        for (int i = 0; i < _notes.Count; i++)
        {
            _notes[i].Draw(window);
        }
    }

    private void InitNotes(float[] rythmList)
    {
        for (int i = 0; i < rythmList.Length; i++)
        {
            Note note = new Note(_possibleComands, Scale);
            note.Position = new Vector2f(Position.X, _hitboxSprite.Position.Y - _noteSpeed * rythmList[i]);
            _notes.Add(note);
        }
    }

    private void InitHitbox(float laneHeight, bool isRight)
    {
        var texture = _assetManager.GetTexture("ShoeSole.png");
        // The shoe texture holds two halves; the right lane uses the right half.
        _hitboxSprite = new Sprite(texture, new IntRect(isRight ? (int)texture.Size.X / 2 : 0, 0, (int)texture.Size.X / 2, (int)texture.Size.Y));
        _hitboxSprite.Origin = new Vector2f(_hitboxSprite.TextureRect.Width / 2, _hitboxSprite.TextureRect.Height / 2);
        _hitboxSprite.Scale = Scale;
        // The centred hitbox is raised by half its height so its bottom edge meets the lane's
        // bottom.
        _hitboxSprite.Position = new Vector2f(Position.X, Position.Y + laneHeight - _hitboxSprite.GetGlobalBounds().Height / 2);
    }

    private void CheckHit(Note note)
    {
        if (note.CheckCollision(_hitboxSprite.GetGlobalBounds()))
        {
            foreach (var command in _possibleComands)
            {
                if (_inputManager.GetCommandDown(command))
                {
                    // Any command in this lane's set rates the note, and a wrong one gives Bad.
                    // When several commands are down, the last one in array order sets LastHit. A
                    // single press rates every visible note touching the hitbox.
                    LastHit = note.CorrectCommandPressed(command) ? CheckHitTiming(note) : HitType.Bad;
                    note.IsVisible = false;
                }
            }
        }

        // Only notes still visible can miss, so notes already hit, or never revealed, pass
        // silently.
        if (note.Position.Y > _hitboxSprite.GetGlobalBounds().Top + _hitboxSprite.GetGlobalBounds().Height + note.GetNoteRadius() && note.IsVisible)
        {
            LastHit = HitType.Missed;
            note.IsVisible = false;
        }


    }
    private HitType CheckHitTiming(Note note)
    {
        // Perfect means the centre is within 7.5% of the hitbox height of the hitbox centre, for
        // example within 7.5 of it for a height of 100.
        if (note.Position.Y > _hitboxSprite.Position.Y - (_hitboxSprite.GetGlobalBounds().Height * _perfectTolerance) &&
            note.Position.Y < _hitboxSprite.Position.Y + (_hitboxSprite.GetGlobalBounds().Height * _perfectTolerance))
        {
            return HitType.Perfect;
        }

        // Good needs the whole note inside the hitbox vertically; anything that only partly
        // overlaps is Bad.
        if (note.Position.Y - note.GetNoteRadius() > _hitboxSprite.GetGlobalBounds().Top &&
            note.Position.Y + note.GetNoteRadius() < _hitboxSprite.GetGlobalBounds().Top + _hitboxSprite.GetGlobalBounds().Height)
        {
            return HitType.Good;
        }

        return HitType.Bad;
    }
}
