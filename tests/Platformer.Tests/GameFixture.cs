using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Platformer;
using Xunit;

/// <summary>
/// The one PlatformerGame of the test run (Accelerometer allows one), on a thread of its own that
/// keeps the GL context: every test body runs there through Run.
/// </summary>
public sealed class GameFixture : IDisposable
{
    readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
    public PlatformerGame Game;

    public GameFixture()
    {
        new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }).Start();
        Run(() => { Game = new PlatformerGame(); Game.RunOneFrame(); });
    }

    public void Run(Action action)
    {
        Exception error = null;
        using (ManualResetEventSlim done = new ManualResetEventSlim())
        {
            work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
            done.Wait();
        }
        if (error != null)
            ExceptionDispatchInfo.Capture(error).Throw();
    }

    public void Dispose()
    {
        Run(() => Game.Dispose());
        work.CompleteAdding();
    }
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<GameFixture>
{
}

/// <summary>Drives the game frame by frame with the keys a player would hold.</summary>
[Collection("game")]
public abstract class GameTest
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly TimeSpan Frame = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);
    static TimeSpan total;

    readonly GameFixture fixture;
    protected PlatformerGame game { get { return fixture.Game; } }

    protected GameTest(GameFixture fixture)
    {
        this.fixture = fixture;
    }

    /// <summary>Runs a test body on the game's thread, from a game with no screen up.</summary>
    protected void Play(Action body)
    {
        fixture.Run(() =>
        {
            game.LogoScreen.IsActive = game.PressStartScreen.IsActive = game.StoryScreen.IsActive = false;
            game.GameOverScreen.IsActive = game.GameFinishedScreen.IsActive = false;
            PlatformerGame.GamePaused = false;
            PlatformerGame.GuyIsSelected = true;
            Level.TotalScore = Level.LevelScore = 0;
            body();
        });
    }

    protected void Step(int frames, params Keys[] keys)
    {
        typeof(Keyboard).GetMethod("SetKeys", Members).Invoke(null, new object[] { new List<Keys>(keys) });
        for (int i = 0; i < frames; i++)
            Call(game, "Update", new GameTime(total += Frame, Frame));
    }

    /// <summary>A fresh press: up, down for a frame, up again.</summary>
    protected void Press(params Keys[] keys)
    {
        Step(1);
        Step(1, keys);
        Step(1);
    }

    /// <summary>Steps until the condition holds, failing after the given number of frames.</summary>
    protected void StepUntil(Func<bool> condition, int frames, params Keys[] keys)
    {
        for (int i = 0; i < frames && !condition(); i++)
            Step(1, keys);
        Assert.True(condition(), "condition not met within " + frames + " frames");
    }

    /// <summary>Runs body with the console written to the given writer.</summary>
    protected static void WithConsole(TextWriter console, Action body)
    {
        TextWriter stdout = Console.Out;
        Console.SetOut(console);
        try
        {
            body();
        }
        finally
        {
            Console.SetOut(stdout);
        }
    }

    protected void Draw()
    {
        Call(game, "Draw", new GameTime(total, Frame));
    }

    protected static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, Members).Invoke(target, args);
    }

    protected static object Get(object target, string name)
    {
        return FieldOf(target, name).GetValue(target);
    }

    protected static void Set(object target, string name, object value)
    {
        FieldOf(target, name).SetValue(target, value);
    }

    static FieldInfo FieldOf(object target, string name)
    {
        for (Type type = target.GetType(); type != null; type = type.BaseType)
            if (type.GetField(name, Members) != null)
                return type.GetField(name, Members);
        throw new MissingFieldException(name);
    }

    internal Level Level
    {
        get { return (Level)Get(game, "level"); }
    }

    /// <summary>Makes a room of the given lines the game's current one.</summary>
    internal Level Room(params string[] lines)
    {
        Level level = new Level(game.Services, new MemoryStream(Encoding.ASCII.GetBytes(string.Join("\n", lines))), 0);
        Set(game, "level", level);
        return level;
    }

    /// <summary>Loads room file index through the game, as the next room after index - 1.</summary>
    protected void LoadRoom(int index)
    {
        Set(game, "levelIndex", index - 1);
        game.LoadNextLevel();
    }

    protected string Hud(string field)
    {
        Draw();
        return (string)Get(game, field);
    }
}
