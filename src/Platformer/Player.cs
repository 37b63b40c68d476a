using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Platformer
{
    /// <summary>
    /// The one the player controls: walks, runs while the run key is held, jumps, and throws
    /// panties the way it faces.
    /// </summary>
    class Player
    {
        // Constants for controlling horizontal movement
        private const float MoveAcceleration = 6500.0f;
        private const float MaxMoveSpeed = 875.0f;
        private const float GroundDragFactor = 0.48f;
        private const float AirDragFactor = 0.58f;
        /// <summary>Walking moves at this share of the running speed.</summary>
        private const float WalkFactor = 0.7f;

        // Constants for controlling vertical movement
        private const float MaxJumpTime = 0.35f;
        private const float JumpLaunchVelocity = -1900.0f;
        private const float GravityAcceleration = 1900.0f;
        private const float MaxFallSpeed = 275.0f;
        private const float JumpControlPower = 0.14f;

        // Animations
        Animation idleAnimation;
        Animation walkAnimation;
        Animation jumpAnimation;
        Animation dieAnimation;
        AnimationPlayer sprite;
        FaceDirection facing = FaceDirection.Right;
        RunStat runStat = RunStat.Walking;

        public Glow Glow;

        /// <summary>Tries left; every room starts with this many.</summary>
        public int Lives = 3;
        /// <summary>Traces taken in this room.</summary>
        public int PhonesCatched = 0;

        Level level;

        public bool IsAlive
        {
            get { return isAlive; }
        }
        bool isAlive;

        /// <summary>Position in world space of the bottom center of the player.</summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        Vector2 position;

        float previousBottom;

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        Vector2 velocity;

        public bool IsOnGround
        {
            get { return isOnGround; }
        }
        bool isOnGround;

        float movement;
        bool isJumping;
        bool wasJumping;
        float jumpTime;
        KeyboardState prevKeyboardState;
        GamePadState prevGamePadState;

        Rectangle localBounds;
        /// <summary>Gets a rectangle which bounds this player in world space.</summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Player(Level level, Vector2 position)
        {
            this.level = level;
            loadPlayerSprite(PlatformerGame.GuyIsSelected);
            Glow = new Glow(level, "Sprites/Glow", new Vector2(-65f, -81f));
            Reset(position);
        }

        /// <summary>Loads the guy's or the girl's sprite set.</summary>
        public void loadPlayerSprite(bool guyIsSelected)
        {
            string spriteSet = guyIsSelected ? "Sprites/Player/Guy/" : "Sprites/Player/Girl/";
            idleAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.1f, true);
            walkAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Walk"), 0.1f, true);
            jumpAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Jump"), 0.1f, false);
            dieAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);

            // The box is 40% of the frame wide, centred, and 80% tall, resting on the frame bottom.
            int width = (int)(idleAnimation.FrameWidth * 0.4);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.8);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            sprite.PlayAnimation(isAlive ? idleAnimation : dieAnimation);
        }

        /// <summary>Brings the player back to life at the given position.</summary>
        public void Reset(Vector2 position)
        {
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            sprite.PlayAnimation(idleAnimation);
        }

        /// <summary>Reads the input, moves, and picks the animation.</summary>
        public void Update(GameTime gameTime, KeyboardState keyboardState, GamePadState gamePadState)
        {
            GetInput(keyboardState, gamePadState);

            ApplyPhysics(gameTime);

            if (IsAlive)
            {
                if (!IsOnGround)
                    sprite.PlayAnimation(jumpAnimation);
                else if (Math.Abs(Velocity.X) - 0.02f > 0)
                    sprite.PlayAnimation(walkAnimation);
                else
                    sprite.PlayAnimation(idleAnimation);
            }

            // This frame's input is spent; the next frame reads its own.
            movement = 0.0f;
            isJumping = false;
        }

        /// <summary>
        /// Left/Right, the D-pad or the left stick move; A, Shift or pad X held runs; Space, Up or
        /// pad A jumps; a press of D or pad B throws a panty.
        /// </summary>
        private void GetInput(KeyboardState keyboardState, GamePadState gamePadState)
        {
            movement = gamePadState.ThumbSticks.Left.X;
            // A stick barely off centre leaves the player standing.
            if (Math.Abs(movement) < 0.5f)
                movement = 0.0f;

            if (gamePadState.IsButtonDown(Buttons.DPadLeft) || keyboardState.IsKeyDown(Keys.Left))
                movement = -1.0f;
            else if (gamePadState.IsButtonDown(Buttons.DPadRight) || keyboardState.IsKeyDown(Keys.Right))
                movement = 1.0f;

            if (movement != 0.0f)
                facing = movement > 0 ? FaceDirection.Right : FaceDirection.Left;

            runStat = keyboardState.IsKeyDown(Keys.A) || keyboardState.IsKeyDown(Keys.LeftShift) ||
                      gamePadState.IsButtonDown(Buttons.X) ? RunStat.Running : RunStat.Walking;
            if (runStat == RunStat.Walking)
                movement *= WalkFactor;

            isJumping =
                keyboardState.IsKeyDown(Keys.Space) ||
                keyboardState.IsKeyDown(Keys.Up) ||
                gamePadState.IsButtonDown(Buttons.A);

            if (keyboardState.IsKeyDown(Keys.D) && prevKeyboardState.IsKeyUp(Keys.D) ||
                gamePadState.IsButtonDown(Buttons.B) && prevGamePadState.IsButtonUp(Buttons.B))
                level.panties.Add(new Panty(level, Position, (int)facing, Velocity));

            prevKeyboardState = keyboardState;
            prevGamePadState = gamePadState;
        }

        /// <summary>Applies movement, gravity and jumping, then resolves tile collisions.</summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            velocity.X += movement * MoveAcceleration * elapsed;
            velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Pseudo-drag, per frame.
            velocity.X *= IsOnGround ? GroundDragFactor : AirDragFactor;
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            Position += velocity * elapsed;
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;
            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;

            Glow.Update(gameTime, Position, facing);
        }

        /// <summary>
        /// During the ascent of a jump the Y velocity follows a power curve; gravity takes over at
        /// the top or when the jump key is let go.
        /// </summary>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            if (isJumping)
            {
                // Begin or continue a jump
                if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                else
                    jumpTime = 0.0f;
            }
            else
            {
                jumpTime = 0.0f;
            }
            wasJumping = isJumping;

            return velocityY;
        }

        /// <summary>
        /// Pushes the player out of the tiles it overlaps along the shallow axis. One-way platforms
        /// hold only a player coming down onto them from above.
        /// </summary>
        private void HandleCollisions()
        {
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            isOnGround = false;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = level.GetCollision(x, y);
                    if (collision == TileCollision.Passable)
                        continue;

                    Rectangle tileBounds = level.GetBounds(x, y);
                    Vector2 depth = bounds.GetIntersectionDepth(tileBounds);
                    if (depth == Vector2.Zero)
                        continue;

                    // A tie goes to the Y axis, so a floor corner overlapped by one pixel each way
                    // holds the player up instead of pushing it back.
                    if (Math.Abs(depth.Y) <= Math.Abs(depth.X) || collision == TileCollision.Platform)
                    {
                        // Crossing a tile's top from above lands on it.
                        if (previousBottom <= tileBounds.Top)
                            isOnGround = true;

                        // Platforms hold only what lands on them.
                        if (collision == TileCollision.Impassable || IsOnGround)
                        {
                            Position = new Vector2(Position.X, Position.Y + depth.Y);
                            bounds = BoundingRectangle;
                        }
                    }
                    else if (collision == TileCollision.Impassable)
                    {
                        Position = new Vector2(Position.X + depth.X, Position.Y);
                        bounds = BoundingRectangle;
                    }
                }
            }

            previousBottom = bounds.Bottom;
        }

        /// <summary>Caught by an enemy or fallen out of the room.</summary>
        public void OnKilled()
        {
            isAlive = false;
            PlayDieAnim();
        }

        public void PlayDieAnim()
        {
            sprite.PlayAnimation(dieAnimation);
        }

        /// <summary>Draws the player facing the way it moves; the art faces left.</summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            SpriteEffects flip = facing == FaceDirection.Right ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
        }
    }
}
