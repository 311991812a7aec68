/*
 * Implements a card the player squeezes open: dragging moves the card by a damped, clamped offset,
 * and pulling it far enough ends dragging and reveals a second card. OnBeginDrag records the
 * pointer's start point, OnDrag turns the pointer's travel into a card position, and OnEndDrag
 * hands control to FixedUpdate, which eases the card back to a rest point. The handlers share the
 * flags mIsDragCard, mIsDragBack, mIsCardBack and mIsBackStart; PlayerDrag resets them and
 * UpdateEndStatus ends dragging. A rotate button switches mCard between the two values in cardNum,
 * and ShowAnima replaces the dragged card with mCard2 showing a chosen value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG;
using DG.Tweening;

public class UIGame10DragCards : MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler {
    public void OnBeginDrag(PointerEventData eventData) {
        // Events are matched by object name, so a dragged object with a different name is ignored.
        if (eventData.pointerDrag.name != gameObject.name) return;
        moveOffset = Vector2.zero;
        mIsDragNow = true;
        // The start point is stored in the parent's local space, the same space OnDrag measures
        // in, so their difference is the pointer's travel.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            transform.parent.gameObject.GetComponent<RectTransform>(),
            eventData.position,
            eventData.enterEventCamera,
            out mMoucePtn
        );
    }
    public float mBackSpeed = 10;//扑克牌回弹速度
    public float mMoveModulus = 20;//扑克牌整体移动的模量(为0时代表卡牌整体不动，只有图片移动)

    private Vector2 mDragBackPtn = new Vector2(126, 5);//扑克牌背面的坐标
    private Vector2 mDragStartPtn = new Vector2(0, 5);//扑克牌正面的坐标
    public Vector2 mHandBackPtn = new Vector2(197, -200);//手图片背面的坐标
    public Vector2 mThumbBackPtn = new Vector2(197, -200);//拇指图片背面的坐标


    private bool mIsDragCard = true;
    private bool mIsBackStart = true;
    private Vector2 moveOffset = new Vector2(0, 0);
    private Vector2 mMoucePtn = new Vector2(0, 0);
    /// <summary>
    /// Static, so every instance shares it; it becomes true when the reveal threshold in OnDrag is
    /// crossed, and nothing here sets it back.
    /// </summary>
    public static bool card2 = false;

    /// <summary>
    /// Only indices 0 and 1 are read, so any array given to CardChange needs at least two entries.
    /// </summary>
    private int[] cardNum = { 12, 34 };
    /// <summary>
    /// True while mCard shows cardNum[0]; each RotateCard call flips it, and OnEnable sets it back
    /// to true.
    /// </summary>
    private bool cardFont = true;


    public void OnDrag(PointerEventData eventData) {
        if (eventData.pointerDrag.name != gameObject.name) return;
        if (mIsDragCard) {//只有正面可以拖动
            // Stops FixedUpdate's return easing so it doesn't pull against the pointer.
            mIsDragBack = false;
            Vector2 cardPosition = new Vector2();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out cardPosition)) {
                Vector2 offsetPtn = cardPosition - mMoucePtn;
                Vector2 cardPtn = Vector2.zero;
                Vector2 mHandPtn = Vector2.zero;
                Vector2 mThumbPtn = Vector2.zero;

                // The else branch runs when the pointer has moved right and down past the last
                // stored offset, and only there is moveOffset updated.
                if (offsetPtn.x - moveOffset.x <= 0 || offsetPtn.y - moveOffset.y >= 0) {
                    // Travel is damped to sqrt(distance × mMoveModulus) along the same direction:
                    // a raw 80 units with modulus 20 gives sqrt(1600) = 40 units of card movement.
                    offsetPtn = offsetPtn.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(offsetPtn.x, offsetPtn.y), Vector2.zero)) * mMoveModulus);
                    offsetPtn.x = Mathf.Clamp(offsetPtn.x, -150, 150);
                    offsetPtn.y = Mathf.Clamp(offsetPtn.y, -100, 100);
                    cardPtn = mCardGo.transform.GetComponent<RectTransform>().anchoredPosition;
                    // The rest point the offset is added to depends on which side is showing.
                    cardPtn = mIsCardBack ? mDragBackPtn + offsetPtn : mDragStartPtn + offsetPtn;
                    mThumbPtn = offsetPtn + (mIsCardBack ? mThumbBackPtn : mThumbStartTf.GetComponent<RectTransform>().anchoredPosition);
                    mHandPtn = offsetPtn + (mIsCardBack ? mHandBackPtn : mHandStartTf.GetComponent<RectTransform>().anchoredPosition);

                }
                else {
                    offsetPtn = offsetPtn.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(offsetPtn.x, offsetPtn.y), Vector2.zero)) * mMoveModulus);
                    offsetPtn.x = Mathf.Clamp(offsetPtn.x, -150, 150);
                    offsetPtn.y = Mathf.Clamp(offsetPtn.y, -100, 100);
                    cardPtn = mIsCardBack ? mDragBackPtn + offsetPtn : mDragStartPtn + offsetPtn;
                    mThumbPtn = offsetPtn + (mIsCardBack ? mThumbBackPtn : mThumbStartTf.GetComponent<RectTransform>().anchoredPosition);
                    mHandPtn = offsetPtn + (mIsCardBack ? mHandBackPtn : mHandStartTf.GetComponent<RectTransform>().anchoredPosition);

                    // Stores the raw, undamped travel, which the next call compares against.
                    moveOffset = cardPosition - mMoucePtn;
                }

                Vector2 v = cardPtn;

                float len = v.magnitude;
                float vx = v.x / len;
                float vy = v.y / len;
                Vector2 Rv = new Vector2(0, 0);
                Rv.x = len * (vx * 0 - vy * 1);
                Rv.y = len * (vy * 0 + vx * 1);

                cardPtn = Rv * -1;

                mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = cardPtn;

                // Because of the rotation, |y| here comes from horizontal travel: with start point
                // (0, 5) and modulus 20, |y| reaches 85 after about 361 raw units, since 85² / 20
                // = 361.25.
                if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 85 ||
                    Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 58) {
                    card2 = true;
                    // Ends dragging for good: mIsDragCard becomes false, so later OnDrag and
                    // OnEndDrag calls do nothing until PlayerDrag.
                    UpdateEndStatus(false);
                    rotateCard.gameObject.SetActive(false);
                }
            }
        }
    }


    public void OnEndDrag(PointerEventData eventData) {
        if (eventData.pointerDrag.name != gameObject.name) return;
        if (mIsDragCard) {//只有正面可以拖动
            // Lets FixedUpdate ease the card back to its rest point.
            mIsDragBack = true;
            moveOffset = Vector2.zero;

            if (Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) >= 200 ||
                    Mathf.Abs(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) >= 110)
            {
                // Switches FixedUpdate's target from the start points to the back points.
                mIsCardBack = true;
                mIsBackStart = false;
            }
        }

        // Cleared even when dragging was disabled, so DoClick accepts clicks again.
        mIsDragNow = false;
    }

        [SerializeField]
    private UnityEngine.GameObject mCardGo;//整体牌的游戏对象

    [SerializeField]
    private Transform mHandStartTf;//正面手的坐标以及替换的人头信息

    [SerializeField]
    private Transform mThumbStartTf;//正面拇指的坐标以及替换的头像信息

    [SerializeField]
    private Button rotateCard;//右上角的旋转按钮

    [SerializeField]
    private GameObject mCard, mCard2, mCardMain;

   

    /// <summary>
    /// The sprite is swapped before the tween, which turns mCard to 90° on x over 0.15 s and then
    /// snaps x back to 0, keeping z at 90.
    /// </summary>
    private void RotateCard() {
        DG.Tweening.Sequence mySequence = DOTween.Sequence();
        Debug.Log("当前及旋转按钮 偷看牌  cardFont" + cardFont);
        if (cardFont) {
            UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<UnityEngine.UI.Image>(), cardNum[1]);
            mySequence.Append(mCard.transform.DORotate(new Vector3(90f, 0f, 90f), 0.15f))
            .Append(mCard.transform.DORotate(new Vector3(0, 0f, 90f), 0f).OnComplete(OnShowCard1Finish));
            Debug.Log("-----1111111---现在底牌为" + cardNum[1]);
            
            cardFont = false;
        }
        else {
            UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<UnityEngine.UI.Image>(), cardNum[0]);
            mySequence.Append(mCard.transform.DORotate(new Vector3(90f, 0f, 90f), 0.15f))
            .Append(mCard.transform.DORotate(new Vector3(0, 0f, 90f), 0f).OnComplete(OnShowCard0Finish));
            Debug.Log("--------222222现在底牌为" + cardNum[0]);
           
            cardFont = true;
        }
    }

    public delegate void myClickOredDelegate();
    public myClickOredDelegate mOnClick;

    private bool mIsDragBack;
    private bool mIsCardBack;
    private bool mIsDragNow;

    // Use this for initialization
    void Start() {

    }

    private void OnDestroy() {

    }

    /// <summary>
    /// Keeps a reference to the caller's array, shows its first value on mCard and makes the rotate
    /// button visible again.
    /// </summary>
    public void CardChange(int[] cardNum) {
        this.cardNum = cardNum;
        UIGame10Root.GetInstance().ChangeCardSprite(mCard.GetComponent<UnityEngine.UI.Image>(), cardNum[0]);
        rotateCard.gameObject.SetActive(true);
    }

    /// <summary>
    /// Before the reveal, the card is moved to (126, 5), the same point as mDragBackPtn, and num[1]
    /// is shown; after it, the value follows cardFont.
    /// </summary>
    public void ShowAnima(int[] num) {
        if (mIsDragCard) {
            Debug.Log("没打开第二张牌");
            mCardGo.transform.localPosition = new Vector3(126, 5, 0);
            ShowAnima2(num, 1);
        }
        else {
            Debug.Log("打开了第二张牌");
            Debug.Log("当前坐标背景" + mCardGo.transform.localPosition);
            if (cardFont) {
                Debug.Log("右边显示");
                ShowAnima2(num, 1);
            }
            else {
                Debug.Log("反面显示");
                ShowAnima2(num, 0);
            }

        }

    }



    /// <summary>
    /// Both tweens take no time; the first one's OnComplete hides mCardGo and shows mCard2 with
    /// num[bo], and the second then turns mCard2 to 180° on y.
    /// </summary>
    private void ShowAnima2(int[] num, int bo) {
        Sequence mySequence = DOTween.Sequence();
        mySequence
            .Append(mCardGo.transform.DORotate(new Vector3(0f, 90f, -90f), 0).OnComplete(() =>
            {
                mCardGo.SetActive(false);
                mCard2.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, -90));
                UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<UnityEngine.UI.Image>(), num[bo]);
                mCard2.SetActive(true);
            }))
            .Append(mCard2.transform.DORotate(new Vector3(0, 180, -90), 0));
    }

    private void Update() {

    }

    /// <summary>
    /// Makes the card draggable again with the front side and start points as the return target,
    /// puts it at the start point and plays a sound.
    /// </summary>
    public void PlayerDrag()
    {
        mIsDragCard = true;
        mIsDragBack = true;
        mIsCardBack = false;
        mIsBackStart = true;


        mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = mDragStartPtn;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BANDERADuQ_SEE);
    }
    private void OnShowCard1Finish() {
        Debug.Log("111111现在底牌为" + cardNum[1]);
    }

    private void OnShowCard0Finish() {
        Debug.Log("222222现在底牌为" + cardNum[0]);
    }

    #region 移除监听
    /// <summary>
    /// Clears every listener on this object's Button, including every DoClick that EventBtn added.
    /// </summary>
    public void RemoveButton() {
        GetComponent<Button>().onClick.RemoveAllListeners();
    }
    #endregion


    #region 事件监听
    /// <summary>
    /// The listener added here is removed in OnDisable, so turning the object off and on doesn't
    /// register RotateCard twice.
    /// </summary>
    private void OnEnable() {
        rotateCard.onClick.AddListener(RotateCard);
        cardFont = true;
    }

    private void OnDisable() {
        rotateCard.onClick.RemoveListener(RotateCard);
    }


    /// <summary>
    /// Each call adds another DoClick listener to this object's Button and replaces the stored
    /// callback.
    /// </summary>
    public void EventBtn(myClickOredDelegate event1) {
        mOnClick = event1;
        transform.GetComponent<Button>().onClick.AddListener(DoClick);
    }



    public void DoClick() {
        // Ignores clicks while a drag is in progress, so letting go of a drag doesn't also count
        // as a click.
        if (mIsDragNow) return;
        mOnClick();
    }
    #endregion



    #region UI显示失效(牌飞回去)
    /// <summary>
    /// Only false does anything: it locks dragging, puts the card at the back point and shows
    /// mCard2 with the value mCard is not showing, cardNum[1] when cardFont is true.
    /// </summary>
    public void UpdateEndStatus(bool isShow) {
        if ((isShow == false)) {
            mIsDragCard = false;
            mIsDragBack = false;
            mIsCardBack = true;
            mIsDragNow = false;
            Debug.Log("结束拖拽了 当前cardFont" + cardFont);

            mCardGo.transform.GetComponent<RectTransform>().localPosition = mDragBackPtn;
            if (cardFont) {

                UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<UnityEngine.UI.Image>(), cardNum[1]);

            }
            else {
                UIGame10Root.GetInstance().ChangeCardSprite(mCard2.GetComponent<UnityEngine.UI.Image>(), cardNum[0]);

            }
            
            mCard2.SetActive(true);

            Debug.Log(mDragBackPtn + "    ");
        }
    }

    #endregion







    /// <summary>
    /// Runs only while mIsDragBack is set, that is after OnEndDrag or PlayerDrag.
    /// </summary>
    void FixedUpdate() {
        if (mIsDragBack) {
            Vector3 mDragPtn = mIsBackStart ? mDragStartPtn : mDragBackPtn;
            Vector3 mHandPtn = mIsBackStart ? mHandStartTf.transform.GetComponent<RectTransform>().anchoredPosition : mHandBackPtn;
            Vector3 mThumbPtn = mIsBackStart ? mThumbStartTf.transform.GetComponent<RectTransform>().anchoredPosition : mThumbBackPtn;


            // Snaps to the target once x is within 0.1 and stops easing; only x is checked.
            if (Mathf.Abs(mCardGo.transform.localPosition.x - mDragPtn.x) <= 0.1f) {
                mCardGo.transform.GetComponent<RectTransform>().localPosition = mDragPtn;
                mIsDragBack = false;
            }
            // Each step covers mBackSpeed × step time of the gap that is left: with 10 and a 0.02
            // s fixed step, 20% of the distance per step.
            mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(mCardGo.transform.GetComponent<RectTransform>().anchoredPosition, mDragPtn, mBackSpeed * Time.deltaTime);
        }
    }
}
