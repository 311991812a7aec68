/*
 * Drives the number keypad and bet buttons of a betting panel, forwarding each press to the
 * UIGame40Root singleton, which holds the game state. Number keys use ButtonPointerDown callbacks.
 * Releasing a key sends its number, taken from its GameObject name, to OnClcikBtnNum, and holding
 * it for over one second shows its enlarged image until release. The other buttons delegate
 * straight to root methods, and the public Can/Refresh/Update methods enable or dim buttons from
 * the root's state. A PlayerPrefs "Screen" value of 1 selects the alternate layout sizes and skips
 * the repeat-bet wiring.
 */
using System;
using ClientProto;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIGame40Keys : MonoBehaviour
{
    [SerializeField] private Button luckly;
    [SerializeField] private Button delete;
    [SerializeField] private Button confirm;
    [SerializeField] private GameObject[] numItems;
    [SerializeField] private GameObject payObj;
    [SerializeField] private GameObject textTitle;
    [SerializeField] private Button payBet;
    [SerializeField] private RectTransform img;
    [SerializeField] private GameObject imgMask;

    [Space(10)] [Header("Vertical")] [SerializeField]
    private Button AddSlip;

    [SerializeField] private Button LastAmount;

    //点击时间
    private bool clickD;
    /// <summary>
    /// Time.time of the press, which Update compares against to detect a hold longer than one
    /// second.
    /// </summary>
    private float firstTime;
    /// <summary>
    /// The ImageBig child of the key under the pointer: Update shows it on a long press and PointUp
    /// hides it on release.
    /// </summary>
    private GameObject curImage;

    private void PointDown(PointerEventData eventData)
    {
        Debug.Log("鼠标按下");
        clickD = true;
        firstTime = Time.time;
        // The object hit by the raycast must have a child named ImageBig, because Transform.Find
        // returns null otherwise and .gameObject then throws.
        curImage = eventData.pointerCurrentRaycast.gameObject.transform.Find("ImageBig").gameObject;
    }
    
    private void LastAmountClick()
    {
        UIGame40Root.GetInstance().LastRebet();
    }

    /// <summary>
    /// The repeat-bet button is usable only when the root's btnData is bet and isCan is true.
    /// Otherwise it is dimmed to 0.2 alpha and its Button component is disabled, so clicks are
    /// ignored.
    /// </summary>
    public void CanBetAgain(bool isCan)
    {
        if (UIGame40Root.GetInstance().btnData == UIGame40Root.ButtonPosition.bet && isCan)
        {
            LastAmount.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            LastAmount.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1f);
            LastAmount.GetComponent<Button>().enabled = true;
        }
        else
        {
            LastAmount.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            LastAmount.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.2f);
            LastAmount.GetComponent<Button>().enabled = false;
        }
    }

    void AddSlipClick()
    {
        UIGame40Root.GetInstance().OnClickSure();
    }

    void RandClick()
    {
        UIGame40Root.GetInstance().OnClickReset();
    }

    private void PointUp(PointerEventData eventData)
    {
        Debug.Log("退出长按 隐藏图片");
        clickD = false;
        // For game id 14, the release switches btnData to bet before the number is handled.
        if (UIGame40Root.GetInstance().curGameId == 14)
        {
            UIGame40Root.GetInstance().btnData = UIGame40Root.ButtonPosition.bet;
        }
        // The key's GameObject name must be an integer string or int.Parse throws. The number is
        // forwarded even after a long press.
        UIGame40Root.GetInstance().OnClcikBtnNum(int.Parse(eventData.pointerPress.name));
        if (curImage != null)
        {
            curImage.SetActive(false);
            curImage = null;
        }
    }

    string betNum = String.Empty;

    void Start()
    {
        for (int i = 0; i < numItems.Length; i++)
        {
            numItems[i].GetComponent<ButtonPointerDown>().onPointDown = PointDown;
            numItems[i].GetComponent<ButtonPointerDown>().onPointUp = PointUp;
        }
        delete.onClick.AddListener(ClearClick);
        luckly.onClick.AddListener(RandClick);
        confirm.onClick.AddListener(BetClick);
        AddSlip.onClick.AddListener(AddSlipClick);
        // In the Screen = 1 layout, the repeat-bet button gets no click handler and the initial
        // dimming of AddSlip and LastAmount is skipped.
        if (PlayerPrefs.GetInt("Screen") != 1)
        {
            LastAmount.onClick.AddListener(LastAmountClick);
            CanStartBet(false);
            CanBetAgain(false);
        }
    }

    private void BetClick()
    {
        UIGame40Root.GetInstance().OnClickConfim();
    }

    public void ClearClick()
    {
        // Passes -1 to the root's number handler as the delete value.
        UIGame40Root.GetInstance().OnClcikBtnNum(-1);
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }

    public void UpdateStartBetTip()
    {
        Debug.Log("当前游戏的ID为：" + UIGame40Root.GetInstance().curGameId + "当前的DrowRowpID为：" +
                  UIGame40Root.GetInstance().currentItem);
        // The lucky-pick button is enabled only when btnData is the enum's default value and
        // currentItem is neither 2 nor 3. UpdatePlaceBetTip applies the identical rule.
        if (UIGame40Root.GetInstance().btnData == default(UIGame40Root.ButtonPosition) && UIGame40Root.GetInstance().currentItem != 2 &&
            UIGame40Root.GetInstance().currentItem != 3)
        {
            luckly.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            luckly.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1f);
            luckly.GetComponent<Button>().enabled = true;
        }
        else
        {
            luckly.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            luckly.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.2f);
            luckly.GetComponent<Button>().enabled = false;
        }
    }

    public void UpdatePlaceBetTip()
    {
        Debug.Log("当前游戏的ID为：" + UIGame40Root.GetInstance().curGameId + "当前的DrowRowpID为：" +
                  UIGame40Root.GetInstance().currentItem);
        if (UIGame40Root.GetInstance().btnData == default(UIGame40Root.ButtonPosition) && UIGame40Root.GetInstance().currentItem != 2 &&
            UIGame40Root.GetInstance().currentItem != 3)
        {
            luckly.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            luckly.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1f);
            luckly.GetComponent<Button>().enabled = true;
        }
        else
        {
            luckly.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            luckly.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.2f);
            luckly.GetComponent<Button>().enabled = false;
        }
    }

    void OnDestroy()
    {
        delete.onClick.RemoveListener(ClearClick);
        luckly.onClick.RemoveListener(RandClick);
        confirm.onClick.RemoveListener(BetClick);
        AddSlip.onClick.RemoveListener(AddSlipClick);
        LastAmount.onClick.RemoveListener(LastAmountClick);
    }

    /// <summary>
    /// Same rule as CanBetAgain.
    /// </summary>
    public void RefreshBetAgain(bool isCan)
    {
        if (UIGame40Root.GetInstance().btnData == UIGame40Root.ButtonPosition.bet && isCan)
        {
            LastAmount.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            LastAmount.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1f);
            LastAmount.GetComponent<Button>().enabled = true;
        }
        else
        {
            LastAmount.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            LastAmount.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.2f);
            LastAmount.GetComponent<Button>().enabled = false;
        }
    }

    void Update()
    {
        //点击时间 显示
        if (clickD)
        {
            // Clearing clickD makes the image show once per press rather than on every frame.
            if (Time.time - firstTime > 1.0f)
            {
                Debug.Log("显示图片");
                clickD = false;
                if (curImage != null)
                {
                    curImage.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// The enabled state is shown by alpha 1 versus 0.2 on the button image and label, and the
    /// Button component is toggled to match.
    /// </summary>
    public void CanStartBet(bool isCan)
    {
        if (isCan)
        {
            AddSlip.GetComponent<Image>().color = new Color(1, 1, 1, 1f);
            AddSlip.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 1f);
            AddSlip.GetComponent<Button>().enabled = true;
        }
        else
        {
            AddSlip.GetComponent<Image>().color = new Color(1, 1, 1, 0.2f);
            AddSlip.transform.Find("Text").GetComponent<Text>().color = new Color(1, 1, 1, 0.2f);
            AddSlip.GetComponent<Button>().enabled = false;
        }
    }

    public void RefreshStartBet(bool isCan)
    {
        CanStartBet(isCan);
    }

    /// <summary>
    /// payObj visibility follows isValid, and the img panel height grows to make room for it: 156
    /// versus 91 in the Screen = 1 layout, and 677 versus 480 otherwise, where the width is taken
    /// from anchoredPosition.x. The TextS child of payBet is hidden when invalid but not re-shown
    /// here when valid.
    /// </summary>
    public void ChangeInValidPay(bool isValid)
    {
        payObj.SetActive(isValid);
        if (PlayerPrefs.GetInt("Screen") == 1)
        {
            if (isValid)
            {
                img.sizeDelta = new Vector2(1122, 156);
            }
            else
            {
                img.sizeDelta = new Vector2(1122, 91);
                payBet.transform.Find("TextS").gameObject.SetActive(false);
            }
        }
        else
        {
            if (isValid)
            {
                img.sizeDelta = new Vector2(img.anchoredPosition.x, 677);
            }
            else
            {
                img.sizeDelta = new Vector2(img.anchoredPosition.x, 480);
                payBet.transform.Find("TextS").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same as ChangeInValidPay.
    /// </summary>
    public void RefreshPayState(bool isValid)
    {
        ChangeInValidPay(isValid);
    }
}
