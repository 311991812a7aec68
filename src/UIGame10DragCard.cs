/*
 * Drives a card-peek widget: the player drags a covering card (mCardGo) inside its parent, and
 * dragging it far enough reveals a second card whose face depends on which number the rotate
 * button last selected. OnBeginDrag records the pointer, OnDrag moves the card by a compressed and
 * clamped offset, OnEndDrag hands the card to FixedUpdate, and FixedUpdate eases it back to its
 * rest point. The drag flags and cardFont are shared by all of these. InitCardNumbers should run
 * first, because the reveal, flip and rotate paths all index cardNum[0] and cardNum[1].
 */
using System;
using System.Runtime.ExceptionServices;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Random = UnityEngine.Random;
public class UIGame10DragCard : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    /// <summary>
    /// Card that is dragged, eased back by FixedUpdate and flipped away by FlipCard.
    /// </summary>
    [SerializeField] private GameObject mCardGo;
    [SerializeField] private Transform mHandStartTf;
    [SerializeField] private Transform mThumbStartTf;

    [SerializeField] private Button rotateCard;
    /// <summary>
    /// Face image the rotate button toggles between cardNum[0] and cardNum[1].
    /// </summary>
    [SerializeField] private GameObject mCard;
    /// <summary>
    /// Card image shown by RevealSecondCard and FlipCard once the cover is out of the way.
    /// </summary>
    [SerializeField] private GameObject mCard2;
    [SerializeField] private GameObject mCardMain;
    public delegate void OnClick();

    public OnClick mOnClick;

    /// <summary>
    /// When true, FixedUpdate keeps easing mCardGo toward its rest point.
    /// </summary>
    private bool mIsDragBack;
    /// <summary>
    /// Selects the rest point: false uses mDragStartPtn, true uses mDragBackPtn (after a reveal or
    /// a long drag).
    /// </summary>
    private bool mIsCardBack;
    private bool mIsDragNow;

    public float mBackSpeed = 10f;
    public float mMoveModulus = 20f;
    /// <summary>
    /// Rest point after the second card is revealed, to the right of the start point (0,5).
    /// </summary>
    private Vector2 mDragBackPtn = new Vector2(126f, 5f);
    private Vector2 mDragStartPtn = new Vector2(0f, 5f);
    public Vector2 mHandBackPtn = new Vector2(197f, -200f);
    public Vector2 mThumbBackPtn = new Vector2(197f, -200f);
    private bool mIsDragCard = true;
    private bool mIsBackStart = true;
    private Vector2 moveOffset = new Vector2(0f, 0f);
    private Vector2 mMoucePtn = new Vector2(0f, 0f);
    /// <summary>
    /// Only placeholder numbers until InitCardNumbers replaces the array.
    /// </summary>
    private int[] cardNum = new int[] { 25, 36 };
    /// <summary>
    /// True while mCard shows cardNum[0]; RotateCard flips it and OnEnable resets it.
    /// </summary>
    private bool cardFont = true;

    /// <summary>
    /// Ends dragging, parks the card at mDragBackPtn and shows mCard2. Passing true does nothing.
    /// </summary>
    public void RevealSecondCard(bool isDrag)
    {
        if (isDrag)
        {
            return;
        }
        mIsDragCard = false;
        mIsDragBack = false;
        mIsCardBack = true;
        mIsDragNow = false;
        mCardGo.transform.GetComponent<RectTransform>().localPosition = mDragBackPtn;
        
        // mCard2 gets the number not currently on mCard. With cardFont true and {25,36}, mCard
        // shows 25 and mCard2 gets 36.
        if (cardFont)
        {
            UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<Image>(), cardNum[1]);
            Debug.Log("当横版前第二场卡牌的数字为:" + cardNum[1]);
        
        }
        else
        {
            UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<Image>(), cardNum[0]);
            Debug.Log("当横版前第二场卡牌的数字为:" + cardNum[1]);
        }
        mCard2.SetActive(true);
    }

    /// <summary>
    /// Pass-through to RevealSecondCard.
    /// </summary>
    public void ShowSecondCard(bool isDrag)
    {
        RevealSecondCard(isDrag);
    }

    /// <summary>
    /// 开启拖动牌
    /// </summary>
    public void EnableDragCard()
    {
        // Resets to the drag-ready state and sets mIsDragBack so FixedUpdate settles the card at
        // mDragStartPtn. StartDragCard does the same.
        mIsDragCard = true;
        mIsDragBack = true;
        mIsCardBack = false;
        mIsBackStart = true;
        mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = mDragStartPtn;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERADuQ_SEE);
    }

    void Update()
    {
    }
    /// <summary>
    /// Static, so it is shared by every instance; OnDrag sets it and nothing in this class clears
    /// it.
    /// </summary>
    public static bool card2 = false;

    /// <summary>
    /// 选择先看左边牌还是右边牌
    /// </summary>
    /// <param name="laiziPai"></param>
    public void ShowCardBySide(int[] laiziPai)
    {
        // Before a drag reveal, the card jumps to (126,5), the same as mDragBackPtn, and index 1
        // is flipped in. After a reveal, cardFont picks the index.
        if (mIsDragCard)
        {
            Debug.Log("没打开第二张牌");
            mCardGo.transform.localPosition = new Vector3(126, 5, 0);
            FlipCard(laiziPai, 1);
        }
        else
        {
            Debug.Log("打开了第二张牌");
            if (cardFont)
            {
                Debug.Log("右边显示");
                FlipCard(laiziPai, 1);
            }
            else
            {
                Debug.Log("反面显示");
                FlipCard(laiziPai, 0);
            }
        }
    }


    /// <summary>
    /// 卡牌数字初始化
    /// </summary>
    /// <param name="laiziNum"></param>
    public void InitCardNumbers(int[] laiziNum)
    {
        // Keeps a reference to the caller's array, not a copy, and needs at least two entries.
        cardNum = laiziNum;
        Debug.Log("进入 横版 卡牌偷看拼接 当前数字为"+ cardNum[0]+" :"+ cardNum[1]);
        
        UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<Image>(), laiziNum[0]);
         rotateCard.gameObject.SetActive(true);
    }

    public void SetCardNumbers(int[] laiziNum)
    {
        InitCardNumbers(laiziNum);
    }

    /// <summary>
    /// 玩家牌初始化
    /// </summary>
    /// <param name="laiziPai"></param>
    public void ShowPlayerCard(int[] laiziPai)
    {
       
        // Same branching as ShowCardBySide.
        if (mIsDragCard)
        {
            Debug.Log("没打开第二张牌");
            mCardGo.transform.localPosition = new Vector3(126, 5, 0);
            FlipCard(laiziPai, 1);
        }
        else
        {
            Debug.Log("打开了第二张牌");
            if (cardFont)
            {
                Debug.Log("右边显示");
                FlipCard(laiziPai, 1);
            }
            else
            {
                Debug.Log("反面显示");
                FlipCard(laiziPai, 0);
            }
        }
    }
    
    /// <summary>
    /// 打开开始拖动
    /// </summary>
    public void StartDragCard()
    {
        // Same reset as EnableDragCard.
        mIsDragCard = true;
        mIsDragBack = true;
        mIsCardBack = false;
        mIsBackStart = true;
        mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = mDragStartPtn;

        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERADuQ_SEE);
    }

    private void Start()
    {
    }




    /// <summary>
    /// 拖动结束
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        // Ignores drags whose dragged object has a different name; objects sharing this name still
        // pass.
        if (eventData.pointerDrag.name != gameObject.name)
        {
            return;
        }

        if (mIsDragCard)
        {
            
            // Hands the card to FixedUpdate. The offset reset keeps the next drag's first
            // direction test starting from zero.
            mIsDragBack = true;
            moveOffset = Vector2.zero;
            // A release at least 100 from the origin in y or 130 in x makes mDragBackPtn the
            // return target instead of the start point.
            if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 100f || Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 130f)
            {
                mIsCardBack = true;
                mIsBackStart = false;
                
            }
        }

        mIsDragNow = false;
    }

    public void EndDragCard(PointerEventData eventData)
    {
        OnEndDrag(eventData);
    }





    /// <summary>
    /// Turns mCardGo edge-on (90° Y) over 0.3 s. It then hides it, swaps in mCard2 at 90° with
    /// cardArray[index], and turns mCard2 to 180° over another 0.3 s. The swap happens while both
    /// are edge-on, so it is not seen.
    /// </summary>
    private void FlipCard(int[] cardArray, int index)
    {
        Debug.Log("看牌结束 当前第二张牌显示为" + cardArray[index]);
        Sequence m_Sequence = DOTween.Sequence();
        m_Sequence.Append(mCardGo.transform.DORotate(new Vector3(0, 90, 0), 0.3f).OnComplete(
            () =>
            {
                mCardGo.SetActive(false);
                mCard2.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
                UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<Image>(), cardArray[index]);
                mCard2.SetActive(true);
            }));
        m_Sequence.Append(mCard2.transform.DORotate(new Vector3(0, 180, 0), 0.3f));
    }

    /// <summary>
    /// Turns mCard edge-on and back over 0.15 s each. The sprite changes when the return turn
    /// completes.
    /// </summary>
    void RotateCard()
    {
        Sequence m_Sequence = DOTween.Sequence();
        if (cardFont)
        {
            m_Sequence.Append(mCard.transform.DORotate(new Vector3(0, 90, 0), 0.15f));
            m_Sequence.Append(mCard.transform.DORotate(new Vector3(0, 0, 0), 0.15f).OnComplete(() =>
            {

                UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<Image>(), cardNum[1]);
            }));
            // cardFont flips immediately, before the animation ends, so a reveal during the turn
            // already uses the new side.
            cardFont = false;
        }
        else
        {
            m_Sequence.Append(mCard.transform.DORotate(new Vector3(0, 90, 0), 0.15f));
            m_Sequence.Append(mCard.transform.DORotate(new Vector3(0, 0, 0), 0.15f).OnComplete(() =>
            {

                UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<Image>(), cardNum[0]);
            }));
            cardFont = true;
        }
    }

    /// <summary>
    /// Each call adds OnClickSelf to the Button again. Two calls without ClearClickListener run
    /// mOnClick twice per click.
    /// </summary>
    public void SetClickListener(OnClick onClick)
    {
        mOnClick = onClick;
        transform.GetComponent<Button>().onClick.AddListener(OnClickSelf);
    }

    void OnEnable()
    {
        // Paired with the removal in OnDisable so re-enabling does not stack listeners. cardFont
        // is reset to the first number each time.
        rotateCard.onClick.AddListener(RotateCard);

        cardFont = true;
    }

    /// <summary>
    /// 点击时执行的操作
    /// </summary>
    public void OnClickSelf()
    {
        if (mIsDragNow)
        {
            return;
        }
        // Called without a null check, so a listener must be set first. Clicks made while
        // mIsDragNow is set are dropped above.
        mOnClick();
    }

    public void OnClickCard()
    {
        OnClickSelf();
    }

    void OnDisable()
    {
        // Removes only the rotate listener added in OnEnable.
        rotateCard.onClick.RemoveListener(RotateCard);
    }


    public void AddClickListener(OnClick onClick)
    {
        mOnClick = onClick;
        transform.GetComponent<Button>().onClick.AddListener(OnClickSelf);
    }
    public void ClearClickListener()
    {
        // Clears every runtime listener on this Button, including any added outside this class.
        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// 清空点击事件
    /// </summary>
    public void ClearClickEvents()
    {
        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }
    private void OnDestroy()
    {
    }
    /// <summary>
    /// 开始拖动
    /// </summary>
    /// <param name="eventData"></param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != gameObject.name)
        {
            return;
        }
        moveOffset = Vector2.zero;
        // Marks the drag so OnClickSelf suppresses the click that ends it.
        mIsDragNow = true;

        // Stores the press point in the parent's local space; OnDrag measures movement from it.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.transform.parent.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out mMoucePtn);
    }

    public void BeginDragCard(PointerEventData eventData)
    {
        OnBeginDrag(eventData);
    }

    /// <summary>
    /// 移动默认牌的位置
    /// </summary>
    private void FixedUpdate()
    {
        // Each fixed step moves mCardGo a fraction of the remaining way to the rest point.
        if (mIsDragBack)
        {
            Vector3 cardPtn = mIsBackStart ? mDragStartPtn : mDragBackPtn;
            Vector3 handPtn = mIsBackStart ? mHandStartTf.GetComponent<RectTransform>().anchoredPosition : mHandBackPtn;
            Vector3 thumbPtn = mIsBackStart ? mThumbStartTf.GetComponent<RectTransform>().anchoredPosition : mThumbBackPtn;
            // Once x is within 0.1 of the target, the card snaps there and easing stops. Only x is
            // tested.
            if (Mathf.Abs(mCardGo.transform.localPosition.x - cardPtn.x) <= 0.1f)
            {
                mCardGo.transform.GetComponent<RectTransform>().localPosition = cardPtn;
                mIsDragBack = false;
            }

            // Time.deltaTime inside FixedUpdate is the fixed step. With mBackSpeed 10 and a 0.02 s
            // step, the card covers 20% of the remaining distance per step.
            mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition, cardPtn, mBackSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// 拖动时执行
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != gameObject.name)
        {
            return;
        }

        // After RevealSecondCard clears mIsDragCard, further drag events do nothing.
        if (mIsDragCard)
        {
            mIsDragBack = false;
            Vector2 vec2 = new Vector2();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(gameObject.transform.parent.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out vec2))
            {
                // Total pointer movement since OnBeginDrag, in parent-local units.
                Vector2 resultPtn = vec2 - mMoucePtn;//移动前后的xy坐标值之差
                Vector2 resultPtn1 = Vector2.zero;
                Vector2 resultPtn2 = Vector2.zero;
                Vector2 resultPtn3 = Vector2.zero;
               
                // resultPtn - moveOffset is the movement since the previous event. Moving left or
                // up allows ±80 per axis, any other direction ±65.
                if ((resultPtn.x - moveOffset.x) <= 0 || (resultPtn.y - moveOffset.y) >= 0)//把牌往左或往上挪动的时候执行
                {
                    // Keeps the direction but shrinks the length to sqrt(length × mMoveModulus). A
                    // 50-unit drag gives sqrt(1000) ≈ 31.6, and a 500-unit drag gives 100 before
                    // clamping to 80.
                    resultPtn = resultPtn.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(resultPtn.x, resultPtn.y), Vector2.zero)) * mMoveModulus);
                    resultPtn.x = Mathf.Clamp(resultPtn.x, -80f, 80f);
                    resultPtn.y = Mathf.Clamp(resultPtn.y, -80f, 80f);
                    resultPtn1 = mCardGo.transform.GetComponent<RectTransform>().anchoredPosition;
                    // The card is placed relative to its current rest point, not its previous
                    // position, so the offset is absolute for this drag.
                    resultPtn1 = !mIsCardBack ? mDragStartPtn + resultPtn : mDragBackPtn + resultPtn;
                    
                    resultPtn2 = resultPtn + (!mIsCardBack ? mThumbStartTf.GetComponent<RectTransform>().anchoredPosition : mThumbBackPtn);
                    
                    resultPtn3 = resultPtn + (!mIsCardBack ? mHandStartTf.GetComponent<RectTransform>().anchoredPosition : mHandBackPtn);

                    moveOffset = vec2 - mMoucePtn;
                }
                else
                {
                    resultPtn = resultPtn.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(resultPtn.x, resultPtn.y), Vector2.zero)) * mMoveModulus);
                    resultPtn.x = Mathf.Clamp(resultPtn.x, -65f, 65f);
                    resultPtn.y = Mathf.Clamp(resultPtn.y, -65f, 65f);
                    resultPtn1 = !mIsCardBack ? mDragStartPtn + resultPtn : mDragBackPtn + resultPtn;
                    resultPtn2 = resultPtn + (!mIsCardBack ? mThumbStartTf.GetComponent<RectTransform>().anchoredPosition : mThumbBackPtn);
                    resultPtn3 = resultPtn + (!mIsCardBack ? mHandStartTf.GetComponent<RectTransform>().anchoredPosition : mHandBackPtn);
                    moveOffset = vec2 - mMoucePtn;
                }
                mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = resultPtn1;
                // Reaching 70 in y or 60 in x from the origin reveals the second card; from start
                // (0,5), a 60 x offset is enough.
                if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 70f || Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 60f)
                {
                    card2 = true;
                    RevealSecondCard(false);
                    // The rotate button is hidden once revealed, so the chosen side can no longer
                    // change.
                    rotateCard.gameObject.SetActive(false);
                }
            }
        }


    }

    /// <summary>
    /// Pass-through to OnDrag, like BeginDragCard and EndDragCard for their handlers.
    /// </summary>
    public void DragCard(PointerEventData eventData)
    {
        OnDrag(eventData);
    }
}
