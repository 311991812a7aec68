/*
 * Names the player actions that the Point game's 3D chip display tells apart.
 */
namespace PointGame
{
    /// <summary>
    /// 3D筹码显示的操作类型
    /// </summary>
    internal enum ActionType
    {
        NONE,
        MIN_BLIND,
        BIG_BLIND,
        CHECK,
        CALL,
        RIASE,
        ALLIN,
        FOLD,
    }
}
