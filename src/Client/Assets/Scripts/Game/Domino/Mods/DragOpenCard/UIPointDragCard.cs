/*
 * Lets the player peek at a domino card by dragging it, and marks the card opened once it is
 * dragged far enough. A drag start records the pointer position inside the parent rect. Each drag
 * step turns the pointer offset into a damped card position on the local x/z plane, then keeps it
 * inside the hand area. Drag end sets the return flag, so FixedUpdate eases the card back to its
 * start or end anchor. OpenCard shows the card and enables dragging, ResetCard hides it, and
 * clicks raise onClick, which needs a double click until the card has opened.
 */
using DominoProto;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class UIPointDragCard : MonoBehaviour, UnityEngine.EventSystems.IDragHandler, UnityEngine.EventSystems.IEndDragHandler, UnityEngine.EventSystems.IBeginDragHandler, UnityEngine.EventSystems.IPointerClickHandler, UnityEngine.EventSystems.IEventSystemHandler
{
    [SerializeField]
    private GameObject mCardGo;
    [SerializeField]
    private Transform m_CardStartTf;
    [SerializeField]
    private Transform m_CardEndTf;
    [SerializeField]
    private float m_OpenCardX = 0.32f;
    [SerializeField]
    private float m_OpenCardY = 0.19f;
    /// <summary>
    /// Scale from the damped pointer offset to local card units; at 0, drags leave the card on its
    /// anchor.
    /// </summary>
    [SerializeField]
    private float m_CardMoveMultiple;
    public float mBackSpeed = 10f;
    public Action onClick;

    /// <summary>
    /// Feeds the square-root damping in OnDrag; a larger value makes short drags move the card
    /// further.
    /// </summary>
    public float mMoveModulus = 20f;

    /// <summary>
    /// True while drags move the card; cleared when the card opens and set again by OnOpenCard.
    /// </summary>
    private bool mIsDragCard = true;

    private bool mIsDragBack;
    /// <summary>
    /// Return target for FixedUpdate: the start anchor when true, the end anchor when false.
    /// </summary>
    private bool mIsBackStart = true;
    /// <summary>
    /// Anchor that drag offsets are added to: the end anchor when true, the start anchor when
    /// false.
    /// </summary>
    private bool mIsCardBack;
    private bool mIsDragNow;
    private Vector2 moveOffset = new Vector2(0, 0);
    private Vector2 mMoucePtn = new Vector2(0, 0);
    /// <summary>
    /// Hand area limits on local x and z; OnDrag clamps the card to them.
    /// </summary>
    private float _fHandMaxPstX = 0.46f;
    private float _fHandMaxPstY = 0.38f;
    private float _fHandMinPstX = -0.46f;
    private float _fHandMinPstY = -0.38f;
    //场景边界
    private float _fHandLimitLeftPstX = -0.1f;
    /// <summary>
    /// With the left limit, these mark an upper-left corner (x &lt;= -0.1 and z &gt;= 0.07) that
    /// OnDrag pushes the card out of.
    /// </summary>
    private float _fHandLimitUpPstY = 0.07f;
    /// <summary>
    /// Starts at -1, so the first click can never be the second half of a double click.
    /// </summary>
    private float _fLastClickTime = -1f;
    private float _fDoubleClickTimeInterval = 0.4f;

    private void FixedUpdate()
    {
        if (mIsDragBack)
        {
            Vector3 vector = !this.mIsBackStart ? this.m_CardEndTf.localPosition : this.m_CardStartTf.localPosition;
            // Snaps onto the target once it is within 0.00375 on both x and z, and stops the
            // return.
            if ((Mathf.Abs(this.mCardGo.transform.localPosition.x - vector.x) <= 0.00375f) && (Mathf.Abs(this.mCardGo.transform.localPosition.z - vector.z) <= 0.00375f))
            {
                this.mCardGo.transform.localPosition = vector;
                this.mIsDragBack = false;
            }
            // In FixedUpdate, deltaTime is the fixed step, so at speed 10 and a 0.02 s step the
            // card closes a fifth of the remaining gap per step.
            this.mCardGo.transform.localPosition = Vector3.Lerp(this.mCardGo.transform.localPosition, vector, (mBackSpeed * Time.deltaTime));
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Drag events act only when the dragged object's name matches this object's name.
        if (eventData.pointerDrag.name != base.gameObject.name)
            return;

        moveOffset = Vector2.zero;
        mIsDragNow = true;
        // Pointer position at drag start, in the parent's local space; OnDrag measures every
        // offset from it.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out mMoucePtn);
    }

    /// <summary>
    /// Public wrapper so other scripts can forward their drag events here; Drag and EndDrag do the
    /// same.
    /// </summary>
    public void BeginDrag(PointerEventData eventData)
    {
        OnBeginDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != base.gameObject.name)
            return;

        if (this.mIsDragCard)
        {
            this.mIsDragBack = false;
            var ScreenPtn = new Vector2();
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.gameObject.GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out ScreenPtn))
            {
                Vector2 vector = ScreenPtn - this.mMoucePtn;
                Vector3 zero = Vector3.zero;
                Vector3 vector3 = Vector3.zero;
                Vector3 vector4 = Vector3.zero;
                // Keeps the direction but changes the length to sqrt(length × mMoveModulus): an
                // offset of 80 with modulus 20 becomes sqrt(1600) = 40.
                vector = vector.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(vector.x, vector.y), Vector2.zero)) * this.mMoveModulus);
                // Screen y maps to local z, so the card moves on its horizontal plane.
                vector4 = new Vector3(vector.x, 0, vector.y) * this.m_CardMoveMultiple;
                zero = this.mCardGo.transform.localPosition;
                zero = !this.mIsCardBack ? (m_CardStartTf.localPosition + vector4) : (m_CardEndTf.localPosition + vector4);

                //组合 手牌地图边界
                zero.x = Mathf.Clamp(zero.x, _fHandMinPstX, _fHandMaxPstX);
                zero.z = Mathf.Clamp(zero.z, _fHandMinPstY, _fHandMaxPstY);
                // The clamped point lies in the forbidden upper-left corner, so one coordinate is
                // moved back onto that corner's edge.
                if (zero.x <= _fHandLimitLeftPstX && zero.z >= _fHandLimitUpPstY)
                {
                    // The card's position from the last drag step shows which edge it crossed: if
                    // it was already left of the limit, only z is held.
                    if (mCardGo.transform.localPosition.x < _fHandLimitLeftPstX)
                    {
                        zero.z = _fHandLimitUpPstY;
                    }
                    else if (mCardGo.transform.localPosition.z > _fHandLimitUpPstY)
                    {
                        zero.x = _fHandLimitLeftPstX;
                    }
                    else
                    {
                        // Otherwise the card is pushed out through the nearer edge: for x = -0.2
                        // and z = 0.1, SideX = 0.1 and SideY = 0.03, so z is set to 0.07.
                        var SideX = _fHandLimitLeftPstX - zero.x;
                        var SideY = zero.z - _fHandLimitUpPstY;
                        if (SideX > SideY)
                        {
                            zero.z = _fHandLimitUpPstY;
                        }
                        else if (SideX < SideY)
                        {
                            zero.x = _fHandLimitLeftPstX;
                        }
                        else
                        {
                            zero.x = _fHandLimitLeftPstX;
                            zero.z = _fHandLimitUpPstY;
                        }
                    }
                }
                this.moveOffset = ScreenPtn - this.mMoucePtn;
                this.mCardGo.transform.localPosition = zero;
            }
        }
    }

    public void Drag(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (eventData.pointerDrag.name != base.gameObject.name)
            return;

        if (this.mIsDragCard)
        {
            this.mIsDragBack = true;
            this.moveOffset = Vector2.zero;
            // Past either opening threshold, the card returns to the end anchor, and dragging is
            // disabled until OnOpenCard.
            if ((Mathf.Abs(this.mCardGo.transform.localPosition.x) >= this.m_OpenCardX) || (Mathf.Abs(this.mCardGo.transform.localPosition.z) >= this.m_OpenCardY))
            {

                this.mIsCardBack = true;
                this.mIsBackStart = false;
                this.mIsDragCard = false;
            }
        }
        mIsDragNow = false;
    }

    public void EndDrag(PointerEventData eventData)
    {
        OnEndDrag(eventData);
    }

    /// <summary>
    /// Shows the card at its start anchor, with dragging enabled and returns aimed at the start
    /// anchor, and plays the peek sound.
    /// </summary>
    public void OnOpenCard()
    {
        base.gameObject.SetActive(true);
        this.mCardGo.transform.parent.gameObject.SetActive(true);
        this.mIsDragCard = true;
        this.mIsDragBack = true;
        this.mIsCardBack = false;
        this.mIsBackStart = true;
        this.mCardGo.transform.localPosition = this.m_CardStartTf.localPosition;
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioId.DOMINO_PEEP_CARD);
    }

    public void OpenCard()
    {
        OnOpenCard();
    }

    /// <summary>
    /// Hides the card, parks it at the end anchor, and turns off dragging and the return motion.
    /// </summary>
    public void OnResetCard()
    {

        base.gameObject.SetActive(false);
        this.mCardGo.transform.parent.gameObject.SetActive(false);
        this.mIsDragCard = false;
        this.mIsDragBack = false;
        this.mIsCardBack = true;
        this.mIsDragNow = false;
        this.mCardGo.transform.localPosition = this.m_CardEndTf.localPosition;
    }

    public void ResetCard()
    {
        OnResetCard();
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        float clickTime = Time.time;
        if (this.mIsDragCard)
        {
            Debug.LogFormat("last : {0} ---- cur : {1} ---- : clip time : {2} ", _fLastClickTime, clickTime, clickTime - _fLastClickTime);
            // While dragging is enabled, only a second click within 0.4 s of the previous one
            // raises onClick.
            if (clickTime - _fLastClickTime < _fDoubleClickTimeInterval)
            {
                if (onClick != null)
                {
                    onClick();
                }
            }

        }
        else
        {
            if (onClick != null)
            {
                onClick();
            }
        }
        // Recorded on every click, including the clicks that raised onClick.
        _fLastClickTime = clickTime;
    }

    /// <summary>
    /// Left empty; all card motion runs in FixedUpdate and the drag callbacks.
    /// </summary>
    private void Update()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
    }

}
