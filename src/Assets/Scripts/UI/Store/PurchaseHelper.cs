using System.Collections.Generic;

/// The store's purchases sent to the server (CS_SUBS_ADD_CHIPS) and not yet answered (RspUnityBuyCoin): when the
/// app comes back to the front they are sent again; the server credits each transaction once.
public static class PurchaseHelper
{
    private static readonly List<string> mUnanswered = new List<string>();

    public static void Purchase(string json, bool isBinary)
    {
        mUnanswered.Add(json);
        Network.SendDataToNetwork(json, isBinary);
    }

    public static void RequestPurchaseData()
    {
        foreach (string json in mUnanswered)
        {
            Network.SendDataToNetwork(json, false);
        }
    }

    /// The server answered the purchases sent.
    public static void OnPurchaseAnswered()
    {
        mUnanswered.Clear();
    }
}
