/*
 * Runs the game's top-level loop for a 960x544 PlayStation Vita display, sending each frame to
 * whichever menu, story or end screen is active and otherwise to the current Level, while handling
 * pause, character choice and level progression. Update toggles pause on a fresh Escape or Start
 * press and, while unpaused, hands control to the first active screen before reaching gameplay
 * input and Level.Update. Levels are loaded by index from text files: LoadNextLevel advances the
 * index, and ReloadCurrentLevel steps it back one so that the same advance reloads the current
 * level. Draw renders into an 800x480 render target; during gameplay a separate target of glows is
 * multiplied over the scene before the HUD, and the result is stretched to the back buffer.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Input.Touch;
using System;
using Sce.PlayStation.Core.Audio;

namespace Platformer {

    public class PlatformerGame : Game {
        /// <summary>
        /// Background music tracks are built once, when the type is first used, from absolute paths
        /// under the application's Content folder.
        /// </summary>
        public static Bgm StoryBGM = new Bgm("/Application/Content/Sounds/GameDevIntro.mp3");
        public static Bgm MainBGM = new Bgm("/Application/Content/Sounds/GameDevMain.mp3");
        public static Bgm CreditsBGM = new Bgm("/Application/Content/Sounds/MaisonEnd.mp3");
        public enum ScreenModeEnum {VITA}; 
        /// <summary>
        /// Level files run from Content/Levels/0.txt to 19.txt; finishing the last one ends the
        /// game.
        /// </summary>
        const int numberOfLevels = 20;
        // Resources for drawing.
        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;

        //Custom RenderTargets
        private RenderTarget2D lightingRT;
        /// <summary>
        /// Blend state set up in LoadContent so that the lighting target multiplies the scene
        /// already drawn in finalRT.
        /// </summary>
        private BlendState customBS;
        /// <summary>
        /// Every screen and the gameplay scene are drawn here first, at 800x480, and only
        /// drawFinalRT copies this target to the back buffer.
        /// </summary>
        public RenderTarget2D finalRT;

        // Global content.
        private SpriteFont hudFont;

        private Texture2D winOverlay;
        private Texture2D loseOverlay;
        private Texture2D diedOverlay;

        // Meta-level game state.
        private int levelIndex = -1;
        private Level level;
        private bool wasContinuePressed;
        public static PlayerIndex PlayerIndex;

        public static PlatformerGame StaticPlatformerGame;
        public ScreenModeEnum ScreenMode;
        public LogoScreen LogoScreen;
        public PressStartScreen PressStartScreen;
        public GameFinished GameFinishedScreen;
        public GameOverScreen GameOverScreen;
        public StoryScreen StoryScreen;

        // When the time remaining is less than the warning time, it blinks on the hud.
        private static readonly TimeSpan WarningTime = TimeSpan.FromSeconds(30.0);

        // We store our input states so that we only poll once per frame,
        // then we use the same input state wherever needed
        private GamePadState gamePadState;
        private GamePadState prevGamePadState;
        private KeyboardState keyboardState;
        private KeyboardState prevKeybState;
        private TouchCollection touchState;
        private AccelerometerState accelerometerState;
        /// <summary>
        /// Destination on the 960x544 back buffer for the 800x480 finalRT; the scale is 1.2
        /// horizontally and about 1.13 vertically, so the image is not stretched evenly.
        /// </summary>
        private Rectangle psVitaDrawRectangle = new Rectangle(0, 0, 960, 544);

        // The number of levels in the Levels directory of our content. We assume that
        // levels in our content are 0-based and that all numbers under this constant
        // have levels. Obviously, a better way to do this would be to identify the
        // levels via a content manifest file that would also name the levels for the
        // player. This would allow the creation of level packs which could be
        // unlocked in a franchise or downloaded. This is an exercise left to the
        // reader ;-)

        //Pause screen vars
        public static bool GamePaused = false;
        Vector2 gamePausedStringPosition = Vector2.Zero;
        // displaying variables
        string myLivesString = string.Empty;
        string myRoomString = string.Empty;
        string myScoreString = string.Empty;
        string myPhoneString = string.Empty;
        string myTimeRemaining = string.Empty;

        //display var
        int prevPlayerLives = -10;
        int prevLevelIndex = -10;
        int prevPhonesCatched = -10;
        int prevScore = -10;
        double prevTimeRemaining = -10;

        private Vector2 finalRTPosition = new Vector2(120.0f, 72.0f);

        //Sounds
        private SoundEffect playerSelectSFX;
        private SoundEffect pauseSFX;

        //Pause screen
        public static BgmPlayer BGMPlayer;
        public static bool GuyIsSelected;
        private Sprite pauseMec; //127 211
        private Sprite pauseMeuf; //127 - 211

        /// <summary>
        /// Publishes this instance through StaticPlatformerGame so LoadNextLevel can reach the
        /// screens through it; the 960x544 back buffer size is what psVitaDrawRectangle fills.
        /// </summary>
        public PlatformerGame() 
        {
            this.graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 960;
            graphics.PreferredBackBufferHeight = 544;
            Content.RootDirectory = "Content";
            Accelerometer.Initialize();
            StaticPlatformerGame = this;
            ScreenMode = ScreenModeEnum.VITA;
        }

        protected override void LoadContent() {
            spriteBatch = new SpriteBatch(GraphicsDevice);

            // Load fonts.
            hudFont = Content.Load<SpriteFont>("Fonts\\Hud");
            // Load overlay textures.
            winOverlay = Content.Load<Texture2D>("Overlays/success");
            // The lose and died overlays use the same pixelTrans texture, so DrawHud draws that
            // texture whenever the player is dead.
            loseOverlay = Content.Load<Texture2D>("pixelTrans");
            diedOverlay = Content.Load<Texture2D>("pixelTrans");
            // Load sounds.
            try
            {
                // Any exception from setting MediaPlayer.IsRepeating is discarded, so content
                // loading goes on even if this setting fails.
                MediaPlayer.IsRepeating = true;
            }
            catch
            {
                //nothing
            }

            // Both targets are 800x480 so the lighting target lines up pixel for pixel with the
            // scene when drawn at the origin.
            lightingRT = new RenderTarget2D(GraphicsDevice, 800, 480);
            finalRT = new RenderTarget2D(GraphicsDevice, 800, 480);

            playerSelectSFX = Content.Load<SoundEffect>(@"Sounds\persoSelect");
            pauseSFX = Content.Load<SoundEffect>(@"Sounds\pause");

            // Draw and Update test these screens' IsActive flags every frame, so they must exist
            // before the first Update or Draw.
            LogoScreen = new LogoScreen(Content,this);
            PressStartScreen = new PressStartScreen(Content,this);
            GameFinishedScreen = new GameFinished(Content, this);
            GameOverScreen = new GameOverScreen(Content, this);
            StoryScreen = new StoryScreen(Content, this);

            // Pause init
            GuyIsSelected = true;
            pauseMec = new Sprite();
            pauseMec.Texture = Content.Load<Texture2D>(@"Overlays\mec");
            pauseMeuf = new Sprite();
            pauseMeuf.Texture = Content.Load<Texture2D>(@"Overlays\meuf");

            //Custom blender
            customBS = new BlendState();
            // Result colour = source x destination colour + destination x 0, which multiplies the
            // scene by the light; a scene pixel of (200,100,50) under light (0.5,1,1) becomes
            // (100,100,50).
            customBS.ColorSourceBlend = Blend.DestinationColor;
            customBS.ColorDestinationBlend = Blend.Zero;
        }

		//GoTo Titlescreen after game over
		public void GoToTitleScreen()
		{
			// Rebuilding every screen gives fresh instances, and resetting TotalScore and
			// levelIndex to -1 makes the next LoadNextLevel load level 0 with no score carried
			// over.
			LogoScreen = new LogoScreen(Content, this);
            PressStartScreen = new PressStartScreen(Content, this);
            StoryScreen = new StoryScreen(Content, this);
            GameOverScreen = new GameOverScreen(Content, this);
            GameFinishedScreen = new GameFinished(Content, this);
            Level.TotalScore = 0;
            levelIndex = -1;
		}
			
        protected override void Update(GameTime gameTime)
        {

            // Alt+Enter toggles full screen only on the frame Enter goes down, because
            // prevKeybState still holds last frame's keys at this point.
            if ((Keyboard.GetState().IsKeyDown(Keys.Enter) && Keyboard.GetState().IsKeyDown(Keys.LeftAlt)))
            {
                if (prevKeybState.IsKeyUp(Keys.Enter)) graphics.ToggleFullScreen();
            }
            
            if (Keyboard.GetState().IsKeyDown(Keys.Escape) && prevKeybState.IsKeyUp(Keys.Escape) 
                || GamePad.GetState(PlayerIndex).IsButtonDown(Buttons.Start) && prevGamePadState.IsButtonUp(Buttons.Start))
              {
                  // Unpausing reloads the player's sprite with GuyIsSelected, so a character
                  // chosen on the pause screen takes effect on resume.
                  GamePaused = !GamePaused;
                  pauseSFX.Play();
                  //reload levelMusic if needed
                  if (!GamePaused)
                      if (level != null)
                          if(level.Player != null)
                              level.Player.loadPlayerSprite(GuyIsSelected);
              }

            if (GamePaused)
            {
                // While paused, a fresh left or right press on keyboard, d-pad or left stick flips
                // between the two characters shown by DrawHud.
                if (Keyboard.GetState().IsKeyDown(Keys.Left) && prevKeybState.IsKeyUp(Keys.Left)
                    || Keyboard.GetState().IsKeyDown(Keys.Right) && prevKeybState.IsKeyUp(Keys.Right)
                    || GamePad.GetState(PlayerIndex).IsButtonDown(Buttons.DPadLeft) && prevGamePadState.IsButtonUp(Buttons.DPadLeft)
                    || GamePad.GetState(PlayerIndex).IsButtonDown(Buttons.DPadRight) && prevGamePadState.IsButtonUp(Buttons.DPadRight)
                    || GamePad.GetState(PlayerIndex).IsButtonDown(Buttons.LeftThumbstickLeft) && prevGamePadState.IsButtonUp(Buttons.LeftThumbstickLeft)
                    || GamePad.GetState(PlayerIndex).IsButtonDown(Buttons.LeftThumbstickRight) && prevGamePadState.IsButtonUp(Buttons.LeftThumbstickRight))
                {
                    GuyIsSelected = !GuyIsSelected;
                    playerSelectSFX.Play();
                }
                // Saving the previous states here keeps edge detection working on the pause
                // screen, where no other input handling runs.
                prevKeybState = Keyboard.GetState();
                prevGamePadState = GamePad.GetState(PlayerIndex);
                base.Update(gameTime);
            }
            else
            {
                // Previous states are saved before any screen runs, and the first active screen in
                // this order (logo, press start, finished, story, game over) is updated alone and
                // ends the frame.
                prevKeybState = Keyboard.GetState();
                prevGamePadState = GamePad.GetState(PlayerIndex);
                //if Splashscreen, mainmenu, gameover screen, 
                if (LogoScreen.IsActive)
                {
                    LogoScreen.Update(gameTime);
                    base.Update(gameTime);
                    return;
                }
                if (PressStartScreen.IsActive)
                {
                    PressStartScreen.Update(gameTime);
                    base.Update(gameTime);
                    return;
                }
                if (GameFinishedScreen.IsActive)
                {
                    GameFinishedScreen.Update(gameTime);
                    base.Update(gameTime);
                    return;
                }
                if (StoryScreen.IsActive)
                {
                    StoryScreen.Update(gameTime);
                    base.Update(gameTime);
                    return;
                }
                if (GameOverScreen.IsActive)
                {
                    GameOverScreen.Update(gameTime);
                    base.Update(gameTime);
                    return;
                }

                //Else, at last, the game!
                // Handle polling for our input and handling high-level input
                HandleInput();
                // Only reached when no screen is active; level must already have been loaded
                // through LoadNextLevel or this call fails.
                level.Update(gameTime, keyboardState, gamePadState, touchState, accelerometerState, Window.CurrentOrientation);
                base.Update(gameTime);
            }

        }
            

        /// <summary>
        /// Handles input for continuing after a life or a level ends.
        /// </summary>
        private void HandleInput()
        {
            // get all of our input states
            keyboardState = Keyboard.GetState();
            gamePadState = GamePad.GetState(PlayerIndex);
            touchState = TouchPanel.GetState();
            accelerometerState = Accelerometer.GetState();

            // Any of these keys, gamepad A or a touch counts as continue; wasContinuePressed makes
            // it act only on the frame the press begins.
            bool continuePressed =
                keyboardState.IsKeyDown(Keys.Space) ||
                keyboardState.IsKeyDown(Keys.Enter) ||
                keyboardState.IsKeyDown(Keys.A) ||
                keyboardState.IsKeyDown(Keys.S) ||
                keyboardState.IsKeyDown(Keys.D) ||
                gamePadState.IsButtonDown(Buttons.A) ||
                touchState.AnyTouch();

            // A dead player gets a new life in place; otherwise, only once time has run out,
            // continuing either advances (exit reached) or replays the level at the cost of a
            // life.
            if (!wasContinuePressed && continuePressed)
            {
                if (!level.Player.IsAlive)
                {
                    level.StartNewLife();
                }
                else if (level.TimeRemaining == TimeSpan.Zero)
                {
                    if (level.ReachedExit)
                        LoadNextLevel();
                    else
                    {
                        ReloadCurrentLevel();
                    }
                }
            }

            wasContinuePressed = continuePressed;
        }

        /// <summary>
        /// Loads the next level.
        /// </summary>
        public void LoadNextLevel()
        {
            // The finished level's points are banked into TotalScore before LevelScore is cleared,
            // so the HUD total stays the same across the switch.
            Level.TotalScore += Level.LevelScore;
            Level.LevelScore = 0;
            LoadNextLevel(null);
        }
        /// <summary>
        /// Loads the next level.
        /// </summary>
        private void LoadNextLevel(int? _playerLife)
        {
            // A null life count compares as false here, so plain level advances skip this; only
            // ReloadCurrentLevel can pass a negative count, which shows game over and loads
            // nothing.
            if (_playerLife < 0)
            {
                StaticPlatformerGame.GameOverScreen.IsActive = true;
                return;
            }

            // After the last level this shows the finished screen and stops the music, then still
            // runs on: the modulo below wraps 19 to 0 and level 0 is loaded behind that screen.
            if (levelIndex == numberOfLevels - 1)
            {
                GameFinishedScreen.IsActive = true;
                // handle BGM null
                if (BGMPlayer != null)
                {
                    BGMPlayer.Stop();
                    BGMPlayer.Dispose();
                }
                GameFinishedScreen.soundA.Play();
                GameFinishedScreen.soundB.Play();
            }


            // From -1 the first call loads level 0; from 19 it wraps to 0.
            levelIndex = (levelIndex + 1) % numberOfLevels;
            if (level != null)
                level.Dispose();

            // Load the level.
            string levelPath = string.Format("Content/Levels/{0}.txt", levelIndex);
            // The old level is disposed before the new one is built, and the file stream is closed
            // once the Level constructor returns.
            using (Stream fileStream = TitleContainer.OpenStream(levelPath))
                level = new Level(Services, fileStream, levelIndex);
            // A reload carries the reduced life count into the freshly built player; a normal
            // advance keeps whatever lives the new Level gives.
            if (_playerLife !=null)
                level.Player.Lives = (int)_playerLife;
        }

        /// <summary>
        /// Re-Loads the current level.
        /// </summary>
        private void ReloadCurrentLevel()
        {
            // The failed attempt's points are dropped and one life is spent; with 0 lives left the
            // count becomes -1 and LoadNextLevel shows game over.
            Level.LevelScore = 0;
            level.Player.Lives--;
            int savePlayerLife = level.Player.Lives;
            // Stepping the index back cancels the increment in LoadNextLevel, so index 3 becomes 2
            // and is loaded again as 3.
            levelIndex--;
            // Now Load the level.
            LoadNextLevel(savePlayerLife);
        }

        private void switchToFinalRT()
        {
            // Clearing to black gives every screen a clean 800x480 frame before it draws.
            GraphicsDevice.SetRenderTarget(finalRT);
            GraphicsDevice.Clear(Color.Black);
        }

        private void drawFinalRT()
        {
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);

            // LinearClamp smooths the uneven upscale from 800x480 to 960x544; the back buffer is
            // cleared first so nothing from earlier frames remains.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.LinearClamp, null, null);

            spriteBatch.Draw(finalRT,
                psVitaDrawRectangle,
                null,
                Color.White,
                0.0f,
                Vector2.Zero,
                SpriteEffects.None,
                0.50f);

            spriteBatch.End();
        }

        /// <summary>
        /// Draws the game from background to foreground.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // Each active screen draws through finalRT and ends the frame; the check order differs
            // from Update, but only matters if more than one screen is active.
            if (LogoScreen.IsActive)
            {
                switchToFinalRT();
                LogoScreen.Draw(spriteBatch);
                drawFinalRT();
                base.Draw(gameTime);
                return;
            }
            if (PressStartScreen.IsActive)
            {
                switchToFinalRT();
                PressStartScreen.Draw(spriteBatch);
                drawFinalRT();
                base.Draw(gameTime);
                return;
            }
            if (StoryScreen.IsActive)
            {
                switchToFinalRT();
                StoryScreen.Draw(spriteBatch);
                drawFinalRT();
                base.Draw(gameTime);
                return;
            }
            if (GameFinishedScreen.IsActive)
            {
                switchToFinalRT();
                GameFinishedScreen.Draw(spriteBatch);
                drawFinalRT();
                base.Draw(gameTime);
                return;
            }
            if (GameOverScreen.IsActive)
            {
                switchToFinalRT();
                GameOverScreen.Draw(spriteBatch);
                drawFinalRT();
                base.Draw(gameTime);
                return;
            }


            //Else, at last, the game!
            GraphicsDevice.SetRenderTarget(lightingRT);
            // The clear colour is the ambient light: after the multiply, unlit parts of the scene
            // are tinted by (88,57,114)/255, and glows drawn additively on top brighten their
            // areas.
            graphics.GraphicsDevice.Clear(new Color(88, 57, 114));

            // Draw lighting from the player and the gems
            spriteBatch.Begin(SpriteSortMode.FrontToBack, BlendState.Additive, SamplerState.PointClamp, null, null, null);
            level.Player.Glow.Draw(spriteBatch);

            // The exit door only lights up once all three traces are collected, the same count
            // shown on the HUD.
            if (level.Player.PhonesCatched == 3)
            {
                level.DoorGlow.Draw(spriteBatch);
            }

            foreach (Enemy enemy in level.enemies)
            {
                // Enemies in the LookingForPanty state lose their glow; inactive gems give no
                // light.
                if (enemy.State != EnemyState.LookingForPanty)
                    enemy.Glow.Draw(spriteBatch);
            }
            foreach (Gem gem in level.gems)
            {
                if (gem.IsActive)
                    gem.Glow.Draw(spriteBatch);
            }

            spriteBatch.End();

            switchToFinalRT();
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            level.Draw(gameTime, spriteBatch);
            spriteBatch.End();

            //Must be after switchToFinalRT otherwise the lightning RT recieve the final scene
            spriteBatch.Begin(SpriteSortMode.Deferred, customBS, SamplerState.PointClamp, null, null);
            // Drawn at the origin at scale 1 so each lighting pixel multiplies the matching scene
            // pixel in finalRT.
            spriteBatch.Draw(lightingRT, Vector2.Zero, null, Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0.5f);
            spriteBatch.End();

            // The HUD is drawn after the lighting pass so its text and overlays stay at full
            // brightness.
            spriteBatch.Begin(SpriteSortMode.Deferred, null, SamplerState.PointClamp, null, null);
            DrawHud();
            spriteBatch.End();
            drawFinalRT();

            base.Draw(gameTime);
        }

        private void DrawHud()
        {
            // While paused, the HUD shows only the chosen character's picture in place of all
            // other readouts.
            if (GamePaused)
            {
                if (GuyIsSelected)
                    pauseMec.Draw(spriteBatch);
                else
                    pauseMeuf.Draw(spriteBatch);
                return;
            }

            // Centre of the viewport's title-safe area, used to place the status overlay.
            Rectangle titleSafeArea = GraphicsDevice.Viewport.TitleSafeArea;
            Vector2 hudLocation = new Vector2(titleSafeArea.X + 8, titleSafeArea.Y + 8);
            Vector2 center = new Vector2(titleSafeArea.X + titleSafeArea.Width / 2.0f,
                                         titleSafeArea.Y + titleSafeArea.Height / 2.0f);

            // Fill 0 if value is one char
            if (level.TimeRemaining.TotalSeconds != prevTimeRemaining)
                myTimeRemaining = "TIME: " + level.TimeRemaining.Minutes.ToString("00") + ":" + level.TimeRemaining.Seconds.ToString("00");

            // Time stays white while more than 30 seconds remain or once the exit is reached;
            // below that it alternates, white on even and red on odd whole seconds, so it blinks.
            Color timeColor;
            if (level.TimeRemaining > WarningTime ||
                level.ReachedExit ||
                (int)level.TimeRemaining.TotalSeconds % 2 == 0)
            {
                timeColor = Color.White;
            }
            else
            {
                timeColor = Color.Red;
            }

            // Update Displayed string is necesarry
            if (level.Player.Lives != prevPlayerLives)
                myLivesString = "TRY: " + level.Player.Lives;
            // Rooms count down: levelIndex 0 shows ROOM: 20 and the last level shows ROOM: 1.
            if (levelIndex != prevLevelIndex)
                myRoomString = "ROOM: " + (numberOfLevels - levelIndex).ToString();
            if (level.Player.PhonesCatched != prevPhonesCatched)
                myPhoneString = "TRACES: " + level.Player.PhonesCatched.ToString() + "/3";
            // The score shown includes points from the current level that have not yet been banked
            // into TotalScore.
            if (Level.TotalScore+Level.LevelScore != prevScore)
                myScoreString = "SCORE: " + (Level.TotalScore + Level.LevelScore).ToString();

            // Here update with strings and the previous ones
            DrawShadowedString(hudFont, myTimeRemaining, new Vector2(655f, 10f), timeColor);
            DrawShadowedString(hudFont, myLivesString, new Vector2(10f, 10f), Color.White);
            DrawShadowedString(hudFont, myRoomString, new Vector2(150f, 10f), Color.White);
            DrawShadowedString(hudFont, myScoreString, new Vector2(320f, 10f), Color.White);
            DrawShadowedString(hudFont, myPhoneString, new Vector2(470f, 10f), Color.White);

            Texture2D status = null;
            // When time is up without reaching the exit, the death animation is triggered on every
            // HUD draw and no overlay is chosen.
            if (level.TimeRemaining == TimeSpan.Zero)
            {
                if (level.ReachedExit)
                    status = winOverlay;
                else
                    level.Player.PlayDieAnim();
            }
            else if (!level.Player.IsAlive)
            {
                status = diedOverlay;
            }

            if (status != null)
            {
                // Overlay image in the middle of the screen.
                // (Could also include text in the same graphic.)
                Vector2 statusSize = new Vector2(status.Width, status.Height);
                // Subtracting half the texture size from the centre puts the overlay's middle on
                // the screen's middle.
                spriteBatch.Draw(status, center - statusSize / 2, Color.White);
            }

            //Save for hud optim
            prevPlayerLives = level.Player.Lives;
            // Storing this frame's values lets the next call rebuild only the strings whose
            // numbers changed.
            prevLevelIndex = levelIndex;
            prevPhonesCatched = level.Player.PhonesCatched;
            prevScore = Level.TotalScore + Level.LevelScore;
            prevTimeRemaining = level.TimeRemaining.TotalSeconds;
        }

        private void DrawShadowedString(SpriteFont font, string value, Vector2 position, Color color)
        {
            // A black copy one pixel down and right is drawn first, so the coloured text on top
            // gets a drop shadow.
            spriteBatch.DrawString(font, value, position + new Vector2(1.0f, 1.0f), Color.Black);
            spriteBatch.DrawString(font, value, position, color);
        }
    }
}
