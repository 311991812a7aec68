/*
 * Shows one player's bet chip: SetChip or SetType records the Op and amount, shows the matching
 * marker in mTypeArray, writes the formatted amount, sizes the backing through ComputeTextBackSize
 * and grows the chip image on Y. StartMove or StartMoveClicked later tweens the image to the table
 * collection node, then hides it and returns it to its cached anchored position. Init and StopMove
 * collapse the image to zero Y scale and hide the whole object. chipTween holds the one live tween
 * and mCachePos the home position, and both are shared by every method, so Reset runs before each
 * new tween.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

// 玩家筹码
public class UIGame4PlayerChip : MonoBehaviour
{
	// 筹码显示GameObject
	[SerializeField] GameObject[] mTypeArray;
	// 筹码值
	[SerializeField] Text mValueText;
	// 收集筹码节点
	[SerializeField] Transform mTableChipRootTrans;
	// 玩家筹码节点
	[SerializeField] Image mPlayerChipRootImage;

	/// <summary>
	/// The single tween currently driving mPlayerChipRootImage, either the Y scale-up or the move
	/// to the table; Reset kills it.
	/// </summary>
	Tween chipTween;

    //筹码类型
    Op mChipType;
    //筹码钱数
    long mChipCount = 0;

#region unity method
	/// <summary>
	/// Kills any live tween and, only if one was live and a home position is cached, snaps the
	/// image back so an interrupted move does not leave the chip mid-flight. mCachePos itself is
	/// kept.
	/// </summary>
	void Reset() {
		if (null != chipTween) {
			chipTween.Kill ();
			chipTween = null;
            // Zero means no home position has been cached yet.
            if (mCachePos!=Vector3.zero)
            {
    			mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
            }
		}
	}

	void Start () {
	    
	}

	void OnEnable() {
	}

	void OnDisable() {
	}

	void OnDestroy() {
		mTypeArray=null;
	    mValueText=null;
	    mTableChipRootTrans=null;
	    mPlayerChipRootImage=null;
	}
#endregion

#region UI interface
    // 筹码开始移动
    public void StartMove() {
		Reset();
        // The first move caches the image's anchored position, and later moves reuse it as home.
        if (mCachePos==Vector3.zero)
        {
            mCachePos=mPlayerChipRootImage.rectTransform.anchoredPosition3D;
        }
        // A CHECK, or a FOLD with zero chips, has nothing to carry to the table, so the image is
        // hidden and put back home with no tween.
        if ((mChipType == Op.CHECK || (mChipCount == 0 && mChipType == Op.FOLD))) {
            mPlayerChipRootImage.gameObject.SetActive(false);
            mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
            return;
        }
        mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
        // Moves to the collection node's world position over 0.6 s with OutQuart easing; on
        // completion DisablePlayerChip hides the image and restores home for the next round.
        chipTween = mPlayerChipRootImage.rectTransform.DOMove (mTableChipRootTrans.position, 0.6f).SetEase(Ease.OutQuart).OnComplete (DisablePlayerChip);
    }

    // 停止移动
    public void StopMove()
    {
        Reset();
        for (int i = 0; i < mTypeArray.Length; i++)
        {
            mTypeArray[i].gameObject.SetActive(false);
        }
        // Y scale 0 collapses the image so the next SetChip or SetType can grow it back.
        mPlayerChipRootImage.rectTransform.localScale = new Vector3(1, 0, 1);
        mValueText.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    // 初始化
    public void Init()
    {
        Reset();
        for (int i = 0; i < mTypeArray.Length; i++)
        {
            mTypeArray[i].gameObject.SetActive(false);
        }
        mPlayerChipRootImage.rectTransform.localScale = new Vector3(1, 0, 1);
        mValueText.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }

    // 只设显示类型
    public void SetType(Op state)
    {
            // Indexes by the enum's integer value and only turns this marker on, leaving the
            // others as they are.
            mTypeArray[(int)state].gameObject.SetActive(true);
    }
#endregion

    void DisablePlayerChip()
    {
        mPlayerChipRootImage.gameObject.SetActive(false);
        mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
    }
    /// <summary>
    /// Home anchored position of the chip image; stays zero until the first move caches it.
    /// </summary>
    private Vector3 mCachePos=Vector3.zero;
    /// <summary>
    /// 设置类型
    /// </summary>
    /// <param name="a">筹码类型</param>
    /// <param name="b">筹码钱数</param>
    /// <param name="c">为true时直接显示，不播放动画</param>
    public void SetChip(Op state,long chips,bool immediately=false)
    {
        // These two fields decide later whether StartMove skips the tween.
        mChipType = state;
        mChipCount = chips;
        for (int i = 0; i < mTypeArray.Length; i++)
        {
            mTypeArray[i].gameObject.SetActive(false);
        }
        mTypeArray[(int)state].gameObject.SetActive(true);
        if (chips == 0)
        {
            mValueText.gameObject.SetActive(false);
        }
        else
        {
            mValueText.gameObject.SetActive(true);
        }
        // The text is written even for zero so ComputeTextBackSize still measures it.
        mValueText.text = StringUtils.FormatBalanceStr(chips);
        this.gameObject.SetActive(true);
        ComputeTextBackSize();
        if (chips == 0)
        {
            // With no amount, the marker is centred horizontally and the image alpha drops to
            // 1/255, nearly invisible but still active.
            mTypeArray[(int)state].transform.transform.localPosition = new Vector3(0, mTypeArray[(int)state].transform.transform.localPosition.y, mTypeArray[(int)state].transform.transform.localPosition.z);
            this.mPlayerChipRootImage.color = new Color(1,1,1,1/255f);
            mValueText.gameObject.SetActive(false);
        }
        else
        {
            // With an amount, the marker sits 6 units inside the left edge of this object's width;
            // for example, a width of 100 gives x = -(50 - 6) = -44.
            mTypeArray[(int)state].transform.transform.localPosition = new Vector3((-1f) * ((this.transform.GetComponent<RectTransform>().sizeDelta.x / 2) - 6), mTypeArray[(int)state].transform.transform.localPosition.y, mTypeArray[(int)state].transform.transform.localPosition.z);
            this.mPlayerChipRootImage.color = new Color(1,1,1,1);
            mValueText.gameObject.SetActive(true);
        }

        // Clears the previous tween so it does not fight the new scale-up.
        Reset();
        if (immediately) {
			mPlayerChipRootImage.transform.localScale = new Vector3 (1, 1, 1);
		}
		else {
            // Grows the Y scale from its current value, 0 after Init or StopMove, to 1 over 0.4 s.
            chipTween=mPlayerChipRootImage.rectTransform.DOScaleY(1, 0.4f);
        }
    }


    /// <summary>
    /// 显示玩家筹码，首次进入房间专用
    /// </summary>
    /// <param name="a">筹码类型</param>
    /// <param name="b">筹码钱数</param>
    /// <param name="c">为true时直接显示，不播放动画</param>
    public void SetType(Op state, long chips, bool immediately=false)
	{
	    // Same steps as SetChip; Color.white below equals SetChip's (1,1,1,1).
	    mChipType = state;
        mChipCount = chips;
        for (int i = 0; i < mTypeArray.Length; i++)
        {
            mTypeArray[i].gameObject.SetActive(false);
        }
        mTypeArray[(int)state].gameObject.SetActive(true);
        if (chips == 0)
        {
            mValueText.gameObject.SetActive(false);
        }
        else
        {
            mValueText.gameObject.SetActive(true);
        }
        mValueText.text = StringUtils.FormatBalanceStr(chips);
        this.gameObject.SetActive(true);
        ComputeTextBackSize();
        if (chips == 0)
        {

            mTypeArray[(int)state].transform.transform.localPosition = new Vector3(0, mTypeArray[(int)state].transform.transform.localPosition.y, mTypeArray[(int)state].transform.transform.localPosition.z);
            this.mPlayerChipRootImage.color = new Color(1, 1, 1, 1 / 255f);
            mValueText.gameObject.SetActive(false);
        }
        else
        {
            mTypeArray[(int)state].transform.transform.localPosition = new Vector3((-1f) * ((this.transform.GetComponent<RectTransform>().sizeDelta.x / 2) - 6), mTypeArray[(int)state].transform.transform.localPosition.y, mTypeArray[(int)state].transform.transform.localPosition.z);
            this.mPlayerChipRootImage.color = Color.white;
            mValueText.gameObject.SetActive(true);
        }

        Reset();
		if (immediately) {
			mPlayerChipRootImage.transform.localScale = new Vector3 (1, 1, 1);
		}
		else {
			chipTween = mPlayerChipRootImage.rectTransform.DOScaleY (1, 0.4f);
		}
    }

    // 只设显示类型
    public void SetTypeOnly(Op state)
    {
        mTypeArray[(int)state].gameObject.SetActive(true);
    }

    // 有筹码值时切换为第4种显示类型
    public void StartUp()
    {
        Debug.LogError("StartUp:" + mValueText.gameObject.activeSelf);
        // The amount text is active only after a nonzero amount was set, and in that case only
        // mTypeArray[3] stays shown.
        if (mValueText.gameObject.activeSelf)
        {
            for (int i = 0; i < mTypeArray.Length; i++)
            {
                mTypeArray[i].gameObject.SetActive(false);
            }
            mTypeArray[3].gameObject.SetActive(true);
        }
    }

    // 有筹码值时切换为第4种显示类型
    public void ShowStartUp()
    {
        // Same body as StartUp.
        Debug.LogError("StartUp:" + mValueText.gameObject.activeSelf);
        if (mValueText.gameObject.activeSelf)
        {
            for (int i = 0; i < mTypeArray.Length; i++)
            {
                mTypeArray[i].gameObject.SetActive(false);
            }
            mTypeArray[3].gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// 筹码点击移动
	/// </summary>
	public void StartMoveClicked()
	{
        // Same steps as StartMove.
        Reset();
        if (mCachePos==Vector3.zero)
        {
            mCachePos=mPlayerChipRootImage.rectTransform.anchoredPosition3D;
        }
        if ((mChipType == Op.CHECK || (mChipCount == 0 && mChipType == Op.FOLD)))
        {
            mPlayerChipRootImage.gameObject.SetActive(false);
            mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
            return;
        }
        mPlayerChipRootImage.rectTransform.anchoredPosition3D = mCachePos;
        chipTween = mPlayerChipRootImage.rectTransform.DOMove (mTableChipRootTrans.position, 0.6f).SetEase(Ease.OutQuart).OnComplete (DisablePlayerChip);
    }

    #region 

    /// <summary>
    /// Sizes the text box and this object from preferredWidth, keeping their heights. Above 66 the
    /// text gets 44 + preferred + 1 and the root 44 + preferred, so a preferred width of 80 gives
    /// 125 and 124. Otherwise fixed widths of 66 and 100 are used.
    /// </summary>
    void ComputeTextBackSize()
    {
        if (mValueText.preferredWidth > 66)
        {
            mValueText.GetComponent<RectTransform>().sizeDelta = new Vector2(44 + mValueText.preferredWidth+1, mValueText.GetComponent<RectTransform>().sizeDelta.y);
            this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(44 + mValueText.preferredWidth, this.transform.GetComponent<RectTransform>().sizeDelta.y);
        }
        else
        {
            mValueText.GetComponent<RectTransform>().sizeDelta = new Vector2(66, mValueText.GetComponent<RectTransform>().sizeDelta.y);
            this.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(100, this.transform.GetComponent<RectTransform>().sizeDelta.y);
        }
    }
	#endregion
}
