/*
 * Runs the end-of-game screen in two phases. First the end logo fades in from black. Holding any
 * of A, S, D, Enter, Space, or the pad's A, B, X, Y or Start, fades the logo out and switches the
 * music to the credits track; when that fade finishes, three credit layers fade in. The middle
 * layer then scrolls upward, faster while a button is held, until it reaches its stop point, where
 * a fresh press clears IsActive, ends the music and returns to the title screen. Update must run
 * once per frame, because it also records the input states that the fresh-press test compares
 * against.
 */
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Platformer
{
    public class GameFinished
    {
        private Sprite logo;
        private ContentManager content;
        /// <summary>
        /// The three credit layers start tinted black and are lightened to white, meaning untinted,
        /// by fadeCredits.
        /// </summary>
        private Sprite creditsBG;
        private Sprite creditsMiddle;
        private Sprite creditsFront;
        
        /// <summary>
        /// Holds every running fade. Only Update advances them, so the fades stall if Update isn't
        /// called.
        /// </summary>
        private InterpolatorCollection interpolators;
        public SoundEffect soundA;
        public SoundEffect soundB;
        
        
        /// <summary>
        /// Cleared here when the player leaves the credits.
        /// </summary>
        public bool IsActive = false;
        
        /// <summary>
        /// Switches the screen from the logo to the credits; this class never clears it once it is
        /// set.
        /// </summary>
        bool CreditsActive;
        
        /// <summary>
        /// Input as of the end of the previous Update, used to detect buttons that were just
        /// pressed.
        /// </summary>
        private KeyboardState prevKeyboState;
        private GamePadState prevGamePadState;
        
        PlatformerGame p;
        public GameFinished(ContentManager _content, PlatformerGame _p)
        {
            content = _content;

            CreditsActive = false;
            p = _p;
            
            interpolators = new InterpolatorCollection();
            this.IsActive = false;
            this.logo = new Sprite();
            this.logo.Texture = _content.Load<Texture2D>("Overlays\\endgame");
            // Starts black so the fade-in below can lighten it.
            this.logo.Color = Color.Black;
            
            this.creditsBG = new Sprite();
            this.creditsBG.Texture = _content.Load<Texture2D>("Credits\\fond");
            this.creditsBG.Color = Color.Black;
            
            this.creditsMiddle = new Sprite();
            this.creditsMiddle.Texture = _content.Load<Texture2D>("Credits\\credits");
            this.creditsMiddle.Color = Color.Black;            
            // The middle layer starts 360 pixels down and scrolls up from there.
            this.creditsMiddle.Position = new Vector2(0f, 360f);
            
            this.creditsFront = new Sprite();
            this.creditsFront.Texture = _content.Load<Texture2D>("Credits\\premier_plan");
            this.creditsFront.Color = Color.Black;
            
            // Fades the logo in over 0.5 as the interpolator's value runs from 0 to 1.
            interpolators.NewInterpolator(0f, 1f, 0.5f, delegate(Interpolator s) { this.logo.Color = Color.Lerp(Color.Black, Color.White, s.Value); });
            
            soundA = _content.Load<SoundEffect>("Sounds\\endgame1");
            soundB = _content.Load<SoundEffect>("Sounds\\endgame2");

        }
        
        public void Update(GameTime gt)
        {
            interpolators.Update(gt);
            
            // Any of these held starts the credits; the guard below makes that happen only once.
            if(Keyboard.GetState().IsKeyDown(Keys.A) 
                || Keyboard.GetState().IsKeyDown(Keys.S)
                || Keyboard.GetState().IsKeyDown(Keys.D)
                || Keyboard.GetState().IsKeyDown(Keys.Enter)
                || Keyboard.GetState().IsKeyDown(Keys.Space)
                || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.A)
                || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.B)
                || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.X)
                || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Y)
                || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Start)
               )
            {
                if(!CreditsActive)
                {
                CreditsActive = true;
                // The logo fades back to black, and that fade's finish callback starts the credit
                // fades, so the credits appear only after the logo is gone.
                interpolators.NewInterpolator(0f, 1f, 0.5f, delegate(Interpolator s) { this.logo.Color = Color.Lerp(Color.White, Color.Black, s.Value); }, delegate(Interpolator a){fadeCredits();});
                MediaPlayer.IsRepeating = true;
                    // Dispose any currently running track
                    if (PlatformerGame.BGMPlayer != null)
                    {
                        PlatformerGame.BGMPlayer.Dispose();
                    }
                    // Play the new one
                    PlatformerGame.BGMPlayer = PlatformerGame.CreditsBGM.CreatePlayer();
                    // The credits track loops until it is stopped.
                    PlatformerGame.BGMPlayer.Loop = true;
                    PlatformerGame.BGMPlayer.Play();

                }
            }
            
            if(CreditsActive)
            {
                if(Keyboard.GetState().IsKeyDown(Keys.A) 
                    || Keyboard.GetState().IsKeyDown(Keys.S)
                    || Keyboard.GetState().IsKeyDown(Keys.D)
                    || Keyboard.GetState().IsKeyDown(Keys.Enter)
                    || Keyboard.GetState().IsKeyDown(Keys.Space)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.A)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.B)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.X)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Y)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Start)

                       )
                {
                    // Holding a button scrolls 5.5 pixels per update instead of 0.5. The full run
                    // from 360 to -1094 is 1454 pixels: about 2908 updates at the slow rate and
                    // 265 at the fast one.
                    creditsMiddle.Position -= new Vector2(0f, 5.5f);
                }else
                {
                    creditsMiddle.Position -= new Vector2(0f, 0.5f);
                }
            }
            
            // Clamping to exactly -1094 lets the equality test below detect the end.
            if(creditsMiddle.Position.Y < -1094f)
            {
                creditsMiddle.Position = new Vector2(0f, -1094f);
            }
            
            if(creditsMiddle.Position.Y == -1094f)
            {
                // A button counts only if it is down now and was up at the previous Update, so a
                // button held through the scroll doesn't leave the credits.
                if(Keyboard.GetState().IsKeyDown(Keys.A) && prevKeyboState.IsKeyUp(Keys.A)
                    || Keyboard.GetState().IsKeyDown(Keys.S) && prevKeyboState.IsKeyUp(Keys.S)
                    || Keyboard.GetState().IsKeyDown(Keys.D) && prevKeyboState.IsKeyUp(Keys.D)
                    || Keyboard.GetState().IsKeyDown(Keys.Enter) && prevKeyboState.IsKeyUp(Keys.Enter)
                    || Keyboard.GetState().IsKeyDown(Keys.Space) && prevKeyboState.IsKeyUp(Keys.Space)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.A) && prevGamePadState.IsButtonUp(Buttons.A)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.B) && prevGamePadState.IsButtonUp(Buttons.B)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.X) && prevGamePadState.IsButtonUp(Buttons.X)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Y) && prevGamePadState.IsButtonUp(Buttons.Y)
                    || GamePad.GetState(PlatformerGame.PlayerIndex).IsButtonDown(Buttons.Start) && prevGamePadState.IsButtonUp(Buttons.Start)
                  )
                {
                    IsActive = false;
                    // Stops and disposes the music before going back to the title screen.
                    PlatformerGame.BGMPlayer.Stop();
                    if(PlatformerGame.BGMPlayer != null)
                        PlatformerGame.BGMPlayer.Dispose();
                    PlatformerGame.StaticPlatformerGame.GoToTitleScreen();
                }
            }
            
            // Recorded last, so the next Update's fresh-press test compares against this frame.
            this.prevKeyboState = Keyboard.GetState();
            this.prevGamePadState = GamePad.GetState(PlatformerGame.PlayerIndex);
        }
        
        private void fadeCredits()
        {
            // All three layers fade in together.
            interpolators.NewInterpolator(0f, 1f, 0.5f, delegate(Interpolator s) { this.creditsBG.Color = Color.Lerp(Color.Black, Color.White, s.Value); });
            interpolators.NewInterpolator(0f, 1f, 0.5f, delegate(Interpolator s) { this.creditsMiddle.Color = Color.Lerp(Color.Black,Color.White, s.Value); });
            interpolators.NewInterpolator(0f, 1f, 0.5f, delegate(Interpolator s) { this.creditsFront.Color = Color.Lerp(Color.Black, Color.White, s.Value); });
        }
        
        public void Draw(SpriteBatch _sb)
        {
            // Opens its own batch with point sampling and clamped addressing, so it must be called
            // outside any other Begin/End pair.
            _sb.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            
            if(!CreditsActive)
            {
                
                logo.Draw(_sb);
            } else
            {
                // Drawn back to front, so the front layer is drawn over the scrolling middle
                // layer.
                this.creditsBG.Draw(_sb);
                this.creditsMiddle.Draw(_sb);
                this.creditsFront.Draw(_sb);
            }
            _sb.End();
        }
    }
}
