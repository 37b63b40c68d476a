using System;
using Microsoft.Xna.Framework;

/// <summary>The scales an Interpolator can use.</summary>
public static class InterpolatorScales
{
    /// <summary>Progress unchanged.</summary>
    public static float Linear(float progress)
    {
        return progress;
    }
}

/// <summary>
/// Moves Value from start to end over length seconds, calling step on each update, then step and
/// completed once at the end, where Value equals end and the interpolator goes inactive.
/// </summary>
public sealed class Interpolator
{
    float start;
    float end;
    float length;
    float progress;
    InterpolatorScaleDelegate scale;
    Action<Interpolator> step;
    Action<Interpolator> completed;

    public bool IsActive { get; private set; }
    public float Value { get; private set; }

    public void Reset(float start, float end, float length, InterpolatorScaleDelegate scale,
                      Action<Interpolator> step, Action<Interpolator> completed)
    {
        this.start = start;
        this.end = end;
        this.length = length;
        this.scale = scale;
        this.step = step;
        this.completed = completed;
        progress = 0f;
        Value = start;
        IsActive = true;
    }

    public void Update(GameTime gameTime)
    {
        if (!IsActive)
            return;

        progress += (float)gameTime.ElapsedGameTime.TotalSeconds / length;
        if (progress >= 1f)
        {
            Value = end;
            IsActive = false;
        }
        else
        {
            Value = start + (end - start) * scale(progress);
        }

        if (step != null)
            step(this);
        if (!IsActive && completed != null)
            completed(this);
    }
}
