/*
 * Declares the message box's kinds, its result and its callback type, and the page that uses them.
 * Init fills the title and content, shows Cancel only for OK_CACNEL and keeps the callback. Each
 * button passes its MessageBoxResult to that callback and does nothing else itself.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MessageBoxType
{
    enMessageBoxType_OK,
    enMessageBoxType_OK_CACNEL,
    enMessageBoxType_OK_NO_CLOSE,
}

public enum MessageBoxResult
{
    OK,
    CANCEL,
}

public delegate void MessageBoxCallback(MessageBoxResult result);

/// <summary>
/// The message box: a title, a content, OK (and Cancel for OK_CACNEL); the answer goes to the callback, which closes the page.
/// </summary>
public class UIMessageBoxPage : MonoBehaviour
{
    [SerializeField]
    private Text mTitleText;
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Button mOkButton;
    [SerializeField]
    private Button mCancelButton;

    private MessageBoxCallback mCallback;

    void Awake()
    {
        // Listeners are added once, in Awake, so Init can be called again on the same page to swap
        // the text and the callback without stacking handlers.
        mOkButton.onClick.AddListener(OnClickOk);
        mCancelButton.onClick.AddListener(OnClickCancel);
    }

    public void Init(MessageBoxType type, string title, string content, MessageBoxCallback callback)
    {
        mTitleText.text = title;
        mContentText.text = content;
        // OK and OK_NO_CLOSE both hide Cancel; this page treats them the same way.
        mCancelButton.gameObject.SetActive(type == MessageBoxType.enMessageBoxType_OK_CACNEL);
        mCallback = callback;
    }

    public void SetModel(VerticalWrapMode contentOverflow)
    {
        mContentText.verticalOverflow = contentOverflow;
    }

    void OnClickOk()
    {
        // With no callback, OK does nothing, and the page stays open.
        if (mCallback != null)
        {
            mCallback(MessageBoxResult.OK);
        }
    }

    void OnClickCancel()
    {
        if (mCallback != null)
        {
            mCallback(MessageBoxResult.CANCEL);
        }
    }

    void OnDestroy()
    {
        // Clearing the callback drops the page's reference to the caller's handler once the page
        // is gone.
        mCallback = null;
    }
}
