/*
 * Base for game entities: a transform plus per-frame Update and Draw hooks.
 */
using SFML.Graphics;

public abstract class GameObject : Transformable
{
    public abstract void Update(float deltaTime);

    public abstract void Draw(RenderWindow window);
}
