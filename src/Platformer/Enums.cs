/*
 * Enumerations for enemy state and type, facing, run mode and screen mode; FaceDirection's values
 * are -1 and 1.
 */
namespace Platformer
{
    enum EnemyState
    {
        LookingForPlayer = 0,
        LookingForPanty = 1,
        Kora = 2,
    }

    enum EnemyType
    {
        Granny = 0,
        Oyaji = 1,
    }

    enum FaceDirection
    {
        Left = -1,
        Right = 1,
    }

    enum RunStat
    {
        Running = 0,
        Walking = 1,
    }

    public enum ScreenModeEnum
    {
        A = 0,
        B = 1,
    }
}
