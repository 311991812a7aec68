/*
 * Lets the player drag a card image a short way. The card, thumb, hand and optional finger images
 * all move by one shared offset, which is squeezed by a square-root curve and capped at 65 on each
 * axis. The offset is added to either the start pose or the back pose. When the drag ends,
 * FixedUpdate eases every image toward the pose chosen by mIsBackStart. A drag released at the cap
 * switches that target to the back pose. BeginDrag and BeginDropOut reset all images to one pose
 * each, and button clicks reach mOnClick only while no drag is running.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIGame5DragCard : MonoBehaviour, IDragHandler, IEventSystemHandler, IEndDragHandler, IBeginDragHandler
{
	private void Start()
	{
	}

	private void FixedUpdate()
	{
		// mIsDragBack is set by BeginDrag and OnEndDrag and cleared by OnDrag or once OnBack
		// arrives, so the easing runs only between drags.
		if (this.mIsDragBack)
		{
			this.OnBack(this.mIsBackStart);
		}
	}

	private void Update()
	{
		// Pressing R resets the card to the start pose at any time.
		if (Input.GetKeyDown(KeyCode.R))
		{
			this.BeginDrag();
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void OnDestroy()
	{
	}

	public void BeginDrag()
	{
		// Turning mIsCardBack off makes later drags measure offsets from the start pose, and
		// mIsBackStart makes OnBack ease toward it.
		this.mIsDragCard = true;
		this.mIsDragBack = true;
		this.mIsCardBack = false;
		this.mIsBackStart = true;
		this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mDragStartPtn;
		this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mThumbStartTf.GetComponent<RectTransform>().anchoredPosition;
		if (this.mFingerGo != null && this.mFingerStartRtf != null)
		{
			this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mFingerStartRtf.anchoredPosition;
		}
		this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mHandStartTf.GetComponent<RectTransform>().anchoredPosition;
		SoundManager instance = LMMonoSingleton<SoundManager>.GetInstance();
		instance.PlayEffect(AudioId.DOMINO_PEEP_CARD);
	}

	public void BeginDropOut()
	{
		// With mIsDragCard false, OnDrag and OnEndDrag do nothing until BeginDrag runs again, so
		// the card stays at the back pose.
		this.mIsDragCard = false;
		this.mIsDragBack = false;
		this.mIsCardBack = true;
		this.mIsDragNow = false;
		this.mCardGo.transform.GetComponent<RectTransform>().localPosition = this.mDragBackPtn;
		this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mThumbBackPtn;
		if (this.mFingerGo != null)
		{
			this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mFingerBackPtn;
		}
		this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition = this.mHandBackPtn;
	}

	public void OnDrag(PointerEventData pointerEventData)
	{
		// Drag events are ignored unless the dragged object has this object's name.
		if (pointerEventData.pointerDrag.name != base.gameObject.name)
		{
			return;
		}
		if (this.mIsDragCard)
		{
			// Stops the FixedUpdate easing so it does not fight the pointer.
			this.mIsDragBack = false;
			Vector2 vector = new Vector2();
			// The pointer is converted into the parent's local space, the same space in which
			// OnBeginDrag stored mMoucePtn.
			if (RectTransformUtility.ScreenPointToLocalPointInRectangle(base.transform.parent.gameObject.GetComponent<RectTransform>(), pointerEventData.position, pointerEventData.enterEventCamera, out vector))
			{
				// This is the raw pointer offset since the drag began. moveOffset still holds the
				// previous frame's raw offset, so the test below looks at this frame's movement.
				Vector2 vector2 = vector - this.mMoucePtn;
				Vector2 vector3 = Vector2.zero;
				Vector2 vector4 = Vector2.zero;
				Vector2 vector5 = Vector2.zero;
				Vector2 vector6 = Vector2.zero;
				// Movement that is not both rightward and downward goes through the extra check
				// for the up-left corner.
				if (vector2.x - this.moveOffset.x <= 0f || vector2.y - this.moveOffset.y >= 0f)
				{
					// The length is replaced by the square root of length times mMoveModulus. For
					// example, a raw 100 gives sqrt(2000), about 44.7. A raw 500 gives 100, which
					// the clamp then cuts to 65 per axis.
					vector2 = vector2.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(vector2.x, vector2.y), Vector2.zero)) * this.mMoveModulus);
					vector2.x = Mathf.Clamp(vector2.x, -65f, 65f);
					vector2.y = Mathf.Clamp(vector2.y, -65f, 65f);
					vector3 = this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition;
					vector4 = this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition;
					if (this.mFingerGo != null)
					{
						vector5 = this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition;
					}
					vector6 = this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition;
					// When the card already sits left of -10 and above 15, it is held where it is.
					bool flag = vector3.x < -10f && vector3.y > 15f;
					if (flag)
					{
						vector3 = this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition;
						vector4 = this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition;
						if (this.mFingerGo != null)
						{
							vector5 = this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition;
						}
						vector6 = this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition;
						// The drag anchor is moved so the next raw offset keeps counting from the
						// last stored offset. Movement made while the card is held is therefore
						// absorbed.
						this.mMoucePtn = vector - this.moveOffset;
					}
					else
					{
						// The card and its overlays move as one rigid group from the pose selected
						// by mIsCardBack.
						vector3 = ((!this.mIsCardBack) ? (this.mDragStartPtn + vector2) : (this.mDragBackPtn + vector2));
						vector4 = vector2 + ((!this.mIsCardBack) ? this.mThumbStartTf.GetComponent<RectTransform>().anchoredPosition : this.mThumbBackPtn);
						if (this.mFingerStartRtf != null)
						{
							vector5 = vector2 + ((!this.mIsCardBack) ? this.mFingerStartRtf.anchoredPosition : this.mFingerBackPtn);
						}
						vector6 = vector2 + ((!this.mIsCardBack) ? this.mHandStartTf.GetComponent<RectTransform>().anchoredPosition : this.mHandBackPtn);
						// The raw offset is remembered for the next frame's direction test.
						this.moveOffset = vector - this.mMoucePtn;
					}
				}
				else
				{
					vector2 = vector2.normalized * Mathf.Sqrt(Mathf.Abs(Vector2.Distance(new Vector2(vector2.x, vector2.y), Vector2.zero)) * this.mMoveModulus);
					vector2.x = Mathf.Clamp(vector2.x, -65f, 65f);
					vector2.y = Mathf.Clamp(vector2.y, -65f, 65f);
					vector3 = ((!this.mIsCardBack) ? (this.mDragStartPtn + vector2) : (this.mDragBackPtn + vector2));
					vector4 = vector2 + ((!this.mIsCardBack) ? this.mThumbStartTf.GetComponent<RectTransform>().anchoredPosition : this.mThumbBackPtn);
					if (this.mFingerStartRtf != null)
					{
						vector5 = vector2 + ((!this.mIsCardBack) ? this.mFingerStartRtf.anchoredPosition : this.mFingerBackPtn);
					}
					vector6 = vector2 + ((!this.mIsCardBack) ? this.mHandStartTf.GetComponent<RectTransform>().anchoredPosition : this.mHandBackPtn);
					this.moveOffset = vector - this.mMoucePtn;
				}
				this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = vector3;
				this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition = vector4;
				if (this.mFingerGo != null)
				{
					this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition = vector5;
				}
				this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition = vector6;
				// The test is for exact values, which are reached when the clamp bites. From the
				// start pose (0, 5), x hits 65 at the clamp, and y hits -60 when the offset's y is
				// clamped to -65.
				bool flag2 = Mathf.Abs(this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) == 60f || Mathf.Abs(this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) == 65f;
				if (flag2)
				{
					this.mIsDragBack = false;
				}
			}
		}
	}

	public void OnEndDrag(PointerEventData pointerEventData)
	{
		if (pointerEventData.pointerDrag.name != base.gameObject.name)
		{
			return;
		}
		if (this.mIsDragCard)
		{
			// Releasing always starts the easing. moveOffset is cleared so the next drag's
			// direction test starts from zero.
			this.mIsDragBack = true;
			this.moveOffset = Vector2.zero;
			bool flag = Mathf.Abs(this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.y) == 60f || Mathf.Abs(this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition.x) == 65f;
			if (flag)
			{
				// A release at the cap sends the group toward the back pose, and later drags build
				// on that pose.
				this.mIsCardBack = true;
				this.mIsBackStart = false;
			}
		}
		// mIsDragNow is cleared even when dragging is disabled, so clicks work again.
		this.mIsDragNow = false;
	}

	private void OnBack(bool isBackStart)
	{
		// Targets come from the mIsBackStart field, not from the argument.
		Vector3 b = (!this.mIsBackStart) ? this.mDragBackPtn : this.mDragStartPtn;
		Vector3 b2 = (!this.mIsBackStart) ? this.mHandBackPtn : this.mHandStartTf.transform.GetComponent<RectTransform>().anchoredPosition;
		Vector3 b3 = (!this.mIsBackStart) ? this.mThumbBackPtn : this.mThumbStartTf.transform.GetComponent<RectTransform>().anchoredPosition;
		Vector3 one = Vector3.one;
		bool flag = this.mFingerStartRtf != null;
		if (flag)
		{
			one = ((!this.mIsBackStart) ? this.mFingerBackPtn : this.mFingerStartRtf.anchoredPosition);
		}
		// Once the card is within 0.1 of the target x, the whole group snaps into place and the
		// easing stops.
		bool flag2 = Mathf.Abs(this.mCardGo.transform.localPosition.x - b.x) <= 0.1f;
		if (flag2)
		{
			this.mCardGo.transform.GetComponent<RectTransform>().localPosition = b;
			this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition = b2;
			this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition = b3;
			bool flag3 = this.mFingerGo != null;
			if (flag3)
			{
				this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition = one;
			}
			this.mIsDragBack = false;
		}
		// Each step closes the fraction mBackSpeed × deltaTime of the remaining gap. With the
		// default fixed step of 0.02 and speed 10, that is 20% per step.
		this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(this.mCardGo.transform.GetComponent<RectTransform>().anchoredPosition, b, this.mBackSpeed * Time.deltaTime);
		this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(this.mThumbGo.transform.GetComponent<RectTransform>().anchoredPosition, b3, this.mBackSpeed * Time.deltaTime);
		bool flag4 = this.mFingerGo != null;
		if (flag4)
		{
			this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(this.mFingerGo.transform.GetComponent<RectTransform>().anchoredPosition, one, this.mBackSpeed * Time.deltaTime);
		}
		this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(this.mHandGo.transform.GetComponent<RectTransform>().anchoredPosition, b2, this.mBackSpeed * Time.deltaTime);
	}

	public void OnBeginDrag(PointerEventData pointerEventData)
	{
		bool flag = pointerEventData.pointerDrag.name != base.gameObject.name;
		if (!flag)
		{
			this.moveOffset = Vector2.zero;
			// mIsDragNow stays set until OnEndDrag or BeginDropOut. Clicks are suppressed while it
			// is set.
			this.mIsDragNow = true;
			// The press point becomes the anchor that all of this drag's offsets are measured
			// from.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(base.transform.parent.gameObject.GetComponent<RectTransform>(), pointerEventData.position, pointerEventData.enterEventCamera, out this.mMoucePtn);
		}
	}

	public void AddEvent(UIGame5DragCard.emEvent a_event)
	{
		this.mOnClick = a_event;
		// Each call adds another listener, so calling this twice makes one click run
		// SendEventClick twice.
		base.transform.GetComponent<Button>().onClick.AddListener(new UnityAction(this.SendEventClick));
	}

	public void RemoveEvent()
	{
		// Every listener added from script is removed, not only the one from AddEvent. mOnClick
		// keeps its value.
		base.GetComponent<Button>().onClick.RemoveAllListeners();
	}

	public void SendEventClick()
	{
		bool mIsDragNow = this.mIsDragNow;
		if (!mIsDragNow)
		{
			// mOnClick must have been set, normally by AddEvent, or this call throws.
			this.mOnClick();
		}
	}

	[SerializeField]
	private GameObject mCardGo;

	[SerializeField]
	private GameObject mHandGo;

	[SerializeField]
	private GameObject mThumbGo;

	[SerializeField]
	private GameObject mFingerGo;

	[SerializeField]
	private Transform mHandStartTf;

	[SerializeField]
	private Transform mThumbStartTf;

	[SerializeField]
	private RectTransform mFingerStartRtf;

	public UIGame5DragCard.emEvent mOnClick;

	public float mBackSpeed = 10f;

	public float mDeviation = 0.02f;

	public Vector2 mDragBackPtn = new Vector2(220f, 5f);

	public Vector2 mDragStartPtn = new Vector2(0f, 5f);

	public Vector2 mHandBackPtn = new Vector2(197f, -200f);

	public Vector2 mThumbBackPtn = new Vector2(197f, -200f);

	public Vector2 mFingerBackPtn = new Vector2(166f, -83f);

	private bool mIsDragCard = true;

	public float mFarthestDistance = 200f;

	public float mMoveModulus = 20f;

	private bool mIsBackStart = true;

	private bool mIsDragBack;

	private bool mIsCardBack;

	private bool mIsDragNow;

	private Vector2 moveOffset = new Vector2(0f, 0f);

	private Vector2 mMoucePtn = new Vector2(0f, 0f);

	public delegate void emEvent();

	// The card stops turning back to its place.
	public void StopRotating()
	{
		StopAllCoroutines();
	}

	// The sparkle over the squeezed card.
	public void DoPSEffet()
	{
		// The search includes inactive children, so a particle system that starts disabled is
		// still found. Only the first one found is used.
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>(true);
		if (ps != null)
		{
			ps.gameObject.SetActive(true);
			ps.Play();
		}
	}

	public void StopPsEffct()
	{
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>(true);
		if (ps != null)
		{
			// The effect is stopped and then hidden, which undoes DoPSEffet.
			ps.Stop();
			ps.gameObject.SetActive(false);
		}
	}
}
