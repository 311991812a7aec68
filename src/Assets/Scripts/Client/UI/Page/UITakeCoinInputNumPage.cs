/*
 * A numeric keypad popup that builds a whole number one digit at a time and passes it to
 * onInputOk. Init wires the buttons once. Each press then changes mNowNum and redraws mNumText
 * through SetNowNumText. OK hides the popup and passes mNowNum on, while close only hides it and
 * the value is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITakeCoinInputNumPage : MonoBehaviour
{
    /// <summary>
    /// Resets the entry to 0, which shows as empty text, so a reopened popup does not keep the
    /// previous value.
    /// </summary>
    public void OnNumButtonClick()
    {
        mNowNum = 0;
        SetNowNumText();
    }

    /// <summary>
    /// 输入确定回调
    /// </summary>
    public delegate void HandleOnInputOk(long num);

    public HandleOnInputOk onInputOk;
    /// <summary>
    /// 关闭按钮
    /// </summary>
    [SerializeField]
    private Button mCloseBtn;
    /// <summary>
    /// 确定按钮
    /// </summary>
    [SerializeField]
    private Button mOkBtn;
    /// <summary>
    /// 删除按钮
    /// </summary>
    [SerializeField]
    private Button mDeleteBtn;
    /// <summary>
    /// 数字按钮
    /// </summary>
    [SerializeField]
    private Button[] mNumberButton;
    /// <summary>
    /// 当前输入数字的text
    /// </summary>
    [SerializeField]
    private Text mNumText;
    /// <summary>
    /// 当前的数字
    /// </summary>
    private long mNowNum = 0;
    // Use this for initialization
    void Start()
    {

    }
    public void Init()
    {
        //初始化事件
        for(int i = 0; i < mNumberButton.Length; ++i)
        {
            // Handlers are added with += and AddListener, so calling Init twice makes each click
            // fire twice.
            EventTriggerListener.Get(mNumberButton[i].gameObject).onClick += OnNumberButtonClick;
        }
        mCloseBtn.onClick.AddListener(OnCloseBtnClick);
        mOkBtn.onClick.AddListener(OnOkBtnClick);
        mDeleteBtn.onClick.AddListener(OnDeleteBtnClick);
        mNumText.text = string.Empty;
    }

    /// <summary>
    /// 点击了数字按钮事件
    /// </summary>
    /// <param name="target"></param>
    private void OnNumberButtonClick(GameObject target, UnityEngine.EventSystems.PointerEventData data)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // The limit measures the displayed, formatted text rather than the digit count. A press
        // past it only plays the sound.
        if (mNumText.text.Length < 18)
        {
            // int.Parse throws unless the button's GameObject name is a number, so digit buttons
            // must be named by their digit.
            System.Int32 number = int.Parse(target.name.ToString());
            // Appends in base ten: with 12 entered, the button named 3 gives 12 * 10 + 3 = 123.
            mNowNum = mNowNum * 10 + number;
            SetNowNumText();
        }
    }
    /// <summary>
    /// 点击了确定按钮事件
    /// </summary>
    private void OnOkBtnClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        gameObject.SetActive(false);
        if(onInputOk != null)
        {
            onInputOk(mNowNum);
        }
    }

    /// <summary>
    /// 点击了关闭按钮事件
    /// </summary>
    private void OnCloseBtnClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLOSE);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击了删除按钮事件
    /// </summary>
    private void OnDeleteBtnClick()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        // Integer division drops the last digit, so 123 becomes 12 and 0 stays 0.
        mNowNum = mNowNum / 10;
        SetNowNumText();
    }

    /// <summary>
    /// 设置当前text
    /// </summary>
    private void SetNowNumText()
    {
        // An entered 0 and an empty field both show as empty text.
        if (0 == mNowNum)
        {
            mNumText.text = string.Empty;
        }
        else
        {
            mNumText.text = StringUtils.FormatBalanceStr(mNowNum);
        }
    }
    // Update is called once per frame
    void Update()
    {

    }
}
