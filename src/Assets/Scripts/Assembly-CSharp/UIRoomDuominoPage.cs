using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The domino room list page: its store button shows while the store is open.
/// </summary>
public class UIRoomDuominoPage : MonoBehaviour
{
    [SerializeField]
    private Button mMallButton;

    public void RefreshMallBtn(string gameId)
    {
        mMallButton.gameObject.SetActive(LMMonoSingleton<LoginManager>.GetInstance().IsOpenStore());
    }
}
