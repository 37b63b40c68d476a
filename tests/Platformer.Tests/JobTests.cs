/*
 * End-to-end tests, each playing one job of the game through GameTest's helpers on the fixture's
 * single game thread. Play first resets screens, pause, character and scores. Each body then
 * builds a room from text lines or loads a numbered room file. It steps frames with held keys and
 * checks positions, states, scores and the HUD strings that Hud reads after a Draw. Music checks
 * capture the console, where the music player writes one line on each Play and Stop. All tests
 * share one game, so each one starts from Play's reset and not from a fresh instance.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Platformer;
using Xunit;

/// <summary>One test a job, as a player runs it.</summary>
public class JobTests : GameTest
{
    public JobTests(GameFixture fixture) : base(fixture) { }

    [Fact]
    public void LogoTitleAndStoryLeadIntoTheFirstRoomWithTheirMusic()
    {
        Play(() =>
        {
            StringWriter console = new StringWriter();
            WithConsole(console, () =>
            {
                // StepUntil allows 180 frames, three seconds at the fixed 60-per-second step, for
                // the logo to hand over to the title.
                game.GoToTitleScreen();
                Assert.True(game.LogoScreen.IsActive);
                StepUntil(() => game.PressStartScreen.IsActive, 180);
                Assert.False(game.LogoScreen.IsActive);

                Step(40);
                // Press gives one frame up, one down and one up again, so the screen sees a new
                // press and not a key that was already held.
                Press(Keys.Space);
                Assert.True(game.StoryScreen.IsActive);
                // The title's press starts the story music, which the console names as
                // GameDevIntro.mp3.
                Assert.Contains("playing GameDevIntro.mp3", console.ToString());

                for (int picture = 0; picture < 3; picture++)
                {
                    Step(40);
                    Press(Keys.Space);
                }
                StepUntil(() => !game.StoryScreen.IsActive, 40);
                // EndsWith checks only the last music line: the looping main track has replaced
                // the story track. The HUD counts rooms down, so room file index i shows as 20 - i
                // and index 0 reads ROOM: 20.
                Assert.EndsWith("playing GameDevMain.mp3 (loop)", console.ToString().Trim());
                Assert.Equal("ROOM: 20", Hud("myRoomString"));
            });
        });
    }

    [Fact]
    public void EveryRoomLoadsAndTheHudShowsItsState()
    {
        Play(() =>
        {
            // Loads every room file from the last index down to 0, leaving the game in room 0 for
            // the HUD checks. Each room is expected to hold exactly three gems and at least one
            // enemy.
            for (int index = 19; index >= 0; index--)
            {
                LoadRoom(index);
                Assert.Equal(3, Level.gems.Count);
                Assert.NotEmpty(Level.enemies);
            }
            // The HUD strings are checked one second (60 frames) into room 0.
            Step(60);
            Assert.Equal("TRY: 3", Hud("myLivesString"));
            Assert.Equal("ROOM: 20", Hud("myRoomString"));
            Assert.Equal("SCORE: 0", Hud("myScoreString"));
            Assert.Equal("TRACES: 0/3", Hud("myPhoneString"));
            Assert.Equal("TIME: 01:29", Hud("myTimeRemaining"));
        });
    }

    [Fact]
    public void PlayerWalksRunsJumpsOntoAPlatformAndIsStoppedByWalls()
    {
        Play(() =>
        {
            // Rows are read top to bottom: # wall, - platform, P the player's start, X the exit, .
            // empty. The edges asserted below imply tiles 20 wide and 16 high, so row 2 starts at
            // y 32 and the floor row 5 at y 80.
            Level level = Room(
                "#........#",
                "#........#",
                "#...---..#",
                "#........#",
                "#....P..X#",
                "##########");
            Player player = level.Player;
            Vector2 start = player.Position;

            Step(30, Keys.Left);
            float walked = start.X - player.Position.X;
            // StartNewLife puts the player back at P, so the walk and the run, with A held
            // alongside Left, are measured from the same point.
            level.StartNewLife();
            Step(30, Keys.Left, Keys.A);
            float ran = start.X - player.Position.X;
            Assert.True(walked > 20 && ran > walked, walked + " walked, " + ran + " ran");

            // Two more seconds of walking left press the player against column 0's wall, which
            // ends at x 20.
            Step(120, Keys.Left);
            Assert.Equal(20, player.BoundingRectangle.Left);

            level.StartNewLife();
            // P stands under the platform. Holding Space for 40 frames jumps, and 30 free frames
            // let the player land on the platform's top at y 32.
            Step(40, Keys.Space);
            Step(30);
            Assert.True(player.IsOnGround);
            Assert.Equal(32f, player.Position.Y);

            // Walking right off the platform's end drops the player to the floor top at y 80, and
            // column 9's wall stops the player at x 180.
            Step(120, Keys.Right);
            Assert.Equal(180, player.BoundingRectangle.Right);
            Assert.Equal(80f, player.Position.Y);
        });
    }

    [Fact]
    public void ThreeTracesOpenTheExitWhoseTimeBonusGoesToTheScoreOfTheNextRoom()
    {
        Play(() =>
        {
            // T marks a trace. Walking right crosses the exit X before the three traces, and
            // ReachedExit stays false afterwards, so passing the exit without the traces does not
            // finish the room.
            Level level = Room(
                "###########",
                "#.........#",
                "#P.X.TTT..#",
                "###########");
            // With levelIndex 4, the next load takes room file 5, which the HUD shows as ROOM: 15.
            Set(game, "levelIndex", 4);
            Step(150, Keys.Right);
            Assert.Equal(3, level.Player.PhonesCatched);
            // Each trace adds 100: 3 × 100 = 300.
            Assert.Equal(300, Level.LevelScore);
            Assert.False(level.ReachedExit);
            Assert.Equal("TRACES: 3/3", Hud("myPhoneString"));

            StepUntil(() => level.ReachedExit, 120, Keys.Left);
            // The bonus is 5 points per remaining second, rounded up: 42.3 seconds left gives 5 ×
            // 43 = 215. The remaining time is then expected to run to zero within 60 frames,
            // leaving the bonus in LevelScore.
            int bonus = 5 * (int)Math.Ceiling(level.TimeRemaining.TotalSeconds);
            StepUntil(() => level.TimeRemaining == TimeSpan.Zero, 60);
            Assert.Equal(300 + bonus, Level.LevelScore);

            // A press loads a new Level, and the room's score carries into TotalScore.
            Press(Keys.Space);
            Assert.NotSame(level, Level);
            Assert.Equal(300 + bonus, Level.TotalScore);
            Assert.Equal("ROOM: 15", Hud("myRoomString"));
        });
    }

    [Fact]
    public void AnEnemyThatSeesThePlayerScoldsAndAPressStartsANewLife()
    {
        Play(() =>
        {
            Level level = Room(
                "##############",
                "#............#",
                "#P........o.X#",
                "##############");
            Enemy enemy = level.enemies[0];
            Vector2 enemyStart = enemy.Position;
            Step(30);
            Assert.True(enemy.Position.X < enemyStart.X);

            // StepUntil fails the test if the player is still alive after 300 frames.
            StepUntil(() => !level.Player.IsAlive, 300);
            Assert.Equal(EnemyState.Kora, enemy.State);

            // After the press the player is back at x 30, the middle of column 1 (20 + 20 / 2).
            // The enemy is back within 3 pixels of its start and in the state it starts in.
            Press(Keys.Space);
            Assert.True(level.Player.IsAlive);
            Assert.Equal(30f, level.Player.Position.X);
            Assert.InRange(enemy.Position.X, enemyStart.X - 3, enemyStart.X);
            Assert.Equal(EnemyState.LookingForPlayer, enemy.State);
        });
    }

    [Fact]
    public void AThrownPantyLuresAnEnemyAndGoesAndAnUnfoundOneExpires()
    {
        Play(() =>
        {
            Level level = Room(
                "#....................#",
                "#....................#",
                "#P.........g........X#",
                "######################");
            Enemy enemy = level.enemies[0];
            // D throws a panty. The single new one must draw the enemy into LookingForPanty within
            // 60 frames and must lie to the player's right.
            Press(Keys.D);
            Panty panty = Assert.Single(level.panties);
            StepUntil(() => enemy.TargetedPanty == panty, 60);
            Assert.Equal(EnemyState.LookingForPanty, enemy.State);
            Assert.True(panty.Position.X > level.Player.Position.X);

            StepUntil(() => level.panties.Count == 0, 240);
            Assert.True(panty.WasDiscovered);
            Assert.True(level.Player.IsAlive);

            // One frame holding Left turns the player before the second throw. That panty is
            // expected to leave the list through ToBeDestroyed, undiscovered, within 200 frames.
            level.StartNewLife();
            Step(1, Keys.Left);
            Press(Keys.D);
            panty = Assert.Single(level.panties);
            StepUntil(() => level.panties.Count == 0, 200);
            Assert.True(panty.ToBeDestroyed);
            Assert.False(panty.WasDiscovered);
        });
    }

    [Fact]
    public void TimeUpReloadsTheRoomWithATryLessUntilGameOverLeadsToTheTitle()
    {
        Play(() =>
        {
            // LevelScore starts at 100 so that the final SCORE: 0 check shows the next game does
            // not inherit it.
            Level.LevelScore = 100;
            LoadRoom(3);
            // Each pass sets the private remaining time to 0.05 s, which five frames of about
            // 0.0167 s use up. Then a press reloads room file 3, still shown as ROOM: 17, with one
            // try fewer each time: 2, 1, then 0.
            for (int lives = 2; lives >= 0; lives--)
            {
                Set(Level, "timeRemaining", TimeSpan.FromSeconds(0.05));
                Step(5);
                Draw();
                Press(Keys.Space);
                Assert.Equal(lives, Level.Player.Lives);
                Assert.Equal("ROOM: 17", Hud("myRoomString"));
            }
            // With no tries left, a used-up time and a press bring up the game over screen instead
            // of a reload.
            Set(Level, "timeRemaining", TimeSpan.Zero);
            Press(Keys.Space);
            Assert.True(game.GameOverScreen.IsActive);

            Step(40);
            Press(Keys.Enter);
            Assert.True(game.LogoScreen.IsActive);
            Assert.False(game.GameOverScreen.IsActive);

            // The next game, started as the story ends, does not keep this one's score.
            game.LogoScreen.IsActive = false;
            game.LoadNextLevel();
            Assert.Equal("SCORE: 0", Hud("myScoreString"));
        });
    }

    [Fact]
    public void FinishingTheLastRoomShowsTheEndingThenCreditsThenTheTitle()
    {
        Play(() =>
        {
            StringWriter console = new StringWriter();
            WithConsole(console, () =>
            {
                // A second ending in the same run starts over: music and a scroll from the top.
                for (int ending = 1; ending <= 2; ending++)
                {
                    // LoadRoom(19) loads the last room file, and the LoadNextLevel after it goes
                    // past the end, which brings up the finished screen.
                    LoadRoom(19);
                    game.LoadNextLevel();
                    game.LogoScreen.IsActive = false;
                    Assert.True(game.GameFinishedScreen.IsActive);

                    // The credits must sit at y 360 after 20 frames, then scroll to y -1094 within
                    // 300 frames while Space is held.
                    Sprite credits = (Sprite)Get(game.GameFinishedScreen, "creditsMiddle");
                    Step(20);
                    Assert.Equal(360f, credits.Position.Y);
                    StepUntil(() => credits.Position.Y == -1094f, 300, Keys.Space);
                    // Split yields one more piece than there are matches, so this counts the
                    // ending track's Play lines: 1 after the first ending, 2 after the second.
                    Assert.Equal(ending, console.ToString().Split("playing MaisonEnd.mp3").Length - 1);

                    Press(Keys.Space);
                    Assert.False(game.GameFinishedScreen.IsActive);
                    Assert.True(game.LogoScreen.IsActive);
                    Assert.Contains("stopped MaisonEnd.mp3", console.ToString());
                }
            });
        });
    }

    [Fact]
    public void ThePauseScreenSwitchesTheCharacterDrawnAfterResuming()
    {
        Play(() =>
        {
            LoadRoom(0);
            // While paused, Right switches the selection away from the guy and leaves the player
            // where it stood.
            Press(Keys.Escape);
            Assert.True(PlatformerGame.GamePaused);
            Vector2 position = Level.Player.Position;
            Press(Keys.Right);
            Assert.False(PlatformerGame.GuyIsSelected);
            Assert.Equal(position, Level.Player.Position);

            Press(Keys.Escape);
            Assert.False(PlatformerGame.GamePaused);
            // After resuming, the player's private idle animation must use the girl's texture.
            Animation idle = (Animation)Get(Level.Player, "idleAnimation");
            Assert.Equal("Sprites/Player/Girl/Idle", idle.Texture.Name);
        });
    }
}
