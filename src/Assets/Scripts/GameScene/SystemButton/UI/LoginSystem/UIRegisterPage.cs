/*
 * Shows a registration form and checks it before sending it to LoginManager. Init must run before
 * the page is shown, because it stores the close callback and writes a random code that the user
 * has to type back. The user name is forced to lowercase in two ways: through the value-change
 * listener added in Start, and every frame in Update while the field is not focused. The create
 * handler picks the first failing rule in a fixed order and shows its localized tip in a message
 * box. If no rule fails, it sends the name, password, email and phone. Closing clears every field,
 * hides the object and removes the page.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class UIRegisterPage : MonoBehaviour {

    [SerializeField]
    Button mCreateButton;

    [SerializeField]
    Button mCancelButton;

    [SerializeField]
    Button mCloseButton;

    [SerializeField]
    InputField mUserNameInputField;

    [SerializeField]
    InputField mEmailInputField;  

    [SerializeField]
    InputField mPasswordInputField;

    [SerializeField]
    InputField mPhoneInputField;

    [SerializeField]
    InputField mConfirmPasswordInputField;

    [SerializeField]
    InputField mEnterTheCodeShowInputField;

    [SerializeField]
    Text mCodeText;
    /// <summary>
    /// 关闭回调函数
    /// </summary>
    private Action eventClose = null;

    /// <summary>
    /// 点击msg框
    /// </summary>
    /// <param name="btn"></param>
    void OnMessageBox(MessageBoxResult btn)
    {
        // Any button in the tip box just removes that box by name.
        UIManager.RemovePageByName(UIManager.S_MESSAGEBOX);
    }
    /// <summary>
    /// This is the frame in which CheckUserNameInput last rewrote the text. Writing the text at 300
    /// fires onValueChanged again in the same frame, and this value lets OnUserNameValueChange skip
    /// that nested call.
    /// </summary>
    int mValueChangeFrameCount = -1;
    void OnUserNameValueChange(string str)
    {
        if (Time.frameCount != mValueChangeFrameCount)
        {
            CheckUserNameInput();
        }
    }
    void OnCreateButtonClick()
    {
        // The name is lowercased first, so the checks below and the request see the final text.
        CheckUserNameInput();
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        string sTitle = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_NOTICE_TITLE);
        string sText = string.Empty;

        if (mUserNameInputField == null ||
            mPasswordInputField == null ||
            mEmailInputField == null ||
            mPhoneInputField == null||
            mConfirmPasswordInputField == null ||
            mEnterTheCodeShowInputField == null )
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_0);
        }
        

        // The else-if chain keeps only the first failing rule. For example, with both the password
        // and the email empty, only TIPS_2 is shown.
        if (mUserNameInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_1);
        }
        else if (mPasswordInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_2);
        }
        else if (mEmailInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_3);
        }
        else if (mPhoneInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_4);
        }
        else if (mConfirmPasswordInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_5);
        }
        else if (mEnterTheCodeShowInputField.text.Length <= 0)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_6);
        }
        else if (mConfirmPasswordInputField.text != mPasswordInputField.text)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_10);
        }
        else if (mEnterTheCodeShowInputField.text.Length > 0 && !mEnterTheCodeShowInputField.text.Equals(mCodeText.text) )
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_8);
        }
        else if (mUserNameInputField.text.Length < 5)
        {
            sText = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_REGISTER_LOCAL_TIPS_11);
        }
        // When any tip text has been chosen, it is shown and the request is not sent.
        if (sText != null && sText.Length > 1)
        {
            ShowMessageBox(MessageBoxType.enMessageBoxType_OK,
                      sTitle,
                      sText,
                      OnMessageBox);
            return;
        }
        // The confirm password and the code are only checked locally and are never sent.
        LMMonoSingleton<LoginManager>.GetInstance().RequestServerforRegister(mUserNameInputField.text, 
            mPasswordInputField.text,
            mEmailInputField.text,
            mPhoneInputField.text);
    }
    void OnCancelButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        CloseOnClick();
    }

    /// <summary>
    /// Unlike cancel, the close button also runs the callback given to Init.
    /// </summary>
    void OnCloseButtonClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        CloseOnClick();
        if (eventClose != null) eventClose();
    }

    // Use this for initialization
    void OnEnable()
    {
        // OnDisable removes these same listeners, so enabling the page again does not stack
        // duplicate handlers.
        mCreateButton.onClick.AddListener(OnCreateButtonClick);
        mCancelButton.onClick.AddListener(OnCancelButtonClick);
        mCloseButton.onClick.AddListener(OnCloseButtonClick);
    }

    // Update is called once per frame
    void Update()
    {
        // While the field has focus the text stays as typed. Once focus leaves, the next frame
        // lowercases it, and then it does nothing while the name is already lowercase.
        if (!mUserNameInputField.isFocused)
        {
            CheckUserNameInput();
        }
    }

    void CheckUserNameInput() 
    {
        string curValue = mUserNameInputField.text;
        // "Tom" differs from "tom", so it is rewritten to "tom".
        if (curValue.ToLower() != curValue)
        {
            mValueChangeFrameCount = Time.frameCount;
            mUserNameInputField.text = curValue.ToLower();
        }
    }
    /// <summary>
    /// 显示前调用
    /// </summary>
    /// <param name="onClose"></param>
    public void Init(System.Action onClose)
    {
        eventClose = onClose;
        // The integer overload excludes the maximum, so the code is always four digits from 1000
        // to 9998.
        int randomCodeInt = UnityEngine.Random.Range(1000, 9999);
        mCodeText.text = randomCodeInt.ToString();
    }
    /// <summary>
    /// 清空输入并关闭页面
    /// </summary>
    public void CloseOnClick()
    {
        mUserNameInputField.text = string.Empty;
        mEmailInputField.text = string.Empty;
        mPasswordInputField.text = string.Empty;
        mPhoneInputField.text = string.Empty;
        mConfirmPasswordInputField.text = string.Empty;
        mEnterTheCodeShowInputField.text = string.Empty;
        this.gameObject.SetActive(false);
        // Deactivation comes first, then UIManager drops the page by name.
        UIManager.RemovePageByName(UIManager.S_REGISTERPAGE_GARTARO);
    }

    void OnDisable()
    {
        mCreateButton.onClick.RemoveListener(OnCreateButtonClick);
        mCancelButton.onClick.RemoveListener(OnCancelButtonClick);
        mCloseButton.onClick.RemoveListener(OnCloseButtonClick);
    }

    void OnDestroy()
    {
        mCreateButton = null;
        mCancelButton = null;
        mCloseButton = null;

        mUserNameInputField = null;
        mEmailInputField = null;
        mPasswordInputField = null;
        mPhoneInputField = null;
        mConfirmPasswordInputField = null;
        mEnterTheCodeShowInputField = null;
        mCodeText = null;
    }
    void Start()
    {
        // This listener is added once, in Start, rather than in OnEnable with the buttons.
        mUserNameInputField.onValueChanged.AddListener(OnUserNameValueChange);
    }

    void ShowMessageBox(MessageBoxType type, string sTitle, string sCaption, MessageBoxCallback onClose)
    {
        // If the page cannot be opened or has no UIMessageBoxPage, no box appears, though the
        // caller has still stopped before sending.
        GameObject messageBoxObject = UIManager.OpenPage(UIManager.S_MESSAGEBOX, false);
        if (messageBoxObject != null)
        {
            UIMessageBoxPage message = messageBoxObject.GetComponent<UIMessageBoxPage>();
            if (message != null)
            {
                message.Init(type, sTitle, sCaption, onClose);
            }
        }
    }


}
