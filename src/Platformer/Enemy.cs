/*
 * Drives one patrolling enemy: it walks along a platform at a speed set by its type, pauses at a
 * wall or ledge, then turns around. When told of a panty lying still on the ground ahead of it, it
 * chases at a higher speed, and on reaching it waits for a time taken from the panty before
 * turning back. Update picks the speed, moves the enemy or runs down the wait, moves its Glow and
 * times the question-mark blink. Draw then picks the animation from State and from whether the
 * enemy is standing still, and draws the shaking Kora sprite only while it stands. Restart returns
 * it to its spawn state.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    /// <summary>
    /// A monster who is impeding the progress of our fearless adventurer.
    /// </summary>
    class Enemy
    {
        /// <summary>
        /// Light or cone sprite that follows the enemy; LoadContent creates it according to Type
        /// and each Update moves it.
        /// </summary>
        public Glow Glow;
        
        /// <summary>
        /// Multiplier on the collision width that sets SightRect's length: 4 makes the rectangle
        /// four bounding-box widths long.
        /// </summary>
        const float longueurDeSight = 4f;
        
        private Sprite KoraSprite;
        
        /// <summary>
        /// Horizontal offset of the Kora sprite, recomputed each Draw from a sine wave.
        /// </summary>
        float koraBounce;
        Vector2 koraBasePosition;
        
        /// <summary>
        /// Update and NotifyOfAPanty both leave Kora in place once it is set; only Restart clears
        /// it.
        /// </summary>
        public EnemyState State = EnemyState.LookingForPlayer;
        Sprite WhatSprite;
        /// <summary>
        /// Milliseconds until the question mark next toggles visibility; any value above 250 holds
        /// it solid white.
        /// </summary>
        double whatSpriteBlinkTimer = 0.0;
        /// <summary>
        /// Non-null while chasing; cleared as soon as a wait begins.
        /// </summary>
        public Panty TargetedPanty = null;
        
        Texture2D debugRectText;
        // Animations
        Animation walkAnimation;
        Animation idleAnimation;
        Animation koraAnimation;
        Animation lookForPantyAnimation;
        /// <summary>
        /// A struct stored in a field, so PlayAnimation and Draw calls on it change this enemy's
        /// playback state in place.
        /// </summary>
        AnimationPlayer sprite;
        
        /// <summary>
        /// Seconds left in the current pause; while it is above zero the enemy doesn't move and
        /// Draw treats it as standing.
        /// </summary>
        public float waitTime = 0.0f;
        public Level Level
        {
            get { return level; }
        }
        Level level;
        
        /// <summary>
        /// Position in world space of the bottom center of this enemy.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }
        Vector2 position;
        /// <summary>
        /// Spawn point that Restart restores.
        /// </summary>
        Vector2 initialPosition;
        
        /// <summary>
        /// Collision box inside one animation frame, in frame pixels, set in LoadContent.
        /// </summary>
        Rectangle localBounds;
        
        /// <summary>
        /// The direction this enemy is facing and moving along the X axis.
        /// </summary>
        private FaceDirection direction = FaceDirection.Left;
        
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            // Position is the bottom center, so subtracting the sprite origin (half the frame
            // width, the full frame height) gives the frame's top-left corner; localBounds is then
            // offset from that corner.
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }
        
        public Rectangle SightRect
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
                switch (direction)
                {
                    case FaceDirection.Left:
                        // Facing left, the box reaches to the left: x moves back by three widths.
                        // With width 20 and left 100 it gives x = 40 and width 80, spanning 40 to
                        // 120, so the enemy's own box forms the right end.
                        return new Rectangle((int)(left - localBounds.Width * (longueurDeSight - 1)), top, (int)(localBounds.Width * longueurDeSight), localBounds.Height);
                    case FaceDirection.Right:
                        // Facing right, it starts at the enemy's box and reaches three widths
                        // beyond it: 100 to 180 in the same example.
                        return new Rectangle(left, top, (int)(localBounds.Width * longueurDeSight), localBounds.Height);
                    default:
                        return new Rectangle();
                }
            }
        }
        /// <summary>
        /// Current walking speed in pixels per second; the start of each Update rewrites it from
        /// the chase state and Type.
        /// </summary>
        float MoveSpeed = 64.0f;
        private const float MaxWaitTime = 0.5f;
        /// <summary>
        /// About 21.3 pixels per second, the Granny patrol speed.
        /// </summary>
        private const float BaseMoveSpeed = 64.0f*2.0f/6.0f;
        /// <summary>
        /// Chase speed; Oyaji triples it to 384.
        /// </summary>
        private const float PantyTargetingMoveSpeed = 128.0f;

        private SoundEffect pantySound;
        
        public EnemyType Type;
     

        
        /// <summary>
        /// The enemy faces left by default.
        /// </summary>
        public Enemy(Level level, Vector2 position, string spriteSet)
            : this(level, position, spriteSet, FaceDirection.Left)
        {
        }
        
        FaceDirection initialDirection;
        /// <summary>
        /// Constructs a new enemy by specifying a level, position, and texture directory.
        /// </summary>
        public Enemy(Level level, Vector2 position, string spriteSet, FaceDirection _faceDir)
        {
            this.level = level;
            this.position = position;
            this.initialPosition = position;
            direction = _faceDir;
            initialDirection = direction;
            
            // Only the exact name "Oyaji" gives that type and every other sprite set becomes
            // Granny, so the Glow switch in LoadContent always matches a case.
            switch (spriteSet)
            {
                case "Oyaji":
                    Type = EnemyType.Oyaji;
                    break;
                default:
                    Type = EnemyType.Granny;
                    break;
            }
            
            // Must run after level and Type are set, because loading reads Level.Content and picks
            // the Glow by Type.
            LoadContent(spriteSet);
            
            
            
        }
        
        /// <summary>
        /// Loads a particular enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            pantySound = Level.Content.Load<SoundEffect>("Sounds/Alert");
            // Asset folder prefix; "Oyaji", for example, becomes "Sprites/Oyaji/".
            spriteSet = "Sprites/" + spriteSet + "/";
            
            // Load animations.
            walkAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Walk"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Stop"), 0.15f, true);
            koraAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Kora"), 0.05f, true);
            lookForPantyAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "LookForPanty"), 0.15f, true);
            
            // Starting an animation here gives sprite.Origin a frame size before BoundingRectangle
            // is first read.
            sprite.PlayAnimation(idleAnimation);
            
            // Calculate bounds within texture size.            
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // The box is 35% of the frame wide, centered, and 70% of the frame width tall, resting
            // on the frame bottom. For a 96-pixel frame: width 33, left 31, height 67, top 29.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth*0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);
            
            KoraSprite = new Sprite();
            KoraSprite.Texture = level.Content.Load<Texture2D>("Sprites\\Kora");

            WhatSprite = new Sprite();
            WhatSprite.Texture = level.Content.Load<Texture2D>("Sprites\\Question");
            switch(Type)
            {
                case EnemyType.Granny:
                    // Granny gets a cone with three offsets and becomes its owner; Oyaji's glow
                    // takes one offset and gets no owner here.
                    Glow = new Glow(level, "Sprites\\Cone", new Vector2(-202f, -105f), new Vector2(20, -105f), new Vector2(0f, 72f));
                    Glow.Owner = this;
                    break;
                 
                case EnemyType.Oyaji:
                    Glow = new Glow(level, "Sprites\\Glow", new Vector2(-65f, -80f));
                    break;
            }
            
            debugRectText = Level.Content.Load<Texture2D>("pixel");
            
        }

        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {


            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // Subtracting direction here and adding it back in the collision test gives the tile
            // under the leading edge, half a box width ahead of center. tileY is the row holding
            // the feet line, so tileY - 1 is the row the body stands in.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);
            
            float distance;
            // The chase speed is recomputed every frame. Within 35 pixels, the wait becomes the
            // panty's WaitingTime divided by 1000, or a third of that for Oyaji.
            if(TargetedPanty != null)
            {
                MoveSpeed = PantyTargetingMoveSpeed;
                if(Type == EnemyType.Oyaji) MoveSpeed *= 3.0f;
                distance = Vector2.Distance(TargetedPanty.Position, Position);
                float minimumDistance = 35.0f;
                if(distance <= minimumDistance)
                {
                    waitTime = (float)(TargetedPanty.WaitingTime / 1000.0f);
                    if(Type == EnemyType.Oyaji) waitTime /= 3;
                }
                    
            } else {
                switch(Type)
                {
                    case EnemyType.Granny:
                        MoveSpeed = BaseMoveSpeed;
                        break;
                    case EnemyType.Oyaji:
                        MoveSpeed = 64.0f;
                        break;
                            
                }
            }
            
            // A wait drops the target, so a chase ends after one arrival wait. When the wait runs
            // out the enemy turns around and, unless it is in Kora, returns to LookingForPlayer.
            if (waitTime > 0.0f)
            {
                TargetedPanty = null;
                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    if(State != EnemyState.Kora)
                        State = EnemyState.LookingForPlayer;
                    // Then turn around.
                    direction = (FaceDirection)(-(int)direction);
                }
            }
            else
            {
                // If we are about to run into a wall or off a cliff, start waiting.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable || Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // Every enemy waits at an edge, then turns; a chase ends there.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds, 0.0f);
                    // Example: a Granny at 1/60 s per frame moves about 0.36 pixels.
                    position = position + velocity;

                }
            }
            
            // The Glow is moved after the position change, so it follows this frame's position and
            // facing.
            this.Glow.Update(gameTime, position, direction);
            
            
            Vector2 whatSpriteOffset = new Vector2(0, -63);
            // The question mark sits 63 pixels above the feet, and 30 pixels to the left when
            // facing left.
            if(direction == FaceDirection.Left) whatSpriteOffset.X = -30;
            WhatSprite.Position = position+whatSpriteOffset;

            whatSpriteBlinkTimer -= gameTime.ElapsedGameTime.TotalMilliseconds;
            // After the reset to 250, the next expiry toggles between transparent and white, which
            // gives a 250 ms blink. While NotifyOfAPanty has pushed the timer above 250, the mark
            // stays solid white.
            if(whatSpriteBlinkTimer < 0.0)
            {
                whatSpriteBlinkTimer = 250;
                
                WhatSprite.Color = WhatSprite.Color == Color.Transparent ? Color.White : Color.Transparent;
                
            }
            else if(whatSpriteBlinkTimer > 250)
                WhatSprite.Color = Color.White;
        }
        
        public void NotifyOfAPanty(Panty _p)
        {
            // The call is ignored while already chasing, or while the panty still moves sideways
            // or is off the ground. The blink timer is reset before the facing test, so even a
            // panty behind the enemy restarts the solid hold: 2000 ms, or about 667 for Oyaji.
            if(TargetedPanty == null && _p.Velocity.X == 0.0f && _p.IsOnGround )
            {
                whatSpriteBlinkTimer = 2000.0;
                if(Type == EnemyType.Oyaji) whatSpriteBlinkTimer /= 3;
                // Panties behind the enemy are ignored; one at exactly the same X counts as ahead.
                if(_p.Position.X < position.X && direction == FaceDirection.Right)
                    return;
                if(_p.Position.X > position.X && direction == FaceDirection.Left)
                    return;
                TargetedPanty = _p;
                
                // WasDiscovered is kept on the panty, so the alert sound plays only the first time
                // any enemy targets that panty.
                if(!TargetedPanty.WasDiscovered)
                    pantySound.Play();
                TargetedPanty.WasDiscovered = true;
                if(State!=EnemyState.Kora)
                    State = EnemyState.LookingForPanty;
            }
        }
        
        /// <summary>
        /// The Kora state lasts until Restart.
        /// </summary>
        public void Kora()
        {
            State = EnemyState.Kora;
        }
        
        
        /// <summary>
        /// Puts the enemy back at its spawn position and facing, on the idle animation, with no
        /// target and no wait.
        /// </summary>
        public void Restart()
        {
            position = initialPosition;
            this.State = EnemyState.LookingForPlayer;
            TargetedPanty = null;
            waitTime = 0.0f;
            MoveSpeed = BaseMoveSpeed;
            sprite.PlayAnimation(idleAnimation);
            this.direction = initialDirection;
            
        }
        
        /// <summary>
        /// Draws the animated enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The phase advances 32 radians per second, about five shakes a second, and is offset
            // by X so enemies at different positions don't shake in step. The amplitude is 5% of
            // the Kora texture height.
            double timeDouble = gameTime.TotalGameTime.TotalSeconds * 2.0 * 16.0 + Position.X * -0.75f;
            koraBounce = (float)Math.Sin(
                timeDouble
            ) * 0.05f * KoraSprite.Texture.Height;

            Vector2 kpos = new Vector2(-45f, -75f);
            // The Kora sprite sits above and to the left of the enemy, or to the right when it
            // faces right.
            if(direction == FaceDirection.Right) kpos.X = 25f;
            koraBasePosition = position + kpos;
            KoraSprite.Position = koraBasePosition + new Vector2(koraBounce, 0.0f);
            bool isKora = false;
            // The enemy stands still when the player is dead, the exit has been reached, time has
            // run out or it is waiting. Only then does State choose the animation, and only then
            // is the Kora sprite drawn.
            if (!Level.Player.IsAlive ||
                Level.ReachedExit || 
                Level.TimeRemaining == TimeSpan.Zero ||
                waitTime > 0.0f)
            {
       
                switch(State)
                {
                    case EnemyState.LookingForPlayer:
                        sprite.PlayAnimation(idleAnimation);
                        break;
                        
                    case EnemyState.LookingForPanty:
                        // The question mark is drawn before the enemy body.
                        WhatSprite.Draw(spriteBatch);
                        sprite.PlayAnimation(lookForPantyAnimation);
                        break;
                        
                    case EnemyState.Kora:
                        isKora = true;
                        sprite.PlayAnimation(koraAnimation);
                        break;
                }   
                
            }
            else
            {
                // While moving, an enemy in Kora keeps that animation; every other state walks.
                if(State == EnemyState.Kora)
                    sprite.PlayAnimation(koraAnimation);
                else
                    sprite.PlayAnimation(walkAnimation);
            }
            
            
            
            // Draw facing the way the enemy is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // Right is the positive direction, so the art is drawn unflipped when facing left.
            // This call also advances the frame timer, so the animation chosen above takes effect
            // this frame.
            sprite.Draw(gameTime, spriteBatch, Position, flip);
            if(isKora)
                KoraSprite.Draw(spriteBatch);
        }
    }
    
    
    
    
}
