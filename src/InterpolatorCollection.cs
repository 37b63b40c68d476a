/*
 * Creates pooled Interpolator objects and advances them once per frame. Each NewInterpolator
 * overload fills in defaults and ends in the full overload, which takes an item from the pool and
 * resets it with range, length, scale and callbacks. Update runs every valid item and then
 * CleanUp, and creating and updating are guarded by the same lock.
 */
using System;
using Microsoft.Xna.Framework;

/// <summary>
/// Maps a progress value to the scale applied to an interpolation; InterpolatorScales.Linear is the
/// default used by the shorter overloads.
/// </summary>
public delegate float InterpolatorScaleDelegate(float progress);

/// <summary>Stores and manages Interpolators.</summary>
public sealed class InterpolatorCollection
{
    readonly Pool<Interpolator> interpolators =
        new Pool<Interpolator>(30, true, i => i.IsActive, () => new Interpolator());

    /// <summary>Creates a new Interpolator.</summary>
    public Interpolator NewInterpolator(float start, float end, Action<Interpolator> step, Action<Interpolator> completed)
    {
        // Uses a length of 1 and linear scaling.
        return NewInterpolator(start, end, 1f, InterpolatorScales.Linear, step, completed);
    }

    /// <summary>Creates a new Interpolator.</summary>
    public Interpolator NewInterpolator(float start, float end, float length, Action<Interpolator> step,
                                        Action<Interpolator> completed = null)
    {
        return NewInterpolator(start, end, length, InterpolatorScales.Linear, step, completed);
    }

    /// <summary>Creates a new Interpolator.</summary>
    public Interpolator NewInterpolator(float start, float end, float length, InterpolatorScaleDelegate scale,
                                        Action<Interpolator> step, Action<Interpolator> completed)
    {
        lock (interpolators)
        {
            Interpolator interpolator = interpolators.New();
            interpolator.Reset(start, end, length, scale, step, completed);
            return interpolator;
        }
    }

    /// <summary>Updates all existing Interpolators.</summary>
    public void Update(GameTime gameTime)
    {
        lock (interpolators)
        {
            for (int i = 0; i < interpolators.ValidCount; i++)
            {
                interpolators[i].Update(gameTime);
            }
            // CleanUp runs once per frame, after all valid items have been updated.
            interpolators.CleanUp();
        }
    }
}
