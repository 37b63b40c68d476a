using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Platformer
{
    /// <summary>
    /// Stores the Texture, FrameTime, and IsLooping parameters for a given animation.
    /// </summary>
    class Animation
    {
        // All frames in the animation arranged horizontally.
        Texture2D texture;
        public Texture2D Texture
        {
            get { return texture; }
        }

        // Duration or time (in seconds) of each frame.
        float frameTime;
        public float FrameTime
        {
            get { return frameTime; }
        }

        // When the end of the animation is reached, should it automatically loop?
        bool isLooping;
        public bool IsLooping
        {
            get { return isLooping; }
        }

        /// <summary>
        /// Frames are assumed square, so the count is strip width over strip height; a 512x64 strip
        /// gives 8 frames.
        /// </summary>
        public int FrameCount {get { return Texture.Width / FrameWidth; }}
        /// <summary>
        /// Width is taken from Height on purpose, which keeps frames square; a strip whose width is
        /// not a multiple of its height drops the remainder.
        /// </summary>
        public int FrameWidth{get{return Texture.Height;}}
        public int FrameHeight{get{return Texture.Height;}}
        
        /// <summary>
        /// Constructs a new animation.
        /// </summary>
        public Animation(Texture2D texture, float frameTime, bool isLooping)
        {
            this.texture = texture;
            this.frameTime = frameTime;
            this.isLooping = isLooping;
            
        }      
        
    }
}
