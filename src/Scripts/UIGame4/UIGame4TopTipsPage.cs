/*
 * Slides a tip banner down to local Y 278 to show a text. Each button first slides the banner back
 * up to 368. After that slide, the new-table button requests a quick seat for game "4" in the
 * current room type, and the close button only removes the page. Button listeners are added in
 * OnEnable and removed in OnDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 牌型提示:top
/// </summary>
public class UIGame4TopTipsPage : MonoBehaviour
{
    #region Private  -- Variables
    [SerializeField]
    private Button mNewTableButton;

    [SerializeField]
    private Button mCloseButton;

    [SerializeField]
    private Text mContentText;

    [SerializeField]
    private Image mRootImage;
    #endregion
    #region Unity  -- Functions
    void OnDisable()
    {
        // Removing the listeners here, paired with adding them in OnEnable, stops repeated enables
        // from stacking duplicate handlers.
        mNewTableButton.onClick.RemoveListener(OnNewTableButtonClick);
        mCloseButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        mNewTableButton = null;
        mCloseButton = null;
        mContentText = null;
        mRootImage = null;
    }
    #endregion
    #region Private  -- Functions

    public void Show(string str)
    {
        mContentText.text = str;
        // Waits 0.1 s, then eases over 0.4 s to Y 278. The completion callback does nothing.
        mRootImage.rectTransform.DOLocalMoveY(278, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.1f).OnComplete(hideCallbackLine);
    }

    private void OnNewTableButtonClick()
    {
        SoundManager.GetInstance().PlayEffect(SFX.BTN_PRESS);
        // The page is removed only after this 0.5 s slide-out has finished.
        mRootImage.rectTransform.DOLocalMoveY(368, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.1f).OnComplete(tween1Callback2);

    }

    private static void tween1Callback2()
    {
        LobbyManager.GetInstance().PlayingSoundManager(-1);
        // The room type is taken from the current room's enter body, and the page is removed after
        // the seat request.
        LobbyManager.GetInstance().ReqQuickSeat("4", LobbyManager.GetInstance().GetRoomEnterBody().roomInfo.roomtype, -1, -1);
        UIManager.RemovePageByName(UIManager.S_TOPTIPSPAGE_FINALGAME4);
    }

    private void OnCloseButtonClick()
    {
        SoundManager.GetInstance().PlayEffect(SFX.BTN_PRESS);
        // This is the same slide-out as the new-table button, but it only removes the page.
        mRootImage.rectTransform.DOLocalMoveY(368, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.1f).OnComplete(hideCallback);
    }

    void OnEnable()
    {
        mNewTableButton.onClick.AddListener(OnNewTableButtonClick);
        mCloseButton.onClick.AddListener(OnCloseButtonClick);
    }
    #endregion
    #region Public

    /// <summary>
    /// Does the same thing as Show.
    /// </summary>
    public void Play(string str)
    {
        mContentText.text = str;
        mRootImage.rectTransform.DOLocalMoveY(278, 0.4f).SetEase(Ease.OutQuad).SetDelay(0.1f).OnComplete(hideCallbackLine);
    }

    private static void hideCallback()
    {
        UIManager.RemovePageByName(UIManager.S_TOPTIPSPAGE_FINALGAME4);
    }


    private static void hideCallbackLine()
    {
    }

    #endregion
}
