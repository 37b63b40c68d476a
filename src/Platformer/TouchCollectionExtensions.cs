/*
 * Extends TouchCollection with a check that is true when any touch point is newly pressed or
 * moving; released points are ignored.
 */
using Microsoft.Xna.Framework.Input.Touch;

namespace Platformer
{
public static class TouchCollectionExtensions
{
    public static bool AnyTouch(this TouchCollection touchState)
    {
        foreach (var tl in touchState) {
            if (tl.State == TouchLocationState.Pressed || tl.State == TouchLocationState.Moved)
                return true;
        }
        return false;
    }
}
}
