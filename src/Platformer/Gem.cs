using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    /// <summary>
    /// A trace the player takes by touching it. It lights its surroundings until taken.
    /// </summary>
    class Gem
    {
        public bool IsActive = true;
        public Glow Glow;

        Texture2D texture;

        /// <summary>Top-left corner of the tile it lies on.</summary>
        Vector2 position;

        public Rectangle BoundingRectangle
        {
            get { return new Rectangle((int)position.X, (int)position.Y, Tile.Width, Tile.Height); }
        }

        public Gem(Level level, Vector2 position)
        {
            this.position = position;
            texture = level.Content.Load<Texture2D>("Sprites/Items/Trace");
            Glow = new Glow(level, "Sprites/Glow", new Vector2(-55f, -57f));
            Glow.Update(null, position, FaceDirection.Left);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Centred on its tile.
            spriteBatch.Draw(texture, position + (Tile.Size - new Vector2(texture.Width, texture.Height)) / 2, Color.White);
        }
    }
}
