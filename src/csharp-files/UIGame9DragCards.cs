/*
 * Lets the player peel a card by dragging it, then reveals and flips the card beneath. Drag start
 * records the pointer in the parent's local space. Each drag event damps the pointer's offset from
 * that point with a square root, clamps it, swaps its axes and writes it to the card's anchored
 * position. Past a threshold the card locks at the back point and mCard2 shows the number mCard is
 * not showing; releasing earlier lets FixedUpdate ease the card back. cardNum and cardFont are
 * shared by the number setters, the rotate handler and the reveal methods, so numbers must be set
 * before those run.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// Unity calls OnBeginDrag, OnDrag and OnEndDrag through the handler interfaces; the my-prefixed
/// and wrapper methods repeat the same steps for direct calls.
/// </summary>
public class UIGame9DragCards : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler {
    public delegate void OnClick();

    [SerializeField] private GameObject mCardGo;
    [SerializeField] private Transform mHandStartTf;
    [SerializeField] private Transform mThumbStartTf;
    [SerializeField] private Button rotateCard;
    [SerializeField] private GameObject mCard;//翻转的卡牌
    [SerializeField] private GameObject mCard2;//另一张卡牌
    [SerializeField] private GameObject mCardMain;//发剑的第一张主卡牌
    public OnClick mOnClick;

    /// <summary>
    /// FixedUpdate lerps by mBackSpeed * Time.deltaTime per step, so 10 with a 0.02 s step closes
    /// 20% of the remaining gap each step.
    /// </summary>
    public float mBackSpeed = 10;
    /// <summary>
    /// A pointer offset of length d moves the card sqrt(d * mMoveModulus) units; 80 with 20 gives
    /// 40.
    /// </summary>
    public float mMoveModulus = 20;
    Vector2 mDragBackPtn = new Vector2(126, 5);         //原新卡牌的坐标
    Vector2 mDragStartPtn = new Vector2(0, 5);            //发牌的卡牌的坐标
    public Vector2 mHandBackPtn = new Vector2(197, -200);
    public Vector2 mThumbBackPtn = new Vector2(197, -200);
    /// <summary>
    /// Makes FixedUpdate ease the card toward its target; a drag event or arrival within 0.1 clears
    /// it.
    /// </summary>
    bool mIsDragBack = false;
    /// <summary>
    /// Drag and end-drag only act while this is true; HandleDragFinish clears it and ResetCard sets
    /// it again.
    /// </summary>
    bool mIsDragCard = true;
    /// <summary>
    /// Picks the spring-back target: mDragStartPtn when true, mDragBackPtn when false.
    /// </summary>
    bool mIsBackStart = true;
    /// <summary>
    /// Picks the base the damped drag offset is added to.
    /// </summary>
    bool mIsCardBack = false;
    /// <summary>
    /// Set from drag start to drag end; OnClickHandler ignores clicks while it is set.
    /// </summary>
    bool mIsDragNow = false;
    Vector2 moveOffset = new Vector2(0, 0);
    /// <summary>
    /// Pointer position at drag start, in the parent's local space; each drag offset is measured
    /// from it.
    /// </summary>
    Vector2 mMoucePtn = new Vector2(0, 0);
   
    /// <summary>
    /// Index 0 goes to mCard and index 1 to mCard2, so any array passed to the setters needs at
    /// least two elements.
    /// </summary>
    private int[] cardNum = { 25, 36 };
    /// <summary>
    /// True while mCard shows cardNum[0]; rotateFlashCardFont toggles it and OnEnable resets it to
    /// true.
    /// </summary>
    bool cardFont = true;

    void OnDestroy()
    {
    }
   
    void OnDisable() {
        // Pairs with the AddListener in OnEnable so re-enabling does not stack a second rotate
        // handler.
        rotateCard.onClick.RemoveListener(rotateFlashCardFont);
    }

    //拖拽函数
    public void myDrag(PointerEventData ed)
    {
        // Compares names only, so a drag that began on any object with this name also passes.
        if (ed.pointerDrag.name != gameObject.name)
        {
            return;
        }
        if (mIsDragCard)
        {
            mIsDragBack = false;
            Vector2 csPos;
            csPos = new Vector2();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), ed.position, ed.enterEventCamera, out csPos))
            {
                // Raw offset of the pointer from where the drag began.
                Vector2 newPos = csPos - mMoucePtn;
                Vector2 newCardWpos = Vector2.zero;
                Vector2 newThumPos = Vector2.zero;
                Vector2 newHandPos = Vector2.zero;
                // Both branches run identical steps, so the outcome does not depend on this test.
                if (newPos.x - moveOffset.x <= 0 || newPos.y - moveOffset.y >= 0)
                {
                    // Keeps the direction and replaces the length with its damped value; the clamp
                    // then caps x at 150 and y at 100.
                    newPos = newPos.normalized * Mathf.Sqrt((Mathf.Abs(Vector2.Distance(new Vector2(newPos.x, newPos.y), Vector2.zero)) * mMoveModulus));
                    newPos.x = Mathf.Clamp(newPos.x, -150, 150);
                    newPos.y = Mathf.Clamp(newPos.y, -100, 100);
                    //新卡牌偏移量
                    newCardWpos = mCardGo.transform.GetComponent<RectTransform>().anchoredPosition;
                    newCardWpos = mIsCardBack ? mDragBackPtn + newPos : mDragStartPtn + newPos;
                    newThumPos = newPos + (mIsCardBack ? mThumbBackPtn : mThumbStartTf.GetComponent<RectTransform>().anchoredPosition);
                    newHandPos = newPos + (mIsCardBack ? mHandBackPtn : mHandStartTf.GetComponent<RectTransform>().anchoredPosition);
                    moveOffset = csPos - mMoucePtn;
                }
                else
                {
                    newPos = newPos.normalized * Mathf.Sqrt((Mathf.Abs(Vector2.Distance(new Vector2(newPos.x, newPos.y), Vector2.zero)) * mMoveModulus));
                    newPos.x = Mathf.Clamp(newPos.x, -150, 150);
                    newPos.y = Mathf.Clamp(newPos.y, -100, 100);
                    newCardWpos = mIsCardBack ? mDragBackPtn + newPos : mDragStartPtn + newPos;
                    newThumPos = newPos + (mIsCardBack ? mThumbBackPtn : mThumbStartTf.GetComponent<RectTransform>().anchoredPosition);
                    newHandPos = newPos + (mIsCardBack ? mHandBackPtn : mHandStartTf.GetComponent<RectTransform>().anchoredPosition);
                    moveOffset = csPos - mMoucePtn;
                }


                // With q.z = 1 and q.w = 0 the formulas give (-v.y, v.x), and the negation yields
                // (v.y, -v.x). Example: base (0,5) plus offset (40,0) gives v = (40,5), so the
                // card moves to (5,-40).
                Vector2 v2 = newCardWpos;
                float length = v2.magnitude;
                float v2x = v2.x / length;
                float v2y = v2.y / length;
                Quaternion q = new Quaternion();
                q.z = 1;
                q.w = 0;//求得它的四元数
                float x1 = length * (v2x * q.w - v2y * q.z);//旋转后 x坐标
                float y1 = length * (v2y * q.w + v2x * q.z);//旋转后 y坐标
                newCardWpos = new Vector2(x1, y1);
                newCardWpos *= -1;

                mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = newCardWpos;

                // Beyond 85 vertically or 58 horizontally the card counts as lifted. It is locked
                // and the rotate button hidden, and since mIsDragCard is now false, later drag and
                // end-drag events leave it alone.
                if(Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y)>=85 ||
                    Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >=58)
                {
                    Debug.Log("当前卡牌已经被抬开");
                    card2 = true;
                    HandleDragFinish(false);
                    rotateCard.gameObject.SetActive(false);
                }
            }
        }

    }

    public void OnDrag(PointerEventData ed)
    {
        myDrag(ed);
    }

    /// <summary>
    /// Stores the array itself, not a copy, and shows both numbers at once; SetCardNumbers does the
    /// same.
    /// </summary>
    public void myShowCardNumbers(int[] cardNumbers)
    {
        cardNum = cardNumbers;
        UIGame9Root.GetInst().setAssignFlashFont(mCard.GetComponent<Image>(), cardNumbers[0]);
        UIGame9Root.GetInst().setAssignFlashFont(mCard2.GetComponent<Image>(), cardNumbers[1]);
        rotateCard.gameObject.SetActive(true);
    }

    public void AddClickHandler(OnClick cb)
    {
        mOnClick = cb;
        // Each call adds another listener, so two calls make one click run the callback twice.
        transform.GetComponent<Button>().onClick.AddListener(delegate () { OnClickHandler(); });
    }

    public void HandleSelfClick()
    {
        OnClickHandler();
    }

    public void OnClickHandler() {
        if(mIsDragNow) {
            return;
        }
        // mOnClick must have been set through AddClickHandler or SetSelfClickHandlerr, or this
        // throws.
        mOnClick();
    }

    //获取鼠标点击时 在面板上的位置
    public void myBeginDrag(PointerEventData ed)
    {
        if (ed.pointerDrag.name != gameObject.name)
        {
            return;
        }
        // Zeroed here and again at drag end so each drag starts fresh.
        moveOffset = Vector2.zero;            //偏移量
        mIsDragNow = true;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), ed.position, ed.enterEventCamera, out mMoucePtn);
    }


    //停止拖拽时候的监听事件
    public void myEndDrag(PointerEventData ed)
    {
        if (ed.pointerDrag.name != gameObject.name)
        {
            return;
        }
        if (mIsDragCard)
        {
            // Starts the FixedUpdate spring-back toward whichever target mIsBackStart selects.
            mIsDragBack = true;
            moveOffset = Vector2.zero;
            //如果当前位置超过了范围 那么直接反面朝上跑到下面去
            if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 200 ||
                Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 130)
            {
                mIsCardBack = true;
                mIsBackStart = false;
            }
        }
        mIsDragNow = false;
    }
    /// <summary>
    /// Static, so all instances share it; this class only ever sets it to true.
    /// </summary>
    public static bool card2 = false;

    public void RemoveClickListeners()
    {
        // Removes every listener on the Button, including ones not added by this class.
        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }
    //发牌函数 a为了当前牌的两张id  b为当前要弄的牌对应的在数字列表的位置
    void animationSequence(int[] cards, int index)
    {
        // Both tweens have zero duration. The callback hides the dragged card and gives mCard2 the
        // same angle and the number cards[index] before the second step turns mCard2.
        Sequence sequence = DOTween.Sequence();
        sequence.Append(mCardGo.transform.DORotate(new Vector3(0, 90, -90), 0).OnComplete(delegate ()
        {
            mCardGo.SetActive(false);
            //拿到当前牌的背景 把他干掉
            mCard2.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90, -90));
            UIGame9Root.GetInst().setAssignFlashFont(mCard2.GetComponent<Image>(), cards[index]);

            mCard2.SetActive(true);
        }));
        sequence.Append(mCard2.transform.DORotate(new Vector3(0, 180, -90), 0));

    }

    //当前我拖动牌到某位置打开对应调用的函数
    public void HandleDragFinish(bool a) {
        // Passing true makes the call a no-op.
        if (a == true) {
            return;
        }
        mIsDragCard = false;
        mIsDragBack = false;
        mIsCardBack = true;
        mIsDragNow = false;
        // Places the card at the back point at once instead of easing it there.
        mCardGo.GetComponent<RectTransform>().localPosition = mDragBackPtn;

        Debug.Log("这是竖版  停止拖拽后 当前cardFont" + cardFont + "当前我的牌为" + cardNum[0] + " " + cardNum[1]);
        // Gives mCard2 the number mCard is not showing: cardFont true means mCard shows
        // cardNum[0], so mCard2 gets cardNum[1].
        if (cardFont) {
            UIGame9Root.GetInst().setAssignFlashFont(mCard2.GetComponent<Image>(), cardNum[1]);
        }
        else {
            UIGame9Root.GetInst().setAssignFlashFont(mCard2.GetComponent<Image>(), cardNum[0]);
        }
        mCard2.SetActive(true);
    }

    public void FinishDrag(bool a)
    {
        HandleDragFinish(a);
    }

    /*
    * Sets the card numbers.
    *
    * @param      cardNumbers  The card numbers
    */
    public void SetCardNumbers(int[] cardNumbers)
    {
        cardNum = cardNumbers;
        UIGame9Root.GetInst().setAssignFlashFont(mCard.GetComponent<Image>(), cardNumbers[0]);
        UIGame9Root.GetInst().setAssignFlashFont(mCard2.GetComponent<Image>(), cardNumbers[1]);
        rotateCard.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same steps as myEndDrag.
    /// </summary>
    public void OnEndDrag(PointerEventData ed)
    {
        if (ed.pointerDrag.name != gameObject.name)
        {
            return;
        }
        if (mIsDragCard)
        {
            mIsDragBack = true;
            moveOffset = Vector2.zero;            //偏移量
            //如果当前位置超过了范围 那么直接反面朝上跑到下面去
            if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 200 ||
                Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 130)
            {

                mIsCardBack = true;
                mIsBackStart = false;

            }
        }
        mIsDragNow = false;
    }

    /*
  * Handles the drag finish.
  */
    public void EventHandleDragFinish(int[] cards)
    {
        // Still draggable means the card was never lifted, so it is moved to the back point and
        // always revealed with cards[1].
        if (mIsDragCard)
        {
            //当前牌
            Debug.Log("没打开第二张牌");
            mCardGo.transform.localPosition = new Vector3(126, 5, 0);
            animationSequence(cards, 1);
        }
        else
        {

            Debug.Log("打开了第二张牌");
            Debug.Log("当前坐标背景" + mCardGo.transform.localPosition);
            if (cardFont)//如果是当前是第二张牌的时候那么就是反面显示
            {
                Debug.Log("右边显示");
                animationSequence(cards, 1);
            }
            else//如果是第二张的时候 那么将第二张主牌翻盖显示
            {
                Debug.Log("反面显示");
                animationSequence(cards, 0);
            }
            //判断当前cardFont  如果是false那么当前显示的是 cardNum【1】  如果是true的情况 那么当前显示的是cardNum【0】
            //当前cardFont的状态改变在 点击旋转的第二张牌的时候 需要
        }
    }

    public void ShowDealtCard(int[] cards)
    {
        EventHandleDragFinish(cards);
    }

    /// <summary>
    /// cardFont goes back to true on each enable, matching mCard showing cardNum[0].
    /// </summary>
    void OnEnable() {
        rotateCard.onClick.AddListener(rotateFlashCardFont);
        cardFont = true;
    }

    /// <summary>
    /// Same steps as myBeginDrag.
    /// </summary>
    public void OnBeginDrag(PointerEventData ed)
    {
        if (ed.pointerDrag.name != gameObject.name)
        {
            return;
        }
        moveOffset = Vector2.zero;            //偏移量
        mIsDragNow = true;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), ed.position, ed.enterEventCamera, out mMoucePtn);
    }

    void Start() {

    }
    //重置
    public void ResetCard()
    {
        //初始拖拽位置
        mIsDragCard = true;
        // Turns the spring-back on, but the card is placed on mDragStartPtn directly, so the next
        // FixedUpdate step finds it within 0.1 and stops.
        mIsDragBack = true;
        mIsCardBack = false;
        mIsBackStart = true;
        mCardGo.GetComponent<RectTransform>().anchoredPosition = mDragStartPtn;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.DOMINO_PEEP_CARD);

    }

    public void ResetDragState()
    {
        ResetCard();
    }

    void FixedUpdate()
    {
        if (mIsDragBack)
        {
            //要去到的初始位置
            Vector3 tagetVec = mIsBackStart ? mDragStartPtn : mDragBackPtn;
            Vector3 handPos = mIsBackStart ? mHandStartTf.transform.GetComponent<RectTransform>().anchoredPosition : mHandBackPtn;
            Vector3 thumPos = mIsBackStart ? mThumbStartTf.transform.GetComponent<RectTransform>().anchoredPosition : mThumbBackPtn;
            // Arrival is judged on x alone. The lerp below still runs on the step the card snaps.
            if (Mathf.Abs(mCardGo.transform.localPosition.x - tagetVec.x) <= 0.1f)
            {
                mCardGo.transform.GetComponent<RectTransform>().localPosition = tagetVec;
                mIsDragBack = false;
            }
            mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition, tagetVec, mBackSpeed * Time.deltaTime);


        }

    }

    /*
  * Removes a button click listener.
  */
    public void RemoveButtonClickListener()
    {
        transform.GetComponent<Button>().onClick.RemoveAllListeners();
    }

    /// <summary>
    /// Runs when the flip to the reverse side finishes.
    /// </summary>
    void OnFlashFrontFinish()
    {
        Debug.Log("当前mycard上面显示的是" + cardNum[1]);
    }

    /*
  * Sets the self click handler.
  */
    public void SetSelfClickHandlerr(OnClick cb)
    {
        mOnClick = cb;
        // Each call adds another listener, as in AddClickHandler.
        transform.GetComponent<Button>().onClick.AddListener(delegate () { OnClickHandler(); });
    }


    //Y轴翻转函数
    void rotateFlashCardFont()
    {
        Sequence sequence = DOTween.Sequence();
        // mCard's number changes at once, then it turns edge-on in 0.15 s and back in 0.15 s.
        // cardFont toggles straight away, not when the tween ends.
        if (cardFont)
        {
            UIGame9Root.GetInst().setAssignFlashFont(mCard.GetComponent<Image>(), cardNum[1]);
            sequence.Append(mCard.transform.DORotate(new Vector3(90, 0, 90), 0.15f));
            sequence.Append(mCard.transform.DORotate(new Vector3(0, 0, 90), 0.15f).OnComplete(OnFlashFrontFinish));
            cardFont = false;
            Debug.Log("当前旋转到反面" + cardFont);
        }
        else
        {
            UIGame9Root.GetInst().setAssignFlashFont(mCard.GetComponent<Image>(), cardNum[0]);
            sequence.Append(mCard.transform.DORotate(new Vector3(90, 0, 90), 0.15f));
            sequence.Append(mCard.transform.DORotate(new Vector3(0, 0, 90), 0.15f).OnComplete(delegate ()
            {
            }));
            cardFont = true;
            Debug.Log("当前旋转到zheng面" + cardFont);
        }

    }
}
