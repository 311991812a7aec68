using UnityEngine;

// Whose profile a click on a head at the table opens (games 4 and 5, = UIGameCommon's player calls):
// the head last clicked is the current account; the profile page shows it.
public static class UIGame4HisPlayerList
{
    private static ClientProto.RoomMember mCurMember;

    public static void SetCurAccount(ClientProto.RoomMember member)
    {
        mCurMember = member;
    }

    public static string GetSelfAccountName()
    {
        return LMMonoSingleton<LoginManager>.GetInstance().GetAccountBaseInfo().id;
    }

    public static string GetCurAccountName()
    {
        return mCurMember != null ? mCurMember.id : GetSelfAccountName();
    }

    public static GameObject GetSelfInfoObj()
    {
        return UIManager.OpenPage(UIManager.S_BELVETRO_LUCKY_PROFILE, false);
    }

    public static GameObject GetHisPlayerInfo(string accountName, bool closeOthers)
    {
        return UIManager.OpenPage(UIManager.S_BELVETRO_LUCKY_PROFILE, closeOthers);
    }
}
