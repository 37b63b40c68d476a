using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace Platformer
{
    /// <summary>
    /// A room: a grid of tiles, the player, the traces, the enemies and the thrown panties, and the
    /// clock. Each room has its own content manager, so its content goes with it.
    /// </summary>
    class Level : IDisposable
    {
        Tile[,] tiles;

        public Player Player
        {
            get { return player; }
        }
        Player player;

        public List<Enemy> enemies = new List<Enemy>();
        public List<Gem> gems = new List<Gem>();
        public List<Panty> panties = new List<Panty>();

        Vector2 start;
        Point exit = InvalidPosition;
        static readonly Point InvalidPosition = new Point(-1, -1);
        Texture2D doorTexture;
        public Glow DoorGlow;

        /// <summary>Score of the rooms already left, and of this one so far.</summary>
        public static int TotalScore;
        public static int LevelScore;
        const int PointsPerTrace = 100;
        const int PointsPerSecond = 5;

        public bool ReachedExit
        {
            get { return reachedExit; }
        }
        bool reachedExit;

        public TimeSpan TimeRemaining
        {
            get { return timeRemaining; }
        }
        TimeSpan timeRemaining = TimeSpan.FromSeconds(90.0);

        public ContentManager Content
        {
            get { return content; }
        }
        ContentManager content;

        public int Width
        {
            get { return tiles.GetLength(0); }
        }

        public int Height
        {
            get { return tiles.GetLength(1); }
        }

        /// <summary>Reads the whole room from fileStream.</summary>
        public Level(IServiceProvider services, Stream fileStream, int levelIndex)
        {
            content = new ContentManager(services, "Content");
            LoadTiles(fileStream);
        }

        /// <summary>
        /// One character a tile, every line as long as the first:
        ///   .  passable            #  impassable          -  one-way platform
        ///   P  player start        X  exit                T  trace
        ///   g  Granny facing left  G  Granny facing right
        ///   o  Oyaji facing left   O  Oyaji facing right
        /// A room needs a start and an exit.
        /// </summary>
        private void LoadTiles(Stream fileStream)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(fileStream))
            {
                string line = reader.ReadLine();
                while (line != null)
                {
                    if (lines.Count > 0 && line.Length != lines[0].Length)
                        throw new Exception(String.Format("Line {0} of the room (counting from 0) is not as long as the first line.", lines.Count));
                    lines.Add(line);
                    line = reader.ReadLine();
                }
            }

            tiles = new Tile[lines[0].Length, lines.Count];
            for (int y = 0; y < Height; ++y)
                for (int x = 0; x < Width; ++x)
                    tiles[x, y] = LoadTile(lines[y][x], x, y);

            if (player == null)
                throw new NotSupportedException("The room has no player start (P).");
            if (exit == InvalidPosition)
                throw new NotSupportedException("The room has no exit (X).");

            doorTexture = Content.Load<Texture2D>("Tiles/Exit");
            DoorGlow = new Glow(this, "Sprites/Glow", new Vector2(-65f, -65f));
            DoorGlow.Update(null, GetBounds(exit.X, exit.Y).Center.ToVector2(), FaceDirection.Left);
        }

        private Tile LoadTile(char tileType, int x, int y)
        {
            Vector2 bottomCenter = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
            switch (tileType)
            {
                case '.':
                    return new Tile(null, TileCollision.Passable);
                case '#':
                    return new Tile(Content.Load<Texture2D>("Tiles/Block"), TileCollision.Impassable);
                case '-':
                    return new Tile(Content.Load<Texture2D>("Tiles/Platform"), TileCollision.Platform);
                case 'P':
                    start = bottomCenter;
                    player = new Player(this, start);
                    return new Tile(null, TileCollision.Passable);
                case 'X':
                    exit = new Point(x, y);
                    return new Tile(null, TileCollision.Passable);
                case 'T':
                    gems.Add(new Gem(this, new Vector2(x, y) * Tile.Size));
                    return new Tile(null, TileCollision.Passable);
                case 'g':
                case 'G':
                    enemies.Add(new Enemy(this, bottomCenter, "Granny", tileType == 'g' ? FaceDirection.Left : FaceDirection.Right));
                    return new Tile(null, TileCollision.Passable);
                case 'o':
                case 'O':
                    enemies.Add(new Enemy(this, bottomCenter, "Oyaji", tileType == 'o' ? FaceDirection.Left : FaceDirection.Right));
                    return new Tile(null, TileCollision.Passable);
                default:
                    throw new NotSupportedException(String.Format("Unknown character '{0}' in the room at column {1}, row {2} (counting from 0).", tileType, x, y));
            }
        }

        public void Dispose()
        {
            Content.Unload();
        }

        /// <summary>
        /// The collision of the tile at (x, y). Outside the room, the sides are walls and above and
        /// below are open, so the player can jump up past the top or fall out of the bottom.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            if (x < 0 || x >= Width)
                return TileCollision.Impassable;
            if (y < 0 || y >= Height)
                return TileCollision.Passable;
            return tiles[x, y].Collision;
        }

        /// <summary>The tile's rectangle in world space.</summary>
        public Rectangle GetBounds(int x, int y)
        {
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState,
                           TouchCollection touchState, AccelerometerState accelState, DisplayOrientation orientation)
        {
            if (!Player.IsAlive || TimeRemaining == TimeSpan.Zero)
            {
                // Only the player's fall and animation go on.
                Player.ApplyPhysics(gameTime);
            }
            else if (ReachedExit)
            {
                // The time left drains into the score, about 100 seconds of it a second.
                int seconds = (int)Math.Round(gameTime.ElapsedGameTime.TotalSeconds * 100.0f);
                seconds = Math.Min(seconds, (int)Math.Ceiling(TimeRemaining.TotalSeconds));
                timeRemaining -= TimeSpan.FromSeconds(seconds);
                if (timeRemaining < TimeSpan.Zero)
                    timeRemaining = TimeSpan.Zero;
                LevelScore += seconds * PointsPerSecond;
            }
            else
            {
                timeRemaining -= gameTime.ElapsedGameTime;
                if (timeRemaining < TimeSpan.Zero)
                    timeRemaining = TimeSpan.Zero;

                Player.Update(gameTime, keyboardState, gamePadState);
                UpdateGems();

                // Falling out of the bottom of the room catches the player.
                if (Player.BoundingRectangle.Top >= Height * Tile.Height)
                    Player.OnKilled();

                UpdateEnemies(gameTime);
                UpdatePanties(gameTime);

                // The exit counts only with all three traces.
                if (Player.IsAlive && Player.IsOnGround && Player.PhonesCatched == 3 &&
                    Player.BoundingRectangle.Contains(GetBounds(exit.X, exit.Y).Center))
                    reachedExit = true;
            }
        }

        private void UpdateGems()
        {
            foreach (Gem gem in gems)
            {
                if (gem.IsActive && gem.BoundingRectangle.Intersects(Player.BoundingRectangle))
                {
                    gem.IsActive = false;
                    Player.PhonesCatched++;
                    LevelScore += PointsPerTrace;
                }
            }
        }

        private void UpdateEnemies(GameTime gameTime)
        {
            foreach (Enemy enemy in enemies)
            {
                enemy.Update(gameTime);

                // An enemy busy with a panty has its light off and sees nobody.
                if (Player.IsAlive && enemy.State != EnemyState.LookingForPanty &&
                    enemy.SightRect.Intersects(Player.BoundingRectangle))
                {
                    enemy.Kora();
                    Player.OnKilled();
                }
            }
        }

        private void UpdatePanties(GameTime gameTime)
        {
            foreach (Panty panty in panties)
            {
                panty.Update(gameTime);
                foreach (Enemy enemy in enemies)
                {
                    if (enemy.SightRect.Intersects(panty.BoundingRectangle))
                        enemy.NotifyOfAPanty(panty);
                }
            }
            panties.RemoveAll(panty => panty.ToBeDestroyed || panty.WasDiscovered && panty.Timer > panty.WaitingTime);
        }

        /// <summary>The player back at the start, alive; the enemies back at theirs; no panties.</summary>
        public void StartNewLife()
        {
            Player.Reset(start);
            foreach (Enemy enemy in enemies)
                enemy.Restart();
            panties.Clear();
        }

        /// <summary>Tiles, exit door, active traces, panties, enemies, player.</summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    Texture2D texture = tiles[x, y].Texture;
                    if (texture != null)
                        spriteBatch.Draw(texture, new Vector2(x, y) * Tile.Size, Color.White);
                }
            }

            // The door stands on the exit tile's bottom edge.
            Rectangle exitBounds = GetBounds(exit.X, exit.Y);
            spriteBatch.Draw(doorTexture, new Vector2(exitBounds.X, exitBounds.Bottom - doorTexture.Height), Color.White);

            foreach (Gem gem in gems)
                if (gem.IsActive)
                    gem.Draw(spriteBatch);

            foreach (Panty panty in panties)
                panty.Draw(gameTime, spriteBatch);

            foreach (Enemy enemy in enemies)
                enemy.Draw(gameTime, spriteBatch);

            Player.Draw(gameTime, spriteBatch);
        }
    }
}
