/*
 * Runs one player's play field: a light sprite with two lanes of falling notes, one on each side
 * of it. Each frame it advances both lanes and turns each lane's rating for that frame into score
 * and combo. It also picks the light frame that matches the rating. Time only moves forward while
 * the song's playing offset has caught up with the bar's own play time, which keeps the notes in
 * step with the music.
 */
using SFML.Graphics;
using SFML.System;
public class BeatBar : GameObject
{
    private const int HIT_SCORE = 1;

    private Lane _leftLane;
    private Lane _rightLane;
    private Sprite _lightSprite;
    private Commands _commands;

    public int Combo { get; private set; }

    public int Score { get; private set; }

    private float _playtime;

    private AssetManager _assetManager = AssetManager.Instance;

    public BeatBar(Vector2f position, Vector2f scale, Commands commands, RythmTable rythmTable)
    {
        Position = position;
        Scale = scale;
        _commands = commands;

        var texture = _assetManager.GetTexture("LightSheet.png");
        // The light sheet holds four equal frames side by side, so one frame is a quarter of the
        // texture's width.
        _lightSprite = new Sprite(texture, new IntRect(0, 0, (int)texture.Size.X / 4, (int)texture.Size.Y));
        _lightSprite.Origin = new Vector2f(_lightSprite.TextureRect.Width / 2, 0);
        _lightSprite.Scale = Scale;
        _lightSprite.Position = Position;

        Score = 0;
        Combo = 0;
        _playtime = 0f;

        // Both lanes sit 20% of the light's scaled width to either side of its centre and are as
        // tall as the light. The right lane is flagged so it takes the other half of its hitbox
        // texture.
        _leftLane = new Lane(new Vector2f(_lightSprite.Position.X - (_lightSprite.GetGlobalBounds().Width * 0.2f), Position.Y), Scale, _commands.LeftCommands, _lightSprite.GetGlobalBounds().Height, rythmTable.LeftLane, rythmTable.BeatDiff);
        _rightLane = new Lane(new Vector2f(Position.X + (_lightSprite.GetGlobalBounds().Width * 0.2f), Position.Y), Scale, _commands.RightCommands, _lightSprite.GetGlobalBounds().Height, rythmTable.RightLane, rythmTable.BeatDiff, true);
    }

    public override void Draw(RenderWindow window)
    {
        window.Draw(_lightSprite);
        _leftLane.Draw(window);
        _rightLane.Draw(window);
    }

    public override void Update(float deltaTime)
    {
        // With no song or music the lifted comparison is false, so updating goes ahead without
        // waiting.
        if (GameSettings.Song?.Music?.PlayingOffset.AsSeconds() < _playtime)
        {
            return;
        }

        _playtime += deltaTime;
        _leftLane.Update(deltaTime);
        _rightLane.Update(deltaTime);

        CheckScore(_leftLane.LastHit);
        CheckScore(_rightLane.LastHit);

        // The second call overwrites the first, so the right lane's rating shows when both lanes
        // rated this frame. When the right lane rated nothing it keeps the frame the left lane
        // just set.
        _lightSprite.TextureRect = GetLight(_leftLane.LastHit);
        _lightSprite.TextureRect = GetLight(_rightLane.LastHit);
    }

    private void CheckScore(HitType hitType)
    {
        switch (hitType)
        {
            default:
                break;
            case HitType.None:
                break;
            case HitType.Missed:
                Combo = 0;
                break;
            case HitType.Bad:
            case HitType.Good:
            case HitType.Perfect:
                ++Combo;
                // The combo is raised first, so a hit adds the rating's enum value times the new
                // combo. For example, a combo of 2 becomes 3 and the hit adds three times that
                // value.
                Score += (int)hitType * Combo;
                break;
        }
    }

    private IntRect GetLight(HitType hitType)
    {
        IntRect frame = new IntRect(0, 0, _lightSprite.TextureRect.Width, _lightSprite.TextureRect.Height);
        // Frames run Good, Perfect, Bad, Missed from left to right. None keeps the current frame.
        frame.Left = hitType switch
        {
            HitType.Perfect => _lightSprite.TextureRect.Width,
            HitType.Good => 0,
            HitType.Bad => _lightSprite.TextureRect.Width * 2,
            HitType.Missed => _lightSprite.TextureRect.Width * 3,
            _ => _lightSprite.TextureRect.Left,
        };
        return frame;
    }
}
