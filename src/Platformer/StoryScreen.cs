/*
 * Shows a three-page story before play. The image fades in from black, and each confirming press
 * advances from story0 to story1 to story2. A press on the last page fades to black, then starts
 * the looping main music and loads the next level. Interpolator callbacks clear the transitioning
 * flag and hand control back to PlatformerGame, and Update must be called each frame for fades to
 * advance.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Platformer
{
    /// <summary>
    /// ストーリー画面に関するクラス。
    /// </summary>
    public class StoryScreen
    {
        /// <summary>
        /// Input states from the previous Update, used to tell a fresh press from a held key.
        /// </summary>
        KeyboardState prevKeybState;
        GamePadState prevGamePadState;
        Sprite background;
        public bool IsActive = false;

        PlatformerGame p;
        InterpolatorCollection interpolators;

        Texture2D texA;
        Texture2D texB;
        Texture2D texC;

        /// <summary>
        /// True while a fade runs; input is ignored until the first fade-in completes.
        /// </summary>
        bool transitioning = true;


        public StoryScreen(ContentManager _content, PlatformerGame _p)
        {
            interpolators = new InterpolatorCollection();
            
            p = _p;
            IsActive = false;

            texA = _content.Load<Texture2D>("StoryScreen\\story0");
            texB = _content.Load<Texture2D>("StoryScreen\\story1");
            texC = _content.Load<Texture2D>("StoryScreen\\story2");
            
            background = new Sprite();
            background.Texture = texA;
            background.Color = Color.Black;

            // Fades the page from black to white with a length of 0.5; its completion clears
            // transitioning.
            interpolators.NewInterpolator(
                0f, 1f, 0.5f,
                s => background.Color = Color.Lerp(Color.Black, Color.White, s.Value),
                t => deactivateTransitioning()
                );

            interpolators.NewInterpolator(
                0f, 1f, 0.5f,
                t => background.Color = Color.Lerp(Color.Black, Color.White, t.Value),
                null
                );
        }

        private void deactivateTransitioning()
        {
            transitioning = false;
        }

        public void Update(GameTime gt)
        {
            interpolators.Update(gt);

            if (!transitioning && IsActive)
            {
                // A press counts only if that key or button was up last frame, so holding Space
                // does not skip several pages at once.
                if (Keyboard.GetState().IsKeyDown(Keys.Space) && prevKeybState.IsKeyUp(Keys.Space) ||
                    Keyboard.GetState().IsKeyDown(Keys.A) && prevKeybState.IsKeyUp(Keys.A) ||
                    Keyboard.GetState().IsKeyDown(Keys.S) && prevKeybState.IsKeyUp(Keys.S) ||
                    Keyboard.GetState().IsKeyDown(Keys.D) && prevKeybState.IsKeyUp(Keys.D) ||
                    Keyboard.GetState().IsKeyDown(Keys.Enter) && prevKeybState.IsKeyUp(Keys.Enter) ||
                    GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.A) && prevGamePadState.IsButtonUp(Buttons.A))
                {
                    // On the last page, fade white to black and leave through goToNextScreen;
                    // setting transitioning blocks further presses during the fade.
                    if (background.Texture == texC)
                    {
                        interpolators.NewInterpolator(
                            0f, 1f, 0.5f, 
                            s => background.Color = Color.Lerp(Color.White, Color.Black, s.Value),
                            a => goToNextScreen()
                            );
                        transitioning = true;
                    }
                    else
                    {
                        // story1 advances to story2, and any other page (story0) advances to
                        // story1.
                        if (background.Texture == texB)
                            background.Texture = texC;
                        else
                            background.Texture = texB;
                    }
                }

            }

            // Recorded even while inactive, so a key already held when the screen becomes active
            // is not taken as a new press.
            prevKeybState = Keyboard.GetState();
            prevGamePadState = GamePad.GetState(PlatformerGame.PlayerIndex);
        }

        private void goToNextScreen()
        {
            MediaPlayer.IsRepeating = true;

            // The old player is disposed before the static field is overwritten with a new looping
            // player made from MainBGM.
            if (PlatformerGame.BGMPlayer != null)
                PlatformerGame.BGMPlayer.Dispose();
            PlatformerGame.BGMPlayer = PlatformerGame.MainBGM.CreatePlayer();
            PlatformerGame.BGMPlayer.Loop = true;
            PlatformerGame.BGMPlayer.Play();
            p.LoadNextLevel();
            IsActive = false;
        }

        public void Draw(SpriteBatch _sb)
        {
            // PointClamp samples the texture without filtering.
            _sb.Begin(SpriteSortMode.Deferred,
                        null,
                        SamplerState.PointClamp,
                        null, null);

            background.Draw(_sb);

            _sb.End();
        }

    }
}
