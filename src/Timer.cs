using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Calls tick each time tickLength seconds have passed: once for a timer that does not repeat,
/// repeatCount times for one that does, or without end when repeatCount is -1.
/// </summary>
public sealed class Timer
{
    float tickLength;
    float time;
    int ticksLeft;
    Action<Timer> tick;

    public bool IsActive { get; private set; }

    public void Reset(float tickLength, bool repeats, int repeatCount, Action<Timer> tick)
    {
        this.tickLength = tickLength;
        this.tick = tick;
        ticksLeft = repeats ? repeatCount : 1;
        time = 0f;
        IsActive = true;
    }

    public void Update(GameTime gameTime)
    {
        time += (float)gameTime.ElapsedGameTime.TotalSeconds;
        while (IsActive && time >= tickLength)
        {
            time -= tickLength;
            if (ticksLeft > 0 && --ticksLeft == 0)
                IsActive = false;
            tick(this);
        }
    }
}
