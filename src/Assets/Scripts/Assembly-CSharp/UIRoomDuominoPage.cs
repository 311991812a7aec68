using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The domino room list page: its store button shows while the store is open.
/// </summary>
public class UIRoomDuominoPage : MonoBehaviour
{
    [SerializeField]
    private Button mMallButton;

    void Start()
    {
        mMallButton.onClick.AddListener(OnMallClick);
    }

    public void RefreshMallBtn(string gameId)
    {
        mMallButton.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());
    }

    // the chips: the store page where the app sells them, else the bank (S_NEWTAKECOINPATH)
    void OnMallClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        GameObject page = UIManager.OpenPage(UIManager.S_NEWTAKECOINPATH, false);
        if (page == null || LMMonoSingleton<LoginManager>.GetInstance().isNewTakeCoinPage())
        {
            return;
        }
        if (LoginManager.IsBankRequireRule)
        {
            page.GetComponent<UIBankPageForVertical>().OpenBankPage(false, true, string.Empty, false);
        }
        else
        {
            page.GetComponent<UIBankPage>().OpenBankPage(false, true, string.Empty);
        }
    }
}
