/*
 * Runs a page with a back button and a share button. OnEnable attaches the click handlers and
 * OnDisable detaches them, so both buttons must be assigned in the Inspector before the page is
 * enabled. Back plays the click sound and asks UIManager to remove this page by its registered
 * name. Share only plays the sound and logs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIBonusPage : MonoBehaviour {
    #region Public 方法
    public void Init () { }
    #endregion

    #region Private API
    void HandleClickShareButtonEvent () {
        SoundManager.GetInstance ().PlayEffect (SoundId.UI_NORMAL_BTN_CLICK);
        Debug.Log ("分享");
    }
    #endregion

    private void OnDestroy () {
        mBackButton = null;
        mShareButton = null;
    }

    private void OnDisable () {
        // Removes exactly the handlers OnEnable added, so each enable cycle leaves one listener
        // per button.
        mBackButton.onClick.RemoveListener (HandleClickBackButtonEvent);
        mShareButton.onClick.RemoveListener (HandleClickShareButtonEvent);
    }

    private void OnEnable () {
        mBackButton.onClick.AddListener (HandleClickBackButtonEvent);
        mShareButton.onClick.AddListener (HandleClickShareButtonEvent);
    }

    void HandleClickBackButtonEvent () {
        Debug.Log ("关闭Bonus");
        SoundManager.GetInstance ().PlayEffect (SoundId.UI_NORMAL_BTN_CLICK);
        UIManager.RemovePageByName (UIManager.S_BONUSPAGE_DUOMINO);
    }

    private void Start () { }
    #region -----------------Propertys-----------------
    [SerializeField]
    private Button mBackButton;

    [SerializeField]
    private Button mShareButton;
    #endregion
}
