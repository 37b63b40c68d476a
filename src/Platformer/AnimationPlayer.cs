using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Platformer
{
    struct AnimationPlayer
    {
        // Gets the animation which is currently playing.
        Animation animation;
        public Animation Animation
        {
            get { return animation; }
        }
                public bool HasFinished;
        // Gets the current frame index.
        int frameIndex;
        public int FrameIndex
        {
            get { return frameIndex; }
        }
        
        // The amount of time in seconds that the current frame has been shown for.
        float time;

        
        // Gets a texture origin at the bottom center of each frame.
        public Vector2 Origin
        {
            get { return new Vector2(Animation.FrameWidth / 2.0f, Animation.FrameHeight); }
        }
        
        /// <summary>
        /// Begins or continues playback of an animation.
        /// </summary>
        public void PlayAnimation(Animation animation)
        {
            PlayAnimation(animation, false);
        }
        public void PlayAnimation(Animation animation, bool _forceAnimRestart)
        {
            // Any call clears HasFinished, even when the same animation keeps playing unrestarted.
            HasFinished = false;
            // If this animation is already running, do not restart it.
            if (Animation == animation && !_forceAnimRestart)
                return;
            
            // Start the new animation.
            this.animation = animation;
            this.frameIndex = 0;
            this.time = 0.0f;
        }
        
        /// <summary>
        /// Advances the time position and draws the current frame of the animation.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Vector2 position, SpriteEffects spriteEffects)
        {
            
            // While paused, time does not advance but the current frame is still drawn, so the
            // sprite freezes rather than vanishing.
            if (!PlatformerGame.GamePaused)
            {
                
                if (Animation == null)
                    throw new NotSupportedException("No animation is currently playing.");
                
                // HasFinished is set from the frame shown before this advance, so it turns true
                // one draw after the last frame first appears.
                if(frameIndex==animation.FrameCount-1) HasFinished = true;
                
                time += (float)gameTime.ElapsedGameTime.TotalSeconds;
                
                // The loop consumes whole frame durations, so a long frame time skips several
                // frames instead of slowing the animation down.
                while (time > Animation.FrameTime)
                {
                    time -= Animation.FrameTime;
                    
                    if (Animation.IsLooping)
                    {
                        // Looping wraps to frame 0; non-looping clamps on the last frame and stays
                        // there.
                        frameIndex = (frameIndex + 1) % Animation.FrameCount;
                    }
                    else
                    {
                        frameIndex = Math.Min(frameIndex + 1, Animation.FrameCount - 1);
                    }
                }
                
            }
            // The source rectangle uses the texture height as frame width, matching the
            // square-frame rule in Animation.
            Rectangle source = new Rectangle(FrameIndex * Animation.Texture.Height, 0, Animation.Texture.Height, Animation.Texture.Height);
            
            spriteBatch.Draw(Animation.Texture, position, source, Color.White, 0.0f, Origin, 1.0f, spriteEffects, 0.0f);            
        }
    }
}
