/// <summary>
/// 竖版页面的网络操作标记（InOp：有操作请求在进行中），页面发请求时设置
/// </summary>
public static class NetWorkHelperForVertical
{
    /// <summary>
    /// Sized from InOp + 1, so InOp (0) is the only valid flag index.
    /// </summary>
    public const int InOp = 0;

    static bool[] mFlags = new bool[InOp + 1];

    public static void SetFlag(int flag, bool value)
    {
        mFlags[flag] = value;
    }
}
