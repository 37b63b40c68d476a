using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    /// <summary>
    /// A light drawn in the additive lighting pass, at its owner's position plus the offset for the
    /// way it faces; facing right, the texture is mirrored.
    /// </summary>
    class Glow
    {
        public Enemy Owner;

        Texture2D texture;
        Vector2 leftOffset;
        Vector2 rightOffset;
        Vector2 origin;

        Vector2 position;
        FaceDirection direction = FaceDirection.Left;

        public Glow(Level level, string texture, Vector2 offset)
            : this(level, texture, offset, offset, Vector2.Zero)
        {
        }

        public Glow(Level level, string texture, Vector2 leftOffset, Vector2 rightOffset, Vector2 origin)
        {
            this.texture = level.Content.Load<Texture2D>(texture);
            this.leftOffset = leftOffset;
            this.rightOffset = rightOffset;
            this.origin = origin;
        }

        public void Update(GameTime gameTime, Vector2 position, FaceDirection direction)
        {
            this.position = position;
            this.direction = direction;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            bool right = direction == FaceDirection.Right;
            spriteBatch.Draw(texture, position + (right ? rightOffset : leftOffset), null, Color.White, 0.0f,
                             origin, 1.0f, right ? SpriteEffects.FlipHorizontally : SpriteEffects.None, 0.0f);
        }
    }
}
