/*
 * Drives a two-page rules panel that exists in both a portrait and a landscape layout, with each
 * button pair sharing one handler set and one page counter so the two layouts stay in sync.
 * Previous and next clamp the counter to 1..2, swap which page object is active and rewrite both
 * "n/2" labels. SetOdds fills both layouts' odds icons from server odds entries.
 */
using DG.Tweening;
using NostrumProto;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIGame25Rule : MonoBehaviour
{
    /// <summary>
    /// 返回按钮
    /// </summary>
    [SerializeField] private Button returnBtn;
    /// <summary>
    /// 上一页按钮
    /// </summary>
    [SerializeField] private Button previousBtn;
    /// <summary>
    /// 下一页按钮
    /// </summary>
    [SerializeField] private Button nextBtn;

    /// <summary>
    /// 轮盘倍数数组
    /// </summary>
    [SerializeField] private Image[] imgAll;

    /// <summary>
    /// 页数txt
    /// </summary>
    [SerializeField] private Text pageTxt;

    /// <summary>
    /// 页1
    /// </summary>
    [SerializeField] private GameObject page1;

    /// <summary>
    /// 页2
    /// </summary>
    [SerializeField] private GameObject page2;

    #region 横屏
    /// <summary>
    /// 返回按钮横屏
    /// </summary>
    [SerializeField] private Button returnBtnS;
    /// <summary>
    /// 上一页按钮横屏
    /// </summary>
    [SerializeField] private Button previousBtnS;
    /// <summary>
    /// 下一页按钮
    /// </summary>
    [SerializeField] private Button nextBtnS;

    /// <summary>
    /// 轮盘倍数数组
    /// </summary>
    [SerializeField] private Image[] imgAllS;

    /// <summary>
    /// 页数txt横屏
    /// </summary>
    [SerializeField] private Text pageTxtS;

    /// <summary>
    /// 页1横屏
    /// </summary>
    [SerializeField] private GameObject page1S;

    /// <summary>
    /// 页2横屏
    /// </summary>
    [SerializeField] private GameObject page2S;

    #endregion
    
    /// <summary>
    /// Matches the initial pageN of 1 so the labels agree with the counter before any button is
    /// pressed.
    /// </summary>
    private void Start()
    {
        pageTxtS.text = "1/2";
        pageTxt.text = "1/2";
    }

    /// <summary>
    /// Every AddListener here is undone by the matching RemoveListener in OnDisable, so enabling
    /// the panel again does not stack a second call per click.
    /// </summary>
    private void OnEnable()
    {
        returnBtn.onClick.AddListener(OnBackBtnClickHandler);
        previousBtn.onClick.AddListener(OnPreviousBtnClickHandler);
        nextBtn.onClick.AddListener(OnNextBtnClickHandler);
        
        returnBtnS.onClick.AddListener(OnBackBtnClickHandler);
        previousBtnS.onClick.AddListener(OnPreviousBtnClickHandler);
        nextBtnS.onClick.AddListener(OnNextBtnClickHandler);
    }

    private void OnDisable()
    {
        returnBtn.onClick.RemoveListener(OnBackBtnClickHandler);
        previousBtn.onClick.RemoveListener(OnPreviousBtnClickHandler);
        nextBtn.onClick.RemoveListener(OnNextBtnClickHandler);
        
        returnBtnS.onClick.RemoveListener(OnBackBtnClickHandler);
        previousBtnS.onClick.RemoveListener(OnPreviousBtnClickHandler);
        nextBtnS.onClick.RemoveListener(OnNextBtnClickHandler);
    }

    /// <summary>
    /// 上一页
    /// </summary>
    private void OnPreviousBtnClickHandler()
    {
        // Clamps at 1, so pressing previous on page 1 leaves pageN at 1 and only redraws page 1
        // and the "1/2" labels.
        pageN--;
        if (pageN <= 1)
        {
            pageN = 1;
        }
        // Previous always shows page 1; with only two pages that is the page before 2.
        Page(true);
        pageTxtS.text = pageN + "/2";
        pageTxt.text = pageN + "/2";
    }

    /// <summary>
    /// 设置图标和赔率
    /// </summary>
    /// <param name="ele"></param>
    public void SetOdds(GameOddsUnit[] ele)
    {
        // ele must not be longer than imgAll or imgAllS. A type is 1-based: type 1 picks
        // m_BothScrollIcon[0], and each slot's child named "TextCoin" shows the odds as text.
        for (int i = 0; i < ele.Length; i++)
        {
            imgAll[i].sprite = UIGame25Root.Instance().m_BothScrollIcon[ele[i].type-1];
            imgAll[i].transform.Find("TextCoin").GetComponent<Text>().text = ele[i].odds.ToString();
            imgAllS[i].sprite = UIGame25Root.Instance().m_BothScrollIcon[ele[i].type-1];
            imgAllS[i].transform.Find("TextCoin").GetComponent<Text>().text = ele[i].odds.ToString();
        }
    }

    private void Update()
    {
    }

    /// <summary>
    /// 下一页
    /// </summary>
    private void OnNextBtnClickHandler()
    {
        // Clamps at 2, so pressing next on page 2 keeps pageN at 2 and page 2 stays shown.
        pageN++;
        if (pageN >= 2)
        {
            pageN = 2;
        }
        Page(false);
        
        pageTxtS.text = pageN + "/2";
        pageTxt.text = pageN + "/2";
    }

    /// <summary>
    /// 返回回调
    /// </summary>
    private void OnBackBtnClickHandler()
    {
        // Only plays the shared button sound; this handler changes no panel state.
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(UIGame25Root.S_SOUND_BUTTON);
    }

    /// <summary>
    /// 页码
    /// </summary>
    private int pageN = 1;

    /// <summary>
    /// 上下页跳转
    /// </summary>
    /// <param name="isPage"></param>
    private void Page(bool isPage)
    {
        //Go页数切换
        page1.SetActive(isPage);
        // true shows page 1 and hides page 2 in both layouts, false does the reverse.
        page2.SetActive(!isPage);
            
        page1S.SetActive(isPage);
        page2S.SetActive(!isPage);
        
    }
}
