/*
 * Drives one player's seat in a poker table view: avatar, nickname, chip balance, hand and open
 * card images, the mZhangJiaImage marker, countdown, table bet chip and result widgets. PreInit
 * resets the seat. UpdateRoomMemberInfo fills it from a live room member, and SetHisMemberInfo
 * fills it from a history record. Per-hand events (dealt cards, bets, won chips, compare results)
 * then arrive through the public methods, which toggle and tint three Image arrays and gray the
 * head image for folded, exited or idle players. The type-and-fee label is written at once or
 * after a delay, and Update applies a delayed text once Time.time passes its stored deadline.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Seat component whose widgets all come from inspector-assigned serialized fields. Many are
/// null-checked before use and may be left unassigned. Others, such as mHeadImage, mNickName,
/// mChipsText and mSendCardAnimation, are used without a check in some methods and must be
/// assigned.
/// </summary>
public class UIGame4PlayerPoker : MonoBehaviour
{
	/// <summary>
	/// 头像
	/// </summary>
	[SerializeField]
	private Image mHeadImage;

	/// <summary>
	/// 昵称
	/// </summary>
	[SerializeField]
	private Text mNickName;

	/// <summary>
	/// 牌型及手续费
	/// </summary>
	[SerializeField]
	private Text mCardTypeAndFee;

	/// <summary>
	/// Marker image that PlayBankerAnim shows, moves and hides. GetHeadTransform and
	/// GetBankerTransform return its transform only while it is active, and null otherwise.
	/// </summary>
	[SerializeField]
	private Image mZhangJiaImage;

	/// <summary>
	/// 等待下次游戏文字
	/// </summary>
	[SerializeField]
	private GameObject mWaitText;


	/// <summary>
	/// Balance label written by SetChips through StringUtils.FormatBalanceStr. SetTexasChips and
	/// ShowChipsTips replace it with the all-in text when the balance reaches zero.
	/// </summary>
	[SerializeField]
	private Text mChipsText;
	/// <summary>
	/// 倒计时
	/// </summary>
	[SerializeField]
	private UIGame4PlayerTimeCutdown mTimeCutdown;

	/// <summary>
	/// 手牌
	/// </summary>
	[SerializeField]
	private GameObject mHandCardRoot;

	/// <summary>
	/// Open card images. UpdateSendCardAnimation and UpdateOpenCard4 give them card sprites without
	/// showing them. UpdateOpenCard hides them, and the isTest path and TestChip show them.
	/// </summary>
	[SerializeField]
	private Image[] mOpenPokerArray;

	/// <summary>
	/// Hand card images. Each needs a child named "SelectPoker", which is found by name when cards
	/// are marked or reset. Find returns null for a missing child, and the next SetActive call then
	/// throws NullReferenceException.
	/// </summary>
	[SerializeField]
	private Image[] mUnOpenPokerArray;

	/// <summary>
	/// Mask images over the cards. Resets set them to the card back and hide them, and ShowHandCard
	/// hides them when the hand cards appear.
	/// </summary>
	[SerializeField]
	private Image[] mOpenPokerMaskArray;

	/// <summary>
	/// Click source for OnClickHead. OnEnable adds the listener and OnDisable removes it, so a
	/// disable/enable cycle leaves exactly one registration.
	/// </summary>
	[SerializeField]
	private Button mHeadButton;

	/// <summary>
	/// Result widget fed with a win flag by SetHisMemberInfo and with a notice type by the
	/// compare-result methods. UpdateExitGame and ResetPlayerResult clear it.
	/// </summary>
	[SerializeField]
	private UIGame4PlayerResult mPlayerResult;

	/// <summary>
	/// PlayCardAnim enables this animator before playing, and PreInit disables it again so the card
	/// state it animates stops between hands.
	/// </summary>
	[SerializeField]
	private Animator mAnimator;

	/// <summary>
	/// Landing point for won chips. When it is unassigned, GetWinChip falls back to the head image
	/// transform.
	/// </summary>
	[SerializeField]
	private Transform mTargetTransform;

	/// <summary>
	/// Bet chip widget next to the seat. Init clears it, SetChip shows a bet state and amount, and
	/// StartMove sends it away.
	/// </summary>
	[SerializeField]
	private UIGame4PlayerChip mPlayerChip;

	[SerializeField]
	private UIGame4GetChipsAnimation mGetChipsAnimation;

	[SerializeField]
	private UIGame4SendCardAnimation mSendCardAnimation;

	/// <summary>
	/// Member bound by UpdateRoomMemberInfo. The chip and id getters read it, SetTexasChips and
	/// ShowChipsTips write the new balance back into its jetton, and OnClickHead passes it to the
	/// profile page.
	/// </summary>
	private ClientProto.RoomMember mRoomMember;


	/// <summary>
	/// Debug switch. Setting it to true makes the next Update consume it once: the seat takes
	/// testChips, shows the open cards, plays the hand root animation and starts the timed position
	/// log.
	/// </summary>
	public bool isTest = false;

	public int testChips;

    /// <summary>
    /// 0x7d is 125, and 125/255 ≈ 0.49 on each colour channel at full alpha. The equal channels
    /// give a mid gray that darkens a card image through Image.color multiplication.
    /// </summary>
    private Color mColorCardGray = new Color(0x7d/255f, 0x7d / 255f, 0x7d / 255f, 255/ 255f);
    private Color mColorCardWhite = new Color(255/255f, 255 / 255f, 255 / 255f, 255 / 255f);
    /// <summary>
    /// 0x50 is 80, and 80/255 ≈ 0.31, a darker gray than the card tint. SetGary applies it to the
    /// head image.
    /// </summary>
    private Color mColorHeadGray = new Color(0x50/255f, 0x50 / 255f, 0x50 / 255f, 255 / 255f);

    /// <summary>
    /// 牌型及手续费显示字符
    /// </summary>
    private string mCardTypeAndFeeShowStr = string.Empty;

    /// <summary>
    /// 牌型及手续费显示时间
    /// </summary>
    private float mCardTypeAndFeeShowTime = -1;

    /// <summary>
    /// Holds -1 until a test run starts. The elapsed value in Update is then realtimeSinceStartup +
    /// 1, which is at least 1 and never under the 0.7 threshold, so nothing is logged before isTest
    /// is first set.
    /// </summary>
    public float testStartTime = -1;

	/// <summary>
	/// Vector3.zero here means "not captured yet". The first banker animation records the marker's
	/// layout position, and later calls tween the marker back to that same point.
	/// </summary>
	private Vector3 mInitPos = Vector3.zero;


	/// <summary>
	/// Shows the hand cards face up and starts the flip animation, hiding the open card row first.
	/// isDeal is not read here.
	/// </summary>
	public void UpdateOpenCard(int[] cards, bool isDeal)
	{
		for (int i = 0; i < mOpenPokerArray.Length; i++)
		{
			mOpenPokerArray[i].gameObject.SetActive(false);
		}
		for (int i = 0; i < mUnOpenPokerArray.Length; i++)
		{
            // A slot at or beyond cards.Length keeps its previous sprite but is still shown on the
            // next line. With 2 cards and 4 slots, slots 2 and 3 keep their earlier sprite.
            if (i < cards.Length)
			    this.mUnOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(cards[i]);
			mUnOpenPokerArray[i].gameObject.SetActive(true);
		}
        PlayCardAnim();
		// Clearing the deadline keeps Update from later writing a pending delayed text over the
		// label cleared below.
		mCardTypeAndFeeShowTime = -1;
		if (mCardTypeAndFee != null)
		{
			mCardTypeAndFee.text = string.Empty;
		}
	}

    private void PlayOpenAnim()
    {

    }

    /// <summary>
    /// Returns the seat to an empty state between hands. Every card image becomes a white, hidden
    /// card back, marks and masks are hidden, animators stop, the pending label text is cancelled,
    /// and the chip, wait and all-in widgets are reset.
    /// </summary>
    public void PreInit()
    {
        if (mAnimator != null)
        {
            mAnimator.enabled = false;
        }
        // The same card back sprite is assigned to all three arrays, so any card that is later
        // shown without a new sprite appears face down.
        Sprite spriteBg = Resources.Load("Poker/card_back", typeof(Sprite)) as Sprite;
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].sprite = spriteBg;
            this.mOpenPokerArray[i].gameObject.SetActive(false);
            // The tint is reset to white because PlayAllDealer, PlayCardCompareAnim and
            // UpdateCardChange may have left cards gray from the previous hand.
            this.mOpenPokerArray[i].color = mColorCardWhite;
        }
        mCardTypeAndFeeShowTime = -1;
        if (mCardTypeAndFee != null)
        {
            mCardTypeAndFee.text = string.Empty;
        }
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].sprite = spriteBg;
            this.mUnOpenPokerArray[i].gameObject.SetActive(false);
            this.mUnOpenPokerArray[i].color = mColorCardWhite;

			// Clears the mark that UpdateCardChange or ShowBestCards may have set. Nothing else
			// turns these marks off except HideBestPokerCards.
			Transform selectPoker = this.mUnOpenPokerArray[i].transform.Find("SelectPoker");
			selectPoker.gameObject.SetActive(false);
        }
        for (int j = 0; j < mOpenPokerMaskArray.Length; j++)
        {
            this.mOpenPokerMaskArray[j].sprite = spriteBg;
            this.mOpenPokerMaskArray[j].gameObject.SetActive(false);
        }

        if (mHandCardRoot != null)
        {
            // GetComponent result is used without a null check, so mHandCardRoot must carry an
            // Animator whenever it is assigned.
            Animator animator = mHandCardRoot.GetComponent<Animator>();
            animator.enabled = false;
        }
        // Not null-checked, unlike the other optional widgets, so a seat without the send-card
        // animation throws here.
        mSendCardAnimation.ResetState();

        this.SetGary(false);
        this.ShowWaitText(false);

        // Hides the "touxiang" child of the head image, which SetTexasChips and ShowChipsTips turn
        // on when the balance hits zero on all-in.
        mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
        if (mPlayerChip != null)
        {
            mPlayerChip.Init();
        }
    }


    /// <summary>
    /// 获取用户头像
    /// </summary>
    /// <returns></returns>
    public Transform GetHeadTransform()
    {
        // Despite the method name, this returns the mZhangJiaImage transform, and only while that
        // image is active. It is null otherwise, so callers must check the result.
        if (mZhangJiaImage.gameObject.activeSelf)
        {
            return mZhangJiaImage.transform;
        }
        return null;
    }

    public void ShowLackOfChipsTips()
    {

    }

    /// <summary>
    /// Binds a live room member to the seat, writes name, balance and avatar, then hides every
    /// card, the countdown and the type/fee label.
    /// </summary>
    public void UpdateRoomMemberInfo(ClientProto.RoomMember member)
    {
        mRoomMember = member;
        this.SetNickName(member.name);
        this.SetChips(member.jetton);
		// A null or empty icon string maps to avatar index 0, and any other string is parsed as an
		// integer index into the avatar atlas.
		int headIndex = 0;
		if (member.icon == null || (member.icon != null && member.icon.Length == 0))
		{
			headIndex = 0;
		}
		else
		{
			// int.Parse throws FormatException when the icon is not a plain integer and
			// OverflowException when it falls outside the int range.
			headIndex = int.Parse(member.icon);
		}
        mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headIndex);
       
		if (mZhangJiaImage != null)
        {
			bool isShowZhuang = UIGame4Root.GetInstance().HaveToShowDealerImage(mRoomMember.chair);
		}
        // Unlike PreInit, this leaves card tints and SelectPoker marks as they are and only swaps
        // sprites to the card back and hides the images.
        Sprite spriteBg = Resources.Load("Poker/card_back", typeof(Sprite)) as Sprite;
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].sprite = spriteBg;
            this.mOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].sprite = spriteBg;
            this.mUnOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int j = 0; j < mOpenPokerMaskArray.Length; j++)
        {
            this.mOpenPokerMaskArray[j].sprite = spriteBg;
            this.mOpenPokerMaskArray[j].gameObject.SetActive(false);
        }

        // The countdown is hidden without a null check here, although other methods guard
        // mTimeCutdown.
        this.mTimeCutdown.gameObject.SetActive(false);
        mCardTypeAndFeeShowTime = -1;
        if (mCardTypeAndFee != null)
        {
            mCardTypeAndFee.text = string.Empty;
        }
    }

    /// <summary>
    /// Reads the balance from the bound member. With no member bound, it logs an error and returns
    /// 0.
    /// </summary>
    public long GetChips()
    {
        if (mRoomMember != null)
            return mRoomMember.jetton;
        Debug.LogError("mRoomMember is NULL!!!!");
        return 0;
    }

    /// <summary>
    /// 显示下次等待文字
    /// </summary>
    public void ShowWaitText(bool visible)
    {
        // The wait text is optional, so an unassigned object makes this a no-op.
        if (mWaitText == null)
        {
            return;
        }
        mWaitText.SetActive(visible);
    }

    // Use this for initialization
    void Start()
    {
        
    }

	/// <summary>
	/// Registers OnClickHead. OnEnable also registers it, so calling this while the component is
	/// enabled adds a second listener, and one click then runs the handler twice.
	/// </summary>
	private void SetButtonEvent()
	{
		if (mHeadButton != null)
		{
			mHeadButton.onClick.AddListener(OnClickHead);
		}
	}


    /// <summary>
    /// Grays the head and the open card row but leaves the hand card tints unchanged.
    /// </summary>
    public void PlayAllDealer()
    {
        SetGary(true);
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].color = mColorCardGray;
        }
    }

    /// <summary>
    /// Fills the seat from a history record. When bIsSet is false, only the name and the winJetton
    /// amount are written, and cards, tint, label and marker keep their previous state.
    /// </summary>
    public void SetNickName(TexaspokerProto.hisMemberInfo info, bool isBanker)
    {
        int[] handCards = info.handCards;
        string icon = info.icon;
        long winChips = info.winJetton;
        int chairId = info.iChairId;
        bool isSet = info.bIsSet;
        bool bIsPlay = info.bIsPlay;
        // Logs each record's name through the error channel.
        Debug.LogError("SetNickName;" + info.name);
        this.SetNickName(info.name);
        // The value shown as chips here is winJetton, the record's winnings, not a balance.
        this.SetChips(winChips);
        if (isSet)
        {
            SetGary(false);
            if (mPlayerChip != null)
            {
                mPlayerChip.Init();
            }
            // The label is first cleared and the delayed deadline cancelled. When feeJetton is
            // positive, the localized fee text with {MONEY} replaced by the fee then overwrites
            // it, so a zero fee leaves the label empty.
            UpdateToCardSmall("");
            if (info.feeJetton > 0)
            {
                UpdateToCardSmall(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_FEE).Replace("{MONEY}", info.feeJetton.ToString()));
            }
            // The result widget only learns win or not: winChips 500 gives true, while 0 or -200
            // gives false.
            mPlayerResult.UpdatePlayerResult(winChips > 0);
			int headIndex = 0;
			if (icon == null || (icon != null && icon.Length == 0))
			{
				headIndex = 0;
			}
			else
			{
				headIndex = int.Parse(icon);
			}
			mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headIndex);

            // The marker visibility follows isBanker directly, with no animation, unlike
            // PlayBankerAnim.
            if (mZhangJiaImage != null)
            {
                if (isBanker)
                    mZhangJiaImage.gameObject.SetActive(true);
                else
                    mZhangJiaImage.gameObject.SetActive(false);
            }

            mTimeCutdown.gameObject.SetActive(false);
            // Fold takes precedence over bIsPlay: the hand cards are hidden, the head grays and
            // the chip widget shows the fold state.
            if (info.betState == (int)TexaspokerProto.enTPBetState.enTPBetState_FOLD) //弃牌
            {
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                }
                this.SetGary(true);
                if (mPlayerChip != null)
                {
                    mPlayerChip.SetType(Op.FOLD);
                }
            }
            else if (bIsPlay)//手牌显示
            {
                // Cards shown face up up to handCards.Length. With 2 hand cards and 4 slots, slots
                // 0–1 show the cards and slots 2–3 are hidden.
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    if (i < handCards.Length)
                    {
                        this.mUnOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(handCards[i]);
                        this.mUnOpenPokerArray[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                    }
                }
            }
            else//未下注
            {
                // A record that neither folded nor played hides the cards and grays the head.
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                }
                this.SetGary(true);
            }

        }
    }

	/// <summary>
	/// The name suggests readiness, but the flag only drives the head tint: true grays it and false
	/// restores white.
	/// </summary>
	public void OnPlayerReady(bool isOpenCard)
	{
		SetGary(isOpenCard);
	}

    public void OnPlayerExit()
    {
        // Only the all-in child of the head is hidden; name, chips and cards stay as they were.
        mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
    }


    /// <summary>
    /// Enables the animator and restarts the "kaipaifanpai" state on layer 0 from normalized time
    /// 0, so a repeated call replays from the beginning.
    /// </summary>
    public void PlayCardAnim()
    {
        if (mAnimator != null)
        {
            mAnimator.enabled = true;
            mAnimator.Play("kaipaifanpai", 0, 0.0f);
        }
    }


    /// <summary>
    /// 播放庄家动画
    /// </summary>
    public DG.Tweening.Tween PlayBankerAnim(bool isPlay, Transform fromTransform, bool isPreInit = false)
    {
        // With isPlay, the marker is shown, jumped to fromTransform (or left at its home point)
        // and tweened back home. Otherwise it is hidden and null is returned, so callers must
        // check the tween before chaining.
        if (isPlay)
        {
            mZhangJiaImage.gameObject.SetActive(true);
            // A marker whose real home position is exactly Vector3.zero is re-captured on every
            // call, because zero also means "not captured".
            if (mInitPos == Vector3.zero)
			{
				mInitPos = mZhangJiaImage.transform.position;
			}
			// Placing the marker at fromTransform before the tween makes it appear to fly from
			// that seat or point to this one.
			if (fromTransform != null)
			{
				mZhangJiaImage.transform.position = fromTransform.position;
			}
			else
			{
				mZhangJiaImage.transform.position = mInitPos;
			}
            // Pre-init moves take 0.1 s, effectively a snap when restoring a table, while a live
            // handover takes 0.6 s.
            if (isPreInit)
            {
                return mZhangJiaImage.rectTransform.DOMove(mInitPos, 0.1f);
            }
            else
            {
                return mZhangJiaImage.rectTransform.DOMove(mInitPos, 0.6f);
            }
        }
        else
        {
            mZhangJiaImage.gameObject.SetActive(false);
            return null;
        }
    }

    /// <summary>
    /// Shows every hand card slot and hides all masks. delayTime is accepted but not read, so the
    /// change is immediate.
    /// </summary>
    public void ShowHandCard(float delayTime = 0f)
    {
        Debug.LogError("showHandCard");
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
        {
            this.mOpenPokerMaskArray[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Pairs with OnEnable so that a disabled seat does not react to clicks and re-enabling does
    /// not stack handlers.
    /// </summary>
    void OnDisable()
    {
        if (mHeadButton != null)
        {
            mHeadButton.onClick.RemoveListener(OnClickHead);
        }
    }

    public UIGame4SendCardAnimation GetSendCardAnim()
    {
        return mSendCardAnimation;
    }

    /// <summary>
    /// 更新人物牌型及手续费
    /// </summary>
    /// <param name="text"></param>
    public void UpdateToCardSmall(string text, float showTime = -1)
    {
        // A positive showTime delays the text. UpdateToCardSmall("x", 1.5f) at Time.time 20 stores
        // "x" with deadline 21.5, and the first Update after 21.5 writes it. Meanwhile the label
        // keeps its current text.
        if (showTime > 0)
        {
            mCardTypeAndFeeShowStr = text;
            mCardTypeAndFeeShowTime = Time.time + showTime;
        }
        else
        {
            // Zero or negative showTime writes at once and cancels any pending delayed text, so
            // that text no longer overwrites this one later.
            mCardTypeAndFee.text = text;
            mCardTypeAndFeeShowTime = -1;
        }
    }

    /// <summary>
    /// 更新比牌结果
    /// </summary>
    /// <param name="res"></param>
    public void UpdateCampareResult(TexaspokerProto.PotCmpRes res)
    {
        // Passes the server's win notice type from the pot compare result to the result widget.
        // Nothing happens when the widget is unassigned.
        if (mPlayerResult != null)
        {
            mPlayerResult.UpdatePlayerResult(res.winNoticeType);
        }
    }

    /// <summary>
    /// Forwards total and remaining time to the countdown widget, which draws the progress.
    /// </summary>
    public void UpdateCutDownNumber(int totalTime, int remainTime)
    {
        if (mTimeCutdown != null)
        {
            mTimeCutdown.UpdateCutDown(totalTime, remainTime);
        }
    }

    /// <summary>
    /// Returns the bound member's id, or an empty string when no member is bound.
    /// </summary>
    public string GetSeatID()
    {
        if (mRoomMember != null)
            return mRoomMember.id;
        return string.Empty;
    }

    /// <summary>
    /// Runs the same steps as SetNickName(info, isBanker). With bIsSet true, it rebuilds the label,
    /// result, avatar, marker and card visibility from the history record.
    /// </summary>
    public void SetHisMemberInfo(TexaspokerProto.hisMemberInfo info, bool isBanker)
    {
        int[] handCards = info.handCards;
        string icon = info.icon;
        long winChips = info.winJetton;
        int chairId = info.iChairId;
        bool isSet = info.bIsSet;
        bool bIsPlay = info.bIsPlay;
        Debug.LogError("SetNickName;" + info.name);
        this.SetNickName(info.name);
        this.SetChips(winChips);
        if (isSet)
        {
            SetGary(false);
            if (mPlayerChip != null)
            {
                mPlayerChip.Init();
            }
            UpdateToCardSmall("");
            if (info.feeJetton > 0)
            {
                UpdateToCardSmall(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_FEE).Replace("{MONEY}", info.feeJetton.ToString()));
            }
            mPlayerResult.UpdatePlayerResult(winChips > 0);
			int headIndex = 0;
			if (icon == null || (icon != null && icon.Length == 0))
			{
				headIndex = 0;
			}
			else
			{
				headIndex = int.Parse(icon);
			}
			mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headIndex);

			if (mZhangJiaImage != null)
            {
                if (isBanker)
                    mZhangJiaImage.gameObject.SetActive(true);
                else
                    mZhangJiaImage.gameObject.SetActive(false);
            }

            mTimeCutdown.gameObject.SetActive(false);
            if (info.betState == (int)TexaspokerProto.enTPBetState.enTPBetState_FOLD) //弃牌
            {
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                }
                this.SetGary(true);
                if (mPlayerChip != null)
                {
                    mPlayerChip.SetType(Op.FOLD);
                }
            }
            else if (bIsPlay)//手牌显示
            {
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    if (i < handCards.Length)
                    {
                        this.mUnOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(handCards[i]);
                        this.mUnOpenPokerArray[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                    }
                }
            }
            else//未下注
            {
                for (int i = 0; i < mUnOpenPokerArray.Length; i++)
                {
                    this.mUnOpenPokerArray[i].gameObject.SetActive(false);
                }
                this.SetGary(true);
            }

        }
    }

    /// <summary>
    /// true grays the head to mark the player as gone, and false restores it.
    /// </summary>
    public void UpdatePlayerExit(bool isExit)
    {
        SetGary(isExit);
    }

    /// <summary>
    /// 更新显示手牌
    /// </summary>
    /// <param name="delayTime"></param>
    public void UpdateHandCardShow(float delayTime = 0f)
    {
        // Same effect as ShowHandCard: all hand card slots shown and all masks hidden.
        Debug.LogError("showHandCard");
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < mOpenPokerMaskArray.Length; i++)
        {
            this.mOpenPokerMaskArray[i].gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Stops the countdown without hiding or clearing the seat.
    /// </summary>
    public void ResetCutDownTime()
    {
        if (mTimeCutdown != null)
        {
            mTimeCutdown.StopCutDownTime();
        }
    }

    public UIGame4SendCardAnimation GetSendCardAnimation()
    {
        return mSendCardAnimation;
    }

    /// <summary>
    /// Runs every frame. It applies a due delayed label text, then runs the debug card position log
    /// when isTest was set or a test run is under 0.7 s old.
    /// </summary>
    void Update()
    {
        // A deadline of -1 means nothing is pending. Once Time.time passes the deadline, the
        // stored text is written and the deadline is cleared so this happens only once.
        if (mCardTypeAndFeeShowTime > 0)
        {
            if (Time.time > mCardTypeAndFeeShowTime)
            {
                mCardTypeAndFeeShowTime = -1;
                mCardTypeAndFee.text = mCardTypeAndFeeShowStr;
            }
        }

        // The flag is reset at once so the test setup runs a single time per trigger.
        if (isTest)
        {
            isTest = false;
            SetChips(testChips);
            testStartTime = Time.realtimeSinceStartup;
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                this.mOpenPokerArray[i].gameObject.SetActive(true);
            }
            // mHandCardRoot is used here without a null check, so the test path needs it assigned.
            Animator animator = mHandCardRoot.GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play("chuxian", 0, 0f);
            }


            // Children "Poker0" and "Poker1" must exist under mHandCardRoot, or t is null and
            // reading its position throws.
            Transform t = mHandCardRoot.transform.Find("Poker0");
            Debug.LogError("chuxian:" + t.transform.localPosition.x + ":" + t.transform.localPosition.y + ":" + t.transform.localScale.x + ":" + t.transform.localScale.y + ":" + (Time.realtimeSinceStartup - testStartTime));
            t = mHandCardRoot.transform.Find("Poker1");
            Debug.LogError("chuxian2:" + t.transform.localPosition.x + ":" + t.transform.localPosition.y + ":" + t.transform.localScale.x + ":" + t.transform.localScale.y + ":" + (Time.realtimeSinceStartup - testStartTime));
        }
        else
        {
            // For 0.7 s after a trigger, the positions are logged every frame. At 60 fps that is
            // about 42 lines per card.
            if ((Time.realtimeSinceStartup - testStartTime) < 0.7f)
            {
                Transform t = mHandCardRoot.transform.Find("Poker0");
                Debug.LogError("chuxian:" + t.transform.localPosition.x + ":" + t.transform.localPosition.y + ":" + t.transform.localScale.x + ":" + t.transform.localScale.y + ":" + (Time.realtimeSinceStartup - testStartTime));
                t = mHandCardRoot.transform.Find("Poker1");
                Debug.LogError("chuxian2:" + t.transform.localPosition.x + ":" + t.transform.localPosition.y + ":" + t.transform.localScale.x + ":" + t.transform.localScale.y + ":" + (Time.realtimeSinceStartup - testStartTime));
            }

        }
    }

    /// <summary>
    /// Opens a profile page for the clicked seat after the button sound. The seat's own player
    /// opens the self info page, and anyone else opens the pages found under their history info
    /// object.
    /// </summary>
    private void OnClickHead()
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SFX.BTN_PRESS);
        // The current account is set first because the comparison and lookup below read the
        // current account name back from UIGame4HisPlayerList.
        UIGame4HisPlayerList.SetCurAccount(mRoomMember);

        //该玩家是玩玩家自己
        if (UIGame4HisPlayerList.GetSelfAccountName().Equals(UIGame4HisPlayerList.GetCurAccountName()))
        {
            GameObject selfInfo = UIGame4HisPlayerList.GetSelfInfoObj();
            if (selfInfo != null)
            {
                UIGame4ProfilePage profile = selfInfo.GetComponent<UIGame4ProfilePage>();
                if (profile != null)
                    profile.ShowPage();//展示player info
            }
        }
        else
        {
            // The false argument is passed through to the history list lookup. A null result means
            // no info object exists, and nothing opens.
            GameObject selfInfo = UIGame4HisPlayerList.GetHisPlayerInfo(UIGame4HisPlayerList.GetCurAccountName(), false);
            if (selfInfo != null)
            {
                // GetComponentsInChildren also searches the object itself, and each page found is
                // shown with the bound member.
                UIGame4ProfilePage[] profile = selfInfo.GetComponentsInChildren<UIGame4ProfilePage>();

                if (profile != null)
                    foreach (UIGame4ProfilePage pf in profile)
                    {
                        if (pf != null)
                            pf.ShowPage(mRoomMember);//展示player info
                    }



            }
        }
    }

    /// <summary>
    /// Drops the serialized widget references when the component is destroyed.
    /// </summary>
    void OnDestroy()
    {
        mHeadImage = null;
        mZhangJiaImage = null;
        mChipsText = null;
        mTimeCutdown = null;
        mHandCardRoot = null;
        mOpenPokerArray = null;
        mUnOpenPokerArray = null;
        mOpenPokerMaskArray = null;
        mHeadButton = null;
        mPlayerResult = null;
        mAnimator = null;
        mTargetTransform = null;
        mPlayerChip = null;
        mGetChipsAnimation = null;
    }

    /// <summary>
    /// Writes the name at font size 24 and measures it. A name whose preferred width exceeds 150
    /// units is redrawn at size 20; for example, a 180-unit name shrinks to about 180×20/24 = 150.
    /// </summary>
    public void SetNickName(string name)
    {
        mNickName.fontSize = 24;
        mNickName.text = name;
        if (mNickName.preferredWidth > 150)
        {
            mNickName.fontSize = 20;
        }
    }

    /// <summary>
    /// Same as UpdateCampareResult: forwards the win notice type when the result widget exists.
    /// </summary>
    public void UpdateCardCompareResult(TexaspokerProto.PotCmpRes res)
    {
        if (mPlayerResult != null)
        {
            mPlayerResult.UpdatePlayerResult(res.winNoticeType);
        }
    }

    /// <summary>
    /// Same as ShowWaitText: an unassigned wait object makes this a no-op.
    /// </summary>
    public void ShowWaitNextGame(bool isShow)
    {
        if (mWaitText == null)
        {
            return;
        }
        mWaitText.SetActive(isShow);
    }

    public void UpdatePosition()
    {
    }

    /// <summary>
    /// Assigns card sprites to the open row from cards, up to the shorter length, without showing
    /// the open row. Slots beyond cards.Length keep their sprite.
    /// </summary>
    public void UpdateSendCardAnimation(int[] cards, bool isShowCard = false, float delayTime = 0)
    {
        SetGary(false);
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            if (i < cards.Length)
                this.mOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(cards[i]);
        }
        // The hand cards are shown only when both the root exists and isShowCard is true.
        // delayTime reaches ShowHandCard, which does not read it.
        if (mHandCardRoot != null && isShowCard)
        {
            ShowHandCard(delayTime);
        }
    }

    /// <summary>
    /// Same steps as UpdateRoomMemberInfo: binds the member, writes name, balance and avatar, and
    /// hides all cards, the countdown and the label.
    /// </summary>
    public void UpdateRoomMemberInfo1(ClientProto.RoomMember member)
    {
        mRoomMember = member;
        this.SetNickName(member.name);
		this.SetChips(member.jetton);
        

		int headIndex = 0;
		if (member.icon == null || (member.icon != null && member.icon.Length == 0))
		{
			headIndex = 0;
		}
		else
		{
			headIndex = int.Parse(member.icon);
		}
        mHeadImage.sprite = UIManager.GetImageSpriteByAtlas(headIndex);
        

        if (mZhangJiaImage != null)
        {
            bool isShowZhuang = UIGame4Root.GetInstance().HaveToShowDealerImage(mRoomMember.chair);
        }
        Sprite spriteBg = Resources.Load("Poker/card_back", typeof(Sprite)) as Sprite;
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].sprite = spriteBg;
            this.mOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].sprite = spriteBg;
            this.mUnOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int j = 0; j < mOpenPokerMaskArray.Length; j++)
        {
            this.mOpenPokerMaskArray[j].sprite = spriteBg;
            this.mOpenPokerMaskArray[j].gameObject.SetActive(false);
        }

        this.mTimeCutdown.gameObject.SetActive(false);
        mCardTypeAndFeeShowTime = -1;
        if (mCardTypeAndFee != null)
        {
            mCardTypeAndFee.text = string.Empty;
        }
    }

    /// <summary>
    /// Same reset as PreInit, including the SelectPoker marks, animators, send-card state, head
    /// tint and chip widget.
    /// </summary>
    public void PreInit1()
    {
        if (mAnimator != null)
        {
            mAnimator.enabled = false;
        }
        Sprite spriteBg = Resources.Load("Poker/card_back", typeof(Sprite)) as Sprite;
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].sprite = spriteBg;
            this.mOpenPokerArray[i].gameObject.SetActive(false);
            this.mOpenPokerArray[i].color = mColorCardWhite;
        }
        mCardTypeAndFeeShowTime = -1;
        if (mCardTypeAndFee != null)
        {
            mCardTypeAndFee.text = string.Empty;
        }
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].sprite = spriteBg;
            this.mUnOpenPokerArray[i].gameObject.SetActive(false);
            this.mUnOpenPokerArray[i].color = mColorCardWhite;

			
			Transform selectPoker = this.mUnOpenPokerArray[i].transform.Find("SelectPoker");
			selectPoker.gameObject.SetActive(false);
        }
        for (int j = 0; j < mOpenPokerMaskArray.Length; j++)
        {
            this.mOpenPokerMaskArray[j].sprite = spriteBg;
            this.mOpenPokerMaskArray[j].gameObject.SetActive(false);
        }

        if (mHandCardRoot != null)
        {
            Animator animator = mHandCardRoot.GetComponent<Animator>();
            animator.enabled = false;
        }
        mSendCardAnimation.ResetState();
        this.SetGary(false);
        this.ShowWaitText(false);

        mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
        if (mPlayerChip != null)
        {
            mPlayerChip.Init();
        }


    }

    /// <summary>
    /// Same steps as UpdateOpenCard. isHideCard is not read.
    /// </summary>
    public void UpdateOpenCard1(int[] cards, bool isHideCard)
    {
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            mOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            if (i < cards.Length)
                this.mUnOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(cards[i]);
            mUnOpenPokerArray[i].gameObject.SetActive(true);
        }
        PlayCardAnim();
        mCardTypeAndFeeShowTime = -1;
        if (mCardTypeAndFee != null)
        {
            mCardTypeAndFee.text = string.Empty;
        }
    }

    /// <summary>
    /// Clears the result widget when the player leaves the game.
    /// </summary>
    public void UpdateExitGame()
    {
        if (mPlayerResult != null)
        {
            mPlayerResult.OnResetResult();
        }

    }

    /// <summary>
    /// Starts the chip gain animation from chips toward targetChips on this seat. The fee label
    /// waits 1.5 s, so the current type text stays readable while the chips fly.
    /// </summary>
    public void ShowGetChip(long chips, long targetChips, long fee)
    {
        if (mGetChipsAnimation != null)
        {
            mGetChipsAnimation.Play(chips, targetChips, this);
        }
        UpdateToCardSmall(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_FEE).Replace("{MONEY}", fee.ToString()), 1.5f);
    }

    /// <summary>
    /// Hides the marker at once, with no tween.
    /// </summary>
    public void HideBankerZhuang()
    {
        mZhangJiaImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 每局结束动画播放完所需调用
    /// </summary>
    public void OnResetPlayerChip()
    {
        // Resets the table chip widget once the end-of-hand animation has finished.
        if (mPlayerChip != null)
        {
            mPlayerChip.Init();
        }
    }

    /// <summary>
    /// 更新玩家桌面筹码（不播动画）
    /// </summary>
    /// <param name="chips"></param>
    public void UpdateTexasChips(long chips)
    {
        // Writes the formatted balance only. The bound member's jetton is left unchanged, unlike
        // SetTexasChips.
        string chipsString = StringUtils.FormatBalanceStr(chips);
        mChipsText.text = chipsString;
        AdjustChipsLayout();
    }

    /// <summary>
    /// Grays every hand card. UpdateCardChange later re-whitens the cards that belong to the best
    /// hand.
    /// </summary>
    public void PlayCardCompareAnim()
    {
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].color = mColorCardGray;
        }
    }

    /// <summary>
    /// 结束等待
    /// </summary>
    public void StopCutDownTime()
    {
        // Stops the countdown when the wait ends. A seat without a countdown widget is skipped.
        if (mTimeCutdown != null)
        {
            mTimeCutdown.StopCutDownTime();
        }
    }

    /// <summary>
    /// Registers the head click each time the seat becomes active. OnDisable removes it, keeping a
    /// single listener.
    /// </summary>
    private void OnEnable()
    {
        if (mHeadButton != null)
        {
            mHeadButton.onClick.AddListener(OnClickHead);
        }
    }

    /// <summary>
    /// Clears the same references as OnDestroy when called.
    /// </summary>
    private void OnDestroy4()
    {
        mHeadImage = null;
        mZhangJiaImage = null;
        mChipsText = null;
        mTimeCutdown = null;
        mHandCardRoot = null;
        mOpenPokerArray = null;
        mUnOpenPokerArray = null;
        mOpenPokerMaskArray = null;
        mHeadButton = null;
        mPlayerResult = null;
        mAnimator = null;
        mTargetTransform = null;
        mPlayerChip = null;
        mGetChipsAnimation = null;
    }

    /// <summary>
    /// 更新玩家明牌
    /// </summary>
    /// <param name="cardArray"></param>
    public void UpdateOpenCard4(int[] cardArray, bool isDaeling = false, float delayTime = 0)
    {
        // Same as UpdateSendCardAnimation: restores the head tint, fills open card sprites and
        // shows the hand cards only when isDaeling is true.
        SetGary(false);
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            if (i < cardArray.Length)
                this.mOpenPokerArray[i].sprite = CardSpriteManager.getSpriteByIndex(cardArray[i]);
        }
        if (mHandCardRoot != null && isDaeling)
        {
            ShowHandCard(delayTime);
        }
    }

    /// <summary>
    /// 播放卡牌动画
    /// </summary>
    public void PlayCardAnim4()
    {
        // Same as PlayCardAnim: enables the animator and restarts "kaipaifanpai" from its start.
        if (mAnimator != null)
        {
            mAnimator.enabled = true;
            mAnimator.Play("kaipaifanpai", 0, 0.0f);
        }
    }

    /// <summary>
    /// 设置玩家桌面筹码
    /// </summary>
    /// <param name="c"></param>
    /// <param name="isAllin"></param>
    public void SetTexasChips(long c, bool isAllin)
    {
        // Stores the new balance in the bound member first, so GetChips and GetPlayerChips return
        // it even when the label is unassigned.
        if (mRoomMember != null)
        {
            mRoomMember.jetton = c;
        }
        if (mChipsText != null)
        {
            SetChips(c);
            // Only a zero balance together with isAllin swaps the number for the localized all-in
            // text and shows the head's "touxiang" child. A zero balance without all-in just shows
            // the formatted 0.
            if (isAllin && c == 0)
            {
                mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_USER_GOLD_ALLIN);
                AdjustChipsLayout();
                mHeadImage.transform.Find("touxiang").gameObject.SetActive(true);
            }
        }
    }

    private void AdjustChipsLayout()
    {
    }

    /// <summary>
    /// 播放获取筹码动画
    /// </summary>
    /// <param name="chips"></param>
    /// <param name="targetChips"></param>
    /// <param name="fee"></param>
    public void ShowGetChip4(long chips, long targetChips, long fee)
    {
        // Same as ShowGetChip: plays the chip gain animation and shows the fee text after 1.5 s.
        if (mGetChipsAnimation != null)
        {
            mGetChipsAnimation.Play(chips, targetChips, this);
        }
        UpdateToCardSmall(LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_FEE).Replace("{MONEY}", fee.ToString()), 1.5f);
    }

    /// <summary>
    /// 隐藏庄家的“庄”标志
    /// </summary>
    public void HideBankerZhuang4()
    {
        mZhangJiaImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as PlayCardCompareAnim: tints every hand card gray.
    /// </summary>
    public void PlayCardCompareAnim4()
    {
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].color = mColorCardGray;
        }
    }

    /// <summary>
    /// Same profile logic as OnClickHead, but without setting the current account first, so it
    /// compares and looks up whatever account was last set in UIGame4HisPlayerList.
    /// </summary>
    private void OnClickHeadImage()
    {
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SFX.BTN_PRESS);

		//该玩家是玩玩家自己
		if (UIGame4HisPlayerList.GetSelfAccountName().Equals(UIGame4HisPlayerList.GetCurAccountName()))
		{
			GameObject selfInfo = UIGame4HisPlayerList.GetSelfInfoObj();
			if (selfInfo != null)
			{
				UIGame4ProfilePage profile = selfInfo.GetComponent<UIGame4ProfilePage>();
				if (profile != null)
					profile.ShowPage();//展示player info
			}
		}
		else
		{
			GameObject selfInfo = UIGame4HisPlayerList.GetHisPlayerInfo(UIGame4HisPlayerList.GetCurAccountName(), false);
			if (selfInfo != null)
			{
				UIGame4ProfilePage[] profile = selfInfo.GetComponentsInChildren<UIGame4ProfilePage>();

				if (profile != null)
					foreach (UIGame4ProfilePage pf in profile)
					{
						if (pf != null)
							pf.ShowPage(mRoomMember);//展示player info
					}



			}
		}
	}

    /// <summary>
    /// Formats the balance for the label. mChipsText is not null-checked here, so callers that
    /// guard it do so themselves.
    /// </summary>
    public void SetChips(long chips)
    {
		mChipsText.text = StringUtils.FormatBalanceStr(chips);
        AdjustChipsLayout();
    }

    /// <summary>
    /// Tints hand cards white when their hole card appears in player.cardList and gray otherwise,
    /// then marks hole cards listed in changeCards. player.holeCards needs at least as many entries
    /// as there are hand card slots.
    /// </summary>
    public void UpdateCardChange1(TexaspokerProto.CmpPlayer player, int[] changeCards)
    {
        int[] cardList = player.cardList;
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            int index = -1;
            for (int j = 0; j < cardList.Length; j++)
            {
                // index only records whether a match was found, so the -1 test below acts as a
                // found flag.
                if (cardList[j] == player.holeCards[i])
                {
                    index = i;
                    break;
                }
            }
            if (index == -1)
            {
                this.mUnOpenPokerArray[i].color = mColorCardGray;
            }
            else
            {
                this.mUnOpenPokerArray[i].color = mColorCardWhite;
            }
        }


        // Marks are only switched on here. A card that was marked before and is not in changeCards
        // keeps its mark until a reset.
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            int index = -1;
            for (int j = 0; j < changeCards.Length; j++)
            {
                if (changeCards[j] == player.holeCards[i])
                {
                    index = i;
                    break;
                }
            }
            if (index >= 0)
            {
                Transform selectPoker = this.mUnOpenPokerArray[i].transform.Find("SelectPoker");
                selectPoker.gameObject.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Same as SetTexasChips: stores serverJetton in the member, shows it, and on all-in with zero
	/// shows the all-in text and child.
	/// </summary>
	public void ShowChipsTips(long serverJetton, bool isAllin)
	{
		if (mRoomMember != null)
		{
			mRoomMember.jetton = serverJetton;
		}
		if (mChipsText != null)
		{
			SetChips(serverJetton);
			if (isAllin && serverJetton == 0)
			{
				mChipsText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME4_USER_GOLD_ALLIN);
				AdjustChipsLayout();
				mHeadImage.transform.Find("touxiang").gameObject.SetActive(true);
			}
		}
	}

    /// <summary>
    /// Maps the server bet state to the chip widget's Op and shows the amount. Bet, raise and
    /// all-in share RIASE, and the new-player big blind shows as a big blind.
    /// </summary>
    public void ShowPlayerOtherBet(TexaspokerProto.enTPBetState playerBetState, long chips)
    {
        // BIG_BLIND is also the fallback for any bet state not listed in the switch.
        Op state = Op.BIG_BLIND;
        switch (playerBetState)
        {
            case TexaspokerProto.enTPBetState.enTPBetState_BET:
            case TexaspokerProto.enTPBetState.enTPBetState_RAISE:
            case TexaspokerProto.enTPBetState.enTPBetState_ALLIN:
                state = Op.RIASE;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_BIGBLIND:
                state = Op.BIG_BLIND;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_SMALLBLIND:
                state = Op.MIN_BLIND;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_CHECK:
                state = Op.CHECK;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_CALL:
                state = Op.CALL;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_FOLD:
                state = Op.FOLD;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_BIGBLIND_NEWPLAYER:
                state = Op.BIG_BLIND;
                break;
        }
        if (mPlayerChip != null)
        {
            // The third argument, false, is the same in both bet display methods.
            mPlayerChip.SetChip(state, chips, false);
        }
    }

    /// <summary>
    /// Clears the chip widget, which also stops any chip it is showing.
    /// </summary>
    public void StopPlayerChipAnimation()
    {
        if (mPlayerChip != null)
        {
            mPlayerChip.Init();
        }
    }

    /// <summary>
    /// Tints the head gray when true and white when false. The white colour is shared with the
    /// cards.
    /// </summary>
    private void SetGary(bool isGray)
    {
        if (isGray)
        {
            mHeadImage.color = mColorHeadGray;
        }
        else
        {
            mHeadImage.color = mColorCardWhite;
        }
    }

    /// <summary>
    /// Same tint rule as SetGary.
    /// </summary>
    private void SetHeadGray(bool isGray)
    {
        if (isGray)
        {
            mHeadImage.color = mColorHeadGray;
        }
        else
        {
            mHeadImage.color = mColorCardWhite;
        }
    }

    /// <summary>
    /// Returns the marker transform while the marker is active, else null, so a caller can tell
    /// whether this seat currently shows it.
    /// </summary>
    public Transform GetBankerTransform()
    {
        if (mZhangJiaImage.gameObject.activeSelf)
        {
            return mZhangJiaImage.transform;
        }
        return null;
    }

    /// <summary>
    /// Reads the bound member's balance. Without a member, it logs an error and returns 0.
    /// </summary>
    public long GetPlayerChips()
    {
        if (mRoomMember != null)
            return mRoomMember.jetton;
        Debug.LogError("mRoomMember is NULL!!!!");
        return 0;
    }

    /// <summary>
    /// Hides the all-in child of the head image.
    /// </summary>
    public void HideHeadTips()
    {
        mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
    }

    /// <summary>
    /// Same immediate-or-delayed rule as UpdateToCardSmall. A positive showTime stores the text and
    /// deadline for Update, and anything else writes now and cancels a pending text.
    /// </summary>
    public void UpdateCardTypeAndFee(string text, float showTime = -1)
    {
        if (showTime > 0)
        {
            mCardTypeAndFeeShowStr = text;
            mCardTypeAndFeeShowTime = Time.time + showTime;
        }
        else
        {
            mCardTypeAndFee.text = text;
            mCardTypeAndFeeShowTime = -1;
        }
    }

    /// <summary>
    /// Same sizing as SetNickName(string): 24 by default and 20 when the preferred width exceeds
    /// 150.
    /// </summary>
    public void UpdateNickName(string name)
    {
        mNickName.fontSize = 24;
        mNickName.text = name;
        if (mNickName.preferredWidth > 150)
        {
            mNickName.fontSize = 20;
        }
    }

    /// <summary>
    /// Clears the result widget when it is assigned.
    /// </summary>
    public void ResetPlayerResult()
    {
        if (mPlayerResult != null)
        {
            mPlayerResult.OnResetResult();
        }
    }

    private void InitView()
    {
    }

    /// <summary>
    /// Same result as UpdateCardChange1 with explicit flags. Hole cards found in cardList stay
    /// white, the rest turn gray, and those in changeCards get their SelectPoker mark.
    /// </summary>
    public void UpdateCardChange(TexaspokerProto.CmpPlayer player, int[] changeCards)
    {
        int[] cardList = player.cardList;
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            bool isInList = false;
            for (int j = 0; j < cardList.Length; j++)
            {
                if (cardList[j] == player.holeCards[i])
                {
                    isInList = true;
                    break;
                }
            }
            // Example: hole cards {12, 40} with cardList {40, 7, 9, 3, 1} leave slot 0 gray and
            // slot 1 white.
            this.mUnOpenPokerArray[i].color = isInList ? mColorCardWhite : mColorCardGray;
        }

        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            bool isChanged = false;
            for (int j = 0; j < changeCards.Length; j++)
            {
                if (changeCards[j] == player.holeCards[i])
                {
                    isChanged = true;
                    break;
                }
            }
            // Marks are only added. Stale marks from earlier calls stay until PreInit or
            // HideBestPokerCards.
            if (isChanged)
            {
                this.mUnOpenPokerArray[i].transform.Find("SelectPoker").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same mapping as ShowPlayerOtherBet, with the two big blind states grouped. Unlisted states
    /// fall back to BIG_BLIND.
    /// </summary>
    public void ShowPlayerBetAnim(TexaspokerProto.enTPBetState playerBetState, long chips)
    {
        Op state = Op.BIG_BLIND;
        switch (playerBetState)
        {
            case TexaspokerProto.enTPBetState.enTPBetState_BET:
            case TexaspokerProto.enTPBetState.enTPBetState_RAISE:
            case TexaspokerProto.enTPBetState.enTPBetState_ALLIN:
                state = Op.RIASE;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_BIGBLIND:
            case TexaspokerProto.enTPBetState.enTPBetState_BIGBLIND_NEWPLAYER:
                state = Op.BIG_BLIND;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_SMALLBLIND:
                state = Op.MIN_BLIND;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_CHECK:
                state = Op.CHECK;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_CALL:
                state = Op.CALL;
                break;
            case TexaspokerProto.enTPBetState.enTPBetState_FOLD:
                state = Op.FOLD;
                break;
        }
        if (mPlayerChip != null)
        {
            mPlayerChip.SetChip(state, chips, false);
        }
    }

    /// <summary>
    /// Returns the bound member's id, or an empty string when no member is bound.
    /// </summary>
    public string GetMemberId()
    {
        if (mRoomMember != null)
            return mRoomMember.id;
        return string.Empty;
    }

    /// <summary>
    /// Forwards total and remaining time to the countdown when it exists.
    /// </summary>
    public void UpdateCutDown(int totalTime, int remainTime)
    {
        if (mTimeCutdown != null)
        {
            mTimeCutdown.UpdateCutDown(totalTime, remainTime);
        }
    }

    /// <summary>
    /// Same as PlayAllDealer: grays the head and the open card row.
    /// </summary>
    public void SetAllCardGray()
    {
        SetGary(true);
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].color = mColorCardGray;
        }
    }

    /// <summary>
    /// Same test behaviour as the second half of Update plus the delayed label check. The position
    /// logging goes through LogTestPoker.
    /// </summary>
    private void UpdateTest()
    {
        if (mCardTypeAndFeeShowTime > 0 && Time.time > mCardTypeAndFeeShowTime)
        {
            mCardTypeAndFeeShowTime = -1;
            mCardTypeAndFee.text = mCardTypeAndFeeShowStr;
        }

        if (isTest)
        {
            isTest = false;
            SetChips(testChips);
            testStartTime = Time.realtimeSinceStartup;
            for (int i = 0; i < mOpenPokerArray.Length; i++)
            {
                this.mOpenPokerArray[i].gameObject.SetActive(true);
            }
            Animator animator = mHandCardRoot.GetComponent<Animator>();
            if (animator != null)
            {
                animator.Play("chuxian", 0, 0f);
            }
            LogTestPoker("Poker0", "chuxian:");
            LogTestPoker("Poker1", "chuxian2:");
        }
        else if ((Time.realtimeSinceStartup - testStartTime) < 0.7f)
        {
            LogTestPoker("Poker0", "chuxian:");
            LogTestPoker("Poker1", "chuxian2:");
        }
    }

    /// <summary>
    /// Finds the named child under mHandCardRoot and logs its local x/y position and scale with
    /// seconds since the test started. A missing child makes t null and throws.
    /// </summary>
    private void LogTestPoker(string pokerName, string prefix)
    {
        Transform t = mHandCardRoot.transform.Find(pokerName);
        Debug.LogError(prefix + t.localPosition.x + ":" + t.localPosition.y + ":" + t.localScale.x + ":" + t.localScale.y + ":" + (Time.realtimeSinceStartup - testStartTime));
    }

    /// <summary>
    /// Removes OnClickHead. Removing a listener that is not registered has no effect.
    /// </summary>
    private void RemoveButtonEvent()
    {
        if (mHeadButton != null)
        {
            mHeadButton.onClick.RemoveListener(OnClickHead);
        }
    }

    /// <summary>
    /// Same behaviour as PlayBankerAnim in early-return form: hide and return null, or capture
    /// home, place at the start point and tween home.
    /// </summary>
    public DG.Tweening.Tween PlayBankerAnimation(bool isPlay, Transform fromTransform, bool isPreInit = false)
    {
        if (!isPlay)
        {
            mZhangJiaImage.gameObject.SetActive(false);
            return null;
        }
        mZhangJiaImage.gameObject.SetActive(true);
        if (mInitPos == Vector3.zero)
        {
            mInitPos = mZhangJiaImage.transform.position;
        }
        mZhangJiaImage.transform.position = fromTransform != null ? fromTransform.position : mInitPos;
        // 0.1 s for a pre-init restore and 0.6 s for a live move.
        float duration = isPreInit ? 0.1f : 0.6f;
        return mZhangJiaImage.rectTransform.DOMove(mInitPos, duration);
    }

    /// <summary>
    /// The hand type shown under the cards (nRank: the hand type from the server, 0 = none).
    /// </summary>
    public void UpdatePokerTypeName(long nRank, bool isPlaying)
    {
        // Looks up the localized name at KEY_GAME4_CARDTYPE_0 offset by nRank; nRank 3 reads the
        // key three entries after it. Otherwise it writes an empty label, and either way it
        // cancels any pending delayed text.
        UpdateCardTypeAndFee(isPlaying && nRank > 0 ? LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)(LocKey.KEY_GAME4_CARDTYPE_0 + (int)nRank)) : string.Empty);
    }

    /// <summary>
    /// The player's turn: the countdown runs.
    /// </summary>
    public void AddTurnCardEfect()
    {
        // Passing TURN_TIME as both total and remaining starts the countdown full.
        UpdateCutDown(UIGame4Root.TURN_TIME, UIGame4Root.TURN_TIME);
    }

    /// <summary>
    /// true starts a full countdown, and false stops it.
    /// </summary>
    public void ShowTurnTimer(bool bEnable)
    {
        if (bEnable)
        {
            AddTurnCardEfect();
        }
        else
        {
            StopCutDownTime();
        }
    }

    /// <summary>
    /// The player's table chips go to the pot.
    /// </summary>
    public void ChipsFly()
    {
        // Starts the table chip move. Nothing happens when the chip widget is unassigned.
        if (mPlayerChip != null)
        {
            mPlayerChip.StartMove();
        }
    }

    /// <summary>
    /// Only toggles the animation object's visibility; it does not start or stop an animation.
    /// </summary>
    public void GetChipEffect(bool isShow)
    {
        if (mGetChipsAnimation != null)
        {
            mGetChipsAnimation.gameObject.SetActive(isShow);
        }
    }

    /// <summary>
    /// Returns the bound member's balance through GetPlayerChips, so 0 with a logged error when no
    /// member is bound.
    /// </summary>
    public long GetSumChip()
    {
        return GetPlayerChips();
    }

    /// <summary>
    /// Won chips fly to mTargetTransform when it is assigned, else to the head image.
    /// </summary>
    public Transform GetWinChip()
    {
        return mTargetTransform != null ? mTargetTransform : mHeadImage.transform;
    }

    /// <summary>
    /// The hand cards hide (after a fold or between games).
    /// </summary>
    public void ClearHandPoker()
    {
        // Hides both card rows but leaves sprites, tints and marks, which PreInit resets.
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The cards of the best hand are marked (iType: the hand type, nCardWidth: how many cards from the left).
    /// </summary>
    public void ShowBestCards(int iType, int nCardWidth)
    {
        // Marks slots with index below nCardWidth and unmarks the rest. With nCardWidth 2 and 4
        // slots, slots 0 and 1 are marked; iType is not read.
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].transform.Find("SelectPoker").gameObject.SetActive(i < nCardWidth);
        }
    }

    /// <summary>
    /// Clears every mark and restores white tints, undoing ShowBestCards, UpdateCardChange and the
    /// compare gray.
    /// </summary>
    public void HideBestPokerCards()
    {
        for (int i = 0; i < mUnOpenPokerArray.Length; i++)
        {
            this.mUnOpenPokerArray[i].transform.Find("SelectPoker").gameObject.SetActive(false);
            this.mUnOpenPokerArray[i].color = mColorCardWhite;
        }
    }

    /// <summary>
    /// The open (best) cards show face up.
    /// </summary>
    public void TestChip()
    {
        // Shows the open row with whatever sprites it holds, which are card backs after a reset.
        for (int i = 0; i < mOpenPokerArray.Length; i++)
        {
            this.mOpenPokerArray[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A chat text over the player for a while.
    /// </summary>
    public void ShowTalk(string strWord, float iShowTime)
    {
        // The current label text is saved before the chat text replaces it.
        string last = mCardTypeAndFee.text;
        UpdateCardTypeAndFee(strWord);
        // Schedules the saved text to return after iShowTime. ShowTalk("hi", 3) at Time.time 10
        // shows "hi" until just after 13; with iShowTime of 0 or less, the old text is written
        // back at once and "hi" is never drawn.
        UpdateCardTypeAndFee(last, iShowTime);
    }

    /// <summary>
    /// The take-coin pointer moves over this player after fDelay.
    /// </summary>
    public void SetTakeCoinStorePointerParent(float fDelay = 0f)
    {
        // fDelay is not read; the only effect is hiding the head's "touxiang" child.
        mHeadImage.transform.Find("touxiang").gameObject.SetActive(false);
    }
}
