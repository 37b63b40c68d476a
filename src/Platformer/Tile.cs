/*
 * Describes a map tile as a texture plus a collision kind; every tile shares fixed dimensions of
 * 20 by 16, and Size gives the same pair as a Vector2.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    /// <summary>
    /// タイルの当たり判定を表す
    /// </summary>
    enum TileCollision
    {
        Passable = 0,
        Impassable = 1,
        Platform = 2,
    }

    /// <summary>
    /// 個々のタイルを表す
    /// </summary>
    struct Tile
    {
        public Texture2D Texture;
        public TileCollision Collision;
        public const int Width = 20;
        public const int Height = 16;
        public static readonly Vector2 Size = new Vector2(Width, Height);

        public Tile(Texture2D texture, TileCollision collision)
        {
            Texture = texture;
            Collision = collision;
        }
    }
}
