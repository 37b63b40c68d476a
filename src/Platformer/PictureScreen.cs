/*
 * Shows one picture that fades in from black, then turns each fresh key or button press into a
 * call to Pressed. The constructor queues the fade-in. Update advances it, then compares this
 * frame's keyboard and pad state with the last frame's, so only an up-to-down change counts.
 * FadedIn clears transitioning, which opens input. Subclasses override FadedIn and Pressed.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Platformer
{
    /// <summary>
    /// A screen showing one picture: it fades the picture in from black, then hands each fresh
    /// press of Space, Enter, A, S, D or pad A/Start to Pressed.
    /// </summary>
    public abstract class PictureScreen
    {
        public bool IsActive = false;

        protected PlatformerGame p;
        protected InterpolatorCollection interpolators;
        protected Sprite picture;

        KeyboardState prevKeybState;
        GamePadState prevGamePadState;

        /// <summary>Starts true so input is ignored until the fade-in finishes.</summary>
        protected bool transitioning = true;

        protected PictureScreen(ContentManager _content, PlatformerGame _p, string texture)
        {
            interpolators = new InterpolatorCollection();
            p = _p;

            picture = new Sprite();
            picture.Texture = _content.Load<Texture2D>(texture);
            picture.Color = Color.Black;

            // Half a second from black to full colour; its end calls the virtual FadedIn, so an
            // override that skips the base keeps input closed.
            Fade(0f, 1f, 0.5f, t => FadedIn());
        }

        /// <summary>Fades the picture between black (0) and its colours (1).</summary>
        protected void Fade(float from, float to, float length, System.Action<Interpolator> completed)
        {
            // The tint goes from black to white, and white draws the texture in its own colours; a
            // Value of 0.5 gives mid-grey.
            interpolators.NewInterpolator(from, to, length,
                s => picture.Color = Color.Lerp(Color.Black, Color.White, s.Value),
                completed);
        }

        protected virtual void FadedIn()
        {
            transitioning = false;
        }

        protected virtual void Pressed()
        {
        }

        public void Update(GameTime gt)
        {
            // Fades advance before the input check, whether or not the screen is active.
            interpolators.Update(gt);

            KeyboardState keyb = Keyboard.GetState();
            GamePadState pad = GamePad.GetState(PlatformerGame.PlayerIndex);
            if (!transitioning && IsActive &&
                (keyb.IsKeyDown(Keys.Space) && prevKeybState.IsKeyUp(Keys.Space) ||
                 keyb.IsKeyDown(Keys.Enter) && prevKeybState.IsKeyUp(Keys.Enter) ||
                 keyb.IsKeyDown(Keys.A) && prevKeybState.IsKeyUp(Keys.A) ||
                 keyb.IsKeyDown(Keys.S) && prevKeybState.IsKeyUp(Keys.S) ||
                 keyb.IsKeyDown(Keys.D) && prevKeybState.IsKeyUp(Keys.D) ||
                 pad.IsButtonDown(Buttons.A) && prevGamePadState.IsButtonUp(Buttons.A) ||
                 pad.IsButtonDown(Buttons.Start) && prevGamePadState.IsButtonUp(Buttons.Start)))
            {
                Pressed();
            }

            // Stored every frame, even while inactive or transitioning, so a key held through the
            // fade-in does not fire when it ends.
            prevKeybState = keyb;
            prevGamePadState = pad;
        }

        public void Draw(SpriteBatch _sb)
        {
            // Opens and closes its own batch, so the caller must not have one begun.
            _sb.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            picture.Draw(_sb);
            _sb.End();
        }
    }
}
