using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    /// <summary>
    /// A texture drawn at a position, tinted by a colour, inside the caller's Begin and End.
    /// </summary>
    public class Sprite
    {
        public Texture2D Texture;
        public Vector2 Position;
        public Color Color = Color.White;

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Texture, Position, Color);
        }
    }
}
