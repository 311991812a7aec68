using UnityEngine;

// The win/lose mark over a player after the hands are compared.
public class UIGame4PlayerResult : MonoBehaviour
{
    [SerializeField]
    private GameObject mWinObj;
    [SerializeField]
    private GameObject mLoseObj;

    public void UpdatePlayerResult(bool isWin)
    {
        gameObject.SetActive(true);
        mWinObj.SetActive(isWin);
        mLoseObj.SetActive(!isWin);
    }

    // winNoticeType: 0 nobody shows, 1 this player wins the pot, else loses it.
    public void UpdatePlayerResult(int winNoticeType)
    {
        if (winNoticeType == 0)
        {
            OnResetResult();
            return;
        }
        UpdatePlayerResult(winNoticeType == 1);
    }

    public void OnResetResult()
    {
        mWinObj.SetActive(false);
        mLoseObj.SetActive(false);
        gameObject.SetActive(false);
    }
}
