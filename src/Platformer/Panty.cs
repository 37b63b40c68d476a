using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace Platformer
{
    /// <summary>
    /// Item the player throws. It starts with a short upward arc, falls under gravity, stops flat
    /// on the ground, and counts down TTL until WasDiscovered is set. The owner removes it once
    /// ToBeDestroyed is true.
    /// </summary>
    internal class Panty
    // Constants for controling horizontal movement
        {

            private const float MoveAcceleration = 13000.0f;
            private const float MaxMoveSpeed = 1750.0f;
            /// <summary>
            /// Zero means a frame that starts on the ground wipes the horizontal speed, so the item
            /// stops sliding at once.
            /// </summary>
            private const float GroundDragFactor = 0.0f;
            /// <summary>
            /// This applies per frame, not per second. With movement 1 at 60 fps, each frame adds
            /// about 216.7 plus playerVelocity.X before this factor. Speed settles at 1.5 times
            /// that sum, about 325 when the player is still.
            /// </summary>
            private const float AirDragFactor = 0.60f;

            // Constants for controlling vertical movement
            private const float MaxJumpTime = 0.16279069f;
            /// <summary>
            /// Negative because screen Y grows downward. One 60 fps frame into the ascent, the
            /// curve gives about -531.
            /// </summary>
            private const float JumpLaunchVelocity = -1944.4445f;
            private const float GravityAcceleration = 1888.8889f;
            /// <summary>
            /// Used as the clamp in both directions before DoJump runs, so on very short frames the
            /// ascent override can exceed it.
            /// </summary>
            private const float MaxFallSpeed = 550f;
            private const float JumpControlPower = 0.14f;

            Animation throwAnimation;
            Animation idleAnimation;

            AnimationPlayer sprite;

            Texture2D   culotteTex;

            Vector2 position;
            /// <summary>
            /// Bottom edge after the last collision pass. A tile counts as landed on only if this
            /// was at or above its top. Starts at 0.
            /// </summary>
            float previousBottom;

            Vector2 velocity;

            public bool isJumping;
            public Vector2 Position
            {
                get { return position; }
                set { position = value; }
            }

            public Vector2 Velocity
            {
                get { return velocity; }
                set { velocity = value; }
            }

            private bool wasJumping;
            private float jumpTime;

            private bool isOnGround;
            public bool IsOnGround
            {
                get { return isOnGround; }
            }

            float movement;

            private Level level;
            public Level Level
            {
                get { return level; }
            }

            // Collision rectangle.
            Rectangle localBounds;
            /// <summary>
            /// Gets a rectangle which bounds this panty in world space.
            /// </summary>
            public Rectangle BoundingRectangle
            {
                // Built from Position alone, with localBounds playing no part. Position is the
                // top-left corner of a 20 by 16 box.
                get
                {
                    return new Rectangle((int)Position.X,
                                         (int)Position.Y,
                                         20, // Hard coded width and height : it must be kep syncro with character Bounding
                                         16 );
                }
            }

        /// <summary>
        /// While false, TTLTimer runs. Once true, only Timer runs, so TTL can no longer expire.
        /// </summary>
        public bool WasDiscovered = false;
        public double WaitingTime = 3000;
        public double Timer = 0;

        /// <summary>
        /// In milliseconds. At 3000, an undiscovered item is flagged after about 180 frames at 60
        /// fps.
        /// </summary>
        public double TTL = 3000;
        public double TTLTimer = 0;

        private SpriteEffects flip = SpriteEffects.None;

        /// <summary>
        /// Added to velocity.X on every physics step, not only at launch, so the throw keeps
        /// getting the player's speed from the moment it left.
        /// </summary>
        private Vector2 playerVelocity = new Vector2();

        public bool ToBeDestroyed = false;

        public Panty(Level level, Vector2 position, float _direction, Vector2 _playerVelocity)
        {
            // Spawns 24 pixels above the given point. It goes 10 to the right when thrown right,
            // or 20 (the box width) to the left when thrown left, so its right edge starts at the
            // given X. A zero direction leaves X unchanged.
            Vector2 posFix = new Vector2(0, -24);
            if (_direction > 0f) posFix.X = 10;
            else if (_direction < 0f)posFix.X = -20;
            position += posFix;

            this.level = level;

            // Must come before Reset, which plays throwAnimation.
            LoadContent();

            Reset(position);
            movement = _direction;
            wasJumping = false;
            // With wasJumping false and isOnGround true, the first DoJump starts an ascent, giving
            // the throw its arc. The first collision pass recomputes isOnGround.
            isJumping = true;
            isOnGround = true;
            playerVelocity = _playerVelocity;
        }

        public void LoadContent()
        {
            // Load animated textures.

            throwAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Items/Panty"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Items/PantyGround"), 0.1f, true);

            // Calculate bounds within texture size.
            int width = (int)(throwAnimation.FrameWidth * 0.40);
            // Centres the box horizontally: a 50-pixel frame gives width 20 and left 15.
            int left = (throwAnimation.FrameWidth - width) / 2;
            int height = (int)(throwAnimation.FrameWidth * 0.80);
            int top = throwAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
            culotteTex = level.Content.Load<Texture2D>("Sprites/Items/PantyGround");
        }
        /// <summary>
        /// Resets the panty at the given position.
        /// </summary>
        /// <param name="position">The position to start at.</param>
        public void Reset(Vector2 position)
        {
            Position = position;
            Velocity = Vector2.Zero;
            sprite.PlayAnimation(throwAnimation);
        }

        /// <summary>
        /// Detects and resolves all collisions between the panty and its neighboring
        /// tiles. When a collision is detected, the panty is pushed away along one
        /// axis to prevent overlapping. There is some special logic for the Y axis to
        /// handle platforms which behave differently depending on direction of movement.
        /// </summary>
        private void HandleCollisions()
        {
            // Get the panty's bounding rectangle and find neighboring tiles.
            Rectangle bounds = BoundingRectangle;
            // Subtracting one after Ceiling keeps an edge lying exactly on a tile boundary out of
            // the next tile. With 20-pixel tiles, Left 20 and Right 40 cover only column 1.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // Reset flag to search for ground collision.
            isOnGround = false;

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision != TileCollision.Passable)
                    {
                        // Determine collision depth (with direction) and magnitude.
                        Rectangle tileBounds = Level.GetBounds(x, y);
                        Vector2 depth = bounds.GetIntersectionDepth(tileBounds);
                        if (depth != Vector2.Zero)
                        {
                            float absDepthX = Math.Abs(depth.X);
                            float absDepthY = Math.Abs(depth.Y);

                            // Resolve the collision along the shallow axis.
                            if (absDepthY < absDepthX || collision == TileCollision.Platform)
                            {
                                // If we crossed the top of a tile, we are on the ground.
                                if (previousBottom <= tileBounds.Top)
                                    isOnGround = true;

                                // Ignore platforms, unless we are on the ground.
                                if (collision == TileCollision.Impassable || IsOnGround)
                                {
                                    // Resolve the collision along the Y axis.
                                    Position = new Vector2(Position.X, Position.Y + depth.Y);

                                    // Perform further collisions with the new bounds.
                                    bounds = BoundingRectangle;
                                }
                            }
                            else if (collision == TileCollision.Impassable) // Ignore platforms.
                            {
                                // Resolve the collision along the X axis.
                                Position = new Vector2(Position.X + depth.X, Position.Y);

                                // Perform further collisions with the new bounds.
                                bounds = BoundingRectangle;
                            }
                        }
                    }
                }
            }

            // Save the new bounds bottom.
            previousBottom = bounds.Bottom;
        }
        /// <summary>
        /// Updates the panty's timers, velocity and position.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Discovery and TTL are exclusive: a discovered item only counts Timer, in
            // milliseconds.
            if (WasDiscovered)
                Timer += gameTime.ElapsedGameTime.TotalMilliseconds;
            else
            {
                TTLTimer += gameTime.ElapsedGameTime.TotalMilliseconds;
                if (TTLTimer > TTL)
                    ToBeDestroyed = true;
            }
            
            // ApplyPhysics picks the idle animation if the item began the frame grounded. The
            // check below runs after the new collision pass and switches back to the throw
            // animation if it is airborne.
            ApplyPhysics(gameTime);

            if (!IsOnGround)
                sprite.PlayAnimation(throwAnimation);
        }


        /// <summary>
        /// Applies physics to the panty.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            // Base velocity is a combination of horizontal movement control and
            // acceleration downward due to gravity.
            velocity.X += movement * MoveAcceleration * elapsed + playerVelocity.X;

            // Gravity adds about 31.5 per frame at 60 fps.
            velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed , -MaxFallSpeed, MaxFallSpeed);

            // During the ascent this replaces the value just computed.
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Apply pseudo-drag horizontally.
            if (IsOnGround)
            {
                // If we are touching the ground, stop
                velocity.X *= GroundDragFactor;
                // Relies on isOnGround from the previous frame's collision pass.
                sprite.PlayAnimation(idleAnimation);
            }
            else
                velocity.X *= AirDragFactor;

            // Prevent the panty from moving faster than its top speed.
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            // Apply velocity.
            Position += velocity * elapsed;
            // Snaps to whole pixels. A move under half a pixel in a frame rounds away, and the
            // checks below then zero that axis of velocity.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // If the panty is now colliding with the level, separate them.
            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;
            // This also fires while the item rests on the ground, so gravity restarts from zero
            // each frame.
            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Calculates the Y velocity accounting for jumping.
        /// </summary>
        /// <remarks>
        /// During the accent of a jump, the Y velocity is completely
        /// overridden by a power curve. During the decent, gravity takes
        /// over. The jump velocity is controlled by the jumpTime field
        /// which measures time into the accent of the current jump.
        /// </remarks>
        /// <param name="velocityY">
        /// The current velocity along the Y axis.
        /// </param>
        /// <returns>
        /// A new Y velocity if beginning or continuing a jump.
        /// Otherwise, the existing Y velocity.
        /// </returns>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // If the panty is jumping
            if (isJumping)
            {
                // Begin or continue a jump
                if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
                {
                    // Time only advances when launching from the ground or already in the ascent.
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                }

                // If we are in the ascent of the jump
                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                {
                    // Fully override the vertical velocity with a power curve that gives more control over the top of the jump
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower) );
                }
                else
                {
                    // Reached the apex of the jump
                    jumpTime = 0.0f;
                }
            }
            else
            {
                // Continues not jumping or cancels a jump in progress
                jumpTime = 0.0f;
            }
            // While isJumping stays true, landing never relaunches. A new ascent needs isJumping
            // to go false and back to true while on the ground.
            wasJumping = isJumping;

            return velocityY;
        }


        /// <summary>
        /// Draws the animated panty.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Moving right flips the texture, so the art faces left. Zero speed keeps the last
            // facing.
            if (Velocity.X > 0)
                flip = SpriteEffects.FlipHorizontally;
            else if (Velocity.X < 0)
                flip = SpriteEffects.None;

            // 10 is half the box width, centring the sprite horizontally on the box.
            sprite.Draw(gameTime, spriteBatch, Position + new Vector2(10, 20), flip);
        }
    }
}
