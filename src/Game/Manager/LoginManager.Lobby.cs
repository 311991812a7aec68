// The lobby's skin check: the seven-poker lobby shows the cashier tip unless the package is skin 6 or 7.
public sealed partial class LoginManager
{
    internal static bool IsSkin7()
    {
        return getHuanpiType() == HuanpiType.Huanpi_7;
    }
}
