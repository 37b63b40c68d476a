/*
 * Hands out pooled Timer objects and advances them each frame. Create validates its arguments,
 * takes a Timer from the pool under a lock and resets it. Update ticks every valid timer and then
 * calls the pool's CleanUp under the same lock.
 */
using System;
using Microsoft.Xna.Framework;

/// <summary>Contains and manages Timers.</summary>
public sealed class TimerCollection
{
    readonly Pool<Timer> timers = new Pool<Timer>(10, true, t => t.IsActive, () => new Timer());

    /// <summary>Number of active (valid) timers.</summary>
    public int ActiveCount
    {
        get { return timers.ValidCount; }
    }

    /// <summary>Creates a new Timer.</summary>
    public Timer Create(float tickLength, bool repeats, Action<Timer> tick)
    {
        // Passes a repeatCount of -1 when none is given.
        return Create(tickLength, repeats, -1, tick);
    }

    /// <summary>Creates a new Timer.</summary>
    public Timer Create(float tickLength, bool repeats, int repeatCount, Action<Timer> tick)
    {
        // Arguments are checked before locking, so a bad call takes nothing from the pool.
        if (tickLength <= 0f) throw new ArgumentException("tickLength must be greater than zero.");
        if (tick == null) throw new ArgumentNullException("tick");

        lock (timers)
        {
            Timer timer = timers.New();
            timer.Reset(tickLength, repeats, repeatCount, tick);
            return timer;
        }
    }

    /// <summary>Updates all (valid) timers.</summary>
    public void Update(GameTime gameTime)
    {
        lock (timers)
        {
            for (int i = 0; i < timers.ValidCount; i++)
            {
                timers[i].Update(gameTime);
            }
            timers.CleanUp();
        }
    }
}
