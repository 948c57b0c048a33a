/*
 * Immediate-mode SFML drawing helpers: each call builds a fresh shape or two-vertex line and draws
 * it to the window at once, keeping nothing between calls. The composite helpers (sprite box,
 * closed path, rectangle outline) are built from DrawLine and DrawCircle.
 */
using SFML.Graphics;
using SFML.System;
using System.Collections.Generic;

public static class DrawGeometric
{
    public static void DrawRectAroundSprite(RenderWindow window, Sprite sprite, Color color)
    {
        FloatRect rect = sprite.GetGlobalBounds();
        // The top-left corner is the sprite position minus half its bounds, which matches the
        // sprite only when its origin is at its centre; width and height are truncated to whole
        // pixels.
        DrawRectOutline(window, new Vector2f(sprite.Position.X - rect.Width / 2, sprite.Position.Y - rect.Height / 2), (int)rect.Width, (int)rect.Height, color);
    }
    public static void DrawPath(RenderWindow window, List<Vector2f> pathPoints)
    {
        for (int i = 0; i < pathPoints.Count; i++)
        {
            // The last point links back to index 0, so the path is drawn closed; a single point
            // draws a zero-length line to itself, and an empty list draws nothing.
            int next = (i == pathPoints.Count - 1 ? 0 : i + 1);

            DrawLine(window, pathPoints[i], pathPoints[next], Color.Red);
            DrawCircle(window, pathPoints[i], 10, Color.Red);
        }
    }

    public static void DrawCircle(RenderWindow window, Vector2f position, int radius, Color color)
    {
        // Setting the origin to (radius, radius) centres the circle on position rather than
        // placing its top-left corner there.
        CircleShape point = new CircleShape
        {
            Origin = new Vector2f(radius, radius),
            Position = position,
            Radius = radius,
            FillColor = color
        };
        window.Draw(point);
    }

    public static void DrawLine(RenderWindow window, Vector2f startPoint, Vector2f endPoint, Color color)
    {
        Vertex[] line = new Vertex[2]
        {
            new Vertex(startPoint, color),
            new Vertex(endPoint, color)
        };
        window.Draw(line, PrimitiveType.Lines);
    }

    public static void DrawRectOutline(RenderWindow window, Vector2f position, int width, int height, Color color)
    {
        // Corners run clockwise from the top-left: top-right, bottom-right, bottom-left; the
        // fourth line returns to position to close the outline.
        Vector2f p1 = new Vector2f(position.X + width, position.Y);
        Vector2f p2 = new Vector2f(p1.X, p1.Y + height);
        Vector2f p3 = new Vector2f(p2.X - width, p2.Y);

        DrawLine(window, position, p1, color);
        DrawLine(window, p1, p2, color);
        DrawLine(window, p2, p3, color);
        DrawLine(window, p3, position, color);
    }

    public static void DrawFloor(RenderWindow window, Vector2f position, Vector2i tiles, Vector2i tileSize)
    {
        Vector2f pos = new Vector2f(position.X, position.Y);
        for(int i = 0; i < tiles.Y; i++)
        {
            for (int j = 0; j < tiles.X; j++)
            {
                // A tile is white when row and column share parity, e.g. (0,0) and (1,1) white,
                // (0,1) black, giving a checkerboard.
                RectangleShape rect = new RectangleShape((Vector2f)tileSize) {
                    FillColor = (i % 2 == 0 && j % 2 == 0 || i % 2 != 0 && j % 2 != 0) ? Color.White : Color.Black,
                    Position = pos
                };
                pos.X += tileSize.X;

                window.Draw(rect);
            }
            pos.Y += tileSize.Y;
            // X returns to the left edge so each row starts under the previous one.
            pos.X = position.X;
        }
    }
}
