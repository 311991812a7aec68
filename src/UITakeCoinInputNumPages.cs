/*
 * Numeric keypad page that builds a whole number digit by digit and passes it to onInputOk when
 * the player confirms. Init must be called once before use to hook the digit, close, OK and delete
 * buttons; a second call would attach the handlers again. mNowNum holds the value, and
 * RefreshShowText shows it formatted, or blank when it is zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UITakeCoinInputNumPages : MonoBehaviour
{
    public delegate void OnInputOk(long data);

    public OnInputOk onInputOk;

    private long mNowNum = 0;

    [SerializeField]
    private Button mCloseBtn;
    [SerializeField]
    private Button mOkBtn;
    [SerializeField]
    private Button mDeleteBtn;
    [SerializeField]
    private Button[] mNumberButton;
    [SerializeField]
    private Text mNumText;

    // Use this for initialization
    public void Init()
    {
        for (int i = 0; i < mNumberButton.Length; i++)
        {
            EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += OnClickNumber;
        }
        mCloseBtn.onClick.AddListener(OnClickCloseButton);
        mOkBtn.onClick.AddListener(OnClickOkButton);
        mDeleteBtn.onClick.AddListener(OnClickDeleteButton);
        mNumText.text = string.Empty;
    }

    private void Start()
    {

    }

    private void Update()
    {

    }
    //响应数字键的按下
    private void OnClickNumber(GameObject target, PointerEventData data)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        
        // The cap applies to the formatted text, not to the digit count. Because a zero value
        // shows as empty, a leading 0 leaves mNowNum at 0 and is dropped.
        if (mNumText.text.Length < 18)
        {
            // Each digit button's GameObject name must be a digit; int.Parse throws
            // FormatException otherwise. Example: "12" shown, button "3" pressed, 12*10+3 = 123.
            int clickNumber = int.Parse(target.name);
            mNowNum = mNowNum * 10 + clickNumber;

            //设置点击数字并显示在界面上  
            RefreshShowText();
        }
    }

    //响应删除键的按下
    private void OnClickDeleteButton()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        //游戏币每次向左移动一位并显示在界面上
        mNowNum = mNowNum / 10;
        RefreshShowText();
    }
    //响应关闭键的按下
    private void OnClickCloseButton()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        gameObject.SetActive(false);
    }
    //响应确认键的按下
    private void OnClickOkButton()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        gameObject.SetActive(false);
        // mNowNum is not reset here, so the next opening shows the old value unless the caller
        // calls ResetNum.
        if (onInputOk != null)
            onInputOk.Invoke(mNowNum);
    }

    private void RefreshShowText()
    {
        if (mNowNum == 0)
            mNumText.text = string.Empty;
        else
            mNumText.text = StringUtils.FormatBalanceStr(mNowNum);
    }

    public void ResetNum()
    {
        mNowNum = 0;
        RefreshShowText();
    }
}
