/*
 * Arranges the child InfiniteLoopViewItem objects as a looping carousel driven by one scalar,
 * m_fCurHorizontalValue, which is fed through three animation curves to get each item's position,
 * scale and depth. Start first destroys children that the player's GameId list does not cover,
 * then calls Init after a short delay. Init gives each remaining item an evenly spaced offset and
 * snaps to the start item. Button clicks, item clicks, drags and FindCenterNearestItem all end in
 * Lerp, which either redraws at once or arms a tween that Update advances through
 * DoSliderTweening. _bCanChangeItemStatus blocks new selections until that tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using UnityEngine.EventSystems;

internal class InfiniteLoopView : MonoBehaviour {

	///************** 新增方法 ***********************
	/// <summary>
	/// 遊戲動態更新LobbyItem
	/// </summary>
	private void DynamicRemoveItem()
	{
		// With a null or empty GameId list nothing is destroyed here; Init's SetPermissionItem
		// still runs.
		if (LMMonoSingleton<LoginManager>.GetInstance().GameId == null || LMMonoSingleton<LoginManager>.GetInstance().GameId.Length == 0)
		{
			return;
		}
		InfiniteLoopViewItem[] resultLst = GetComponentsInChildren<InfiniteLoopViewItem>();
		if (resultLst != null)
		{
			bool lobbyFlag = false;
			for (int i = 0; i < resultLst.Length; i++)
			{
				// The child named "17" is kept if the player has any id from 17 to 21. Other
				// children need an exact id match. Children named "4" to "7", or whose names end
				// in "_dontdestroy", are kept whatever the ids are.
				if (resultLst[i].gameObject.name == "17")
				{
					lobbyFlag = false;
					for (int j = 0; j < LMMonoSingleton<LoginManager>.GetInstance().GameId.Length; j++)
					{
						if (LMMonoSingleton<LoginManager>.GetInstance().GameId[j] == 17 ||
							LMMonoSingleton<LoginManager>.GetInstance().GameId[j] == 18 ||
							LMMonoSingleton<LoginManager>.GetInstance().GameId[j] == 19 ||
							LMMonoSingleton<LoginManager>.GetInstance().GameId[j] == 20 ||
							LMMonoSingleton<LoginManager>.GetInstance().GameId[j] == 21)
                        {
							lobbyFlag = true;
							break;
						}
					}
				}
				else if (false == resultLst[i].gameObject.name.Equals("4") &&
						 false == resultLst[i].gameObject.name.Equals("5") &&
						 false == resultLst[i].gameObject.name.Equals("6") &&
						 false == resultLst[i].gameObject.name.Equals("7") &&
						 false == resultLst[i].gameObject.name.EndsWith("_dontdestroy"))
				{
					lobbyFlag = false;
					for (int j = 0; j < LMMonoSingleton<LoginManager>.GetInstance().GameId.Length; j++)
					{
						if (LMMonoSingleton<LoginManager>.GetInstance().GameId[j].ToString().Equals(resultLst[i].gameObject.name))
						{
							lobbyFlag = true;
							break;
						}
					}
				}
				else
				{
					lobbyFlag = true;//特殊廳不刪除
				}

				if (false == lobbyFlag)
				{
					// Unity's Destroy takes effect at the end of the frame, so the object would
					// still be returned by GetComponentsInChildren in this frame; that is why
					// Start delays Init.
					Destroy(resultLst[i].gameObject);
				}
			}
		}
	}
    #region 
    [HeaderAttribute("The slider face"), SpaceAttribute(10)]
    [SerializeField] protected SliderFace m_enSliderFace;
    internal enum SliderFace
	{
		Horizontal,
		Vertical,
	}
	#endregion
	[SerializeField]
	AnimationCurve m_PositionCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, -0.5f), new Keyframe(1, 0.5f) });
	[SerializeField]
	protected AnimationCurve m_ScaleCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0.5f), new Keyframe(0.5f, 1) });
	[SerializeField]
	AnimationCurve m_DepthCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0) });

	/// <summary>
	/// The lefet button
	/// </summary>
	[SerializeField] protected Button m_LeftButton;
	/// <summary>
	/// The right button
	/// </summary>
	[SerializeField] protected Button m_RightButton;
	/// <summary>
	/// The start show index.
	/// </summary>
	[SerializeField] protected int m_iStartIndex = 0;
	/// <summary>
	/// horizontal face, the interval width between the two of items
	/// </summary>
	[SerializeField] protected float m_fXIntervalWidth = 200;
	/// <summary>
	/// vertical face, the interval width between the two of items
	/// </summary>
	[SerializeField] protected float m_fYIntervalWidth = 250;
	/// <summary>
	/// vertical face, the y fixed value
	/// </summary>
	[SerializeField] protected float m_fYFixedValue = 0;
	/// <summary>
	/// horizontal face, the x fixed value
	/// </summary>
	[SerializeField] protected float m_fXFixedValue = 0;

	/// <summary>
	/// Set in Init to the interval times the item count. Example: 5 items at 200 give 1000, so the
	/// position curve's -0.5..0.5 becomes -500..500.
	/// </summary>
	protected float _fTotalHorizontalWIdth = 600;

	// We should auto move to center when drag finished.
	/// <summary>
	/// do tween animation
	/// </summary>
	[SerializeField]
	float m_fLerpTime = 0.2f;
	private float _fCurDuringTime = 0;
	/// <summary>
	/// if auto move to center is true, then this must set true.
	/// </summary>
	[SerializeField] protected bool m_bIsTweenNow = true;
	protected bool _bCanChangeItemStatus = true;

	/// <summary>
	/// The offset step between neighbouring items, which is 1/count rounded to four decimals; a
	/// slider change of one _fFactor moves the carousel by one item.
	/// </summary>
	protected float _fFactor = 0.2f;
	protected int _iCurIndex = 0; //-2 -1 0 1 2

	/// <summary>
	/// The slider target value. It is not kept within 0..1, since it keeps growing or shrinking as
	/// the carousel loops; FindCenterNearestItem relies on its integer part.
	/// </summary>
	[SerializeField] protected float m_fCurHorizontalValue = 0.5f;
	/// <summary>
	/// The start value of the current tween; DoSliderTweening interpolates from this value to
	/// m_fCurHorizontalValue.
	/// </summary>
	[SerializeField] float m_fOriginHorizontalValue = 0.1f;
	[SerializeField] float m_fMoveFactor = 0.005f;
	/// <summary>
	/// all of the items
	/// </summary>
	protected List<InfiniteLoopViewItem> m_ItemLst = new List<InfiniteLoopViewItem>();

	/// <summary>
	/// All of the items. Or, we can sort from low to high
	/// </summary>
	protected List<InfiniteLoopViewItem> m_ItemSortedLst = new List<InfiniteLoopViewItem>();

	protected InfiniteLoopViewItem _curItem;

	InfiniteLoopViewItem _preItem;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		DynamicRemoveItem();
		Invoke("Init", 0.01f);//避免執行時遊戲廳尚未刪除，check了一堆items
	}

	/// <summary>
	/// Function called by Unity MonoBehaviour, destroy this gameobject will trigger this function.
	/// </summary>
	void OnDestroy()
	{
		if (m_LeftButton)
		{
			m_LeftButton.onClick.RemoveListener(OnLeftClick);
		}
		if (m_RightButton)
		{
			m_RightButton.onClick.RemoveListener(OnRightClick);
		}
		Instance = null;
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	internal virtual void Init()
	{
		//init pram
		m_ItemLst.Clear();
		// Without an includeInactive argument, only active children are collected.
		m_ItemLst.AddRange(GetComponentsInChildren<InfiniteLoopViewItem>());
		//排除玩家無權限的遊戲
		if (m_ItemLst.Count > 0)
		{
			// SetPermissionItem also overwrites m_iStartIndex with the index of the CenterGameId
			// item, or -1 if no item matches; the clamp below turns -1 into 0.
			SetPermissionItem();
		}
		int count = m_ItemLst.Count;
		if (count <= 0)
		{
			return;
		}
		// Example: with 3 items, 1/3 × 10000 = 3333.3, which rounds to 3333, so _fFactor is
		// 0.3333.
		_fFactor = Mathf.RoundToInt(1.0f / count * 10000) * 0.0001f;
		_iCurIndex = count / 2;

		// For an even count the middle index moves down by one: 4 items give _iCurIndex 1 instead
		// of 2.
		if (count % 2 == 0)
		{
			_iCurIndex = count / 2 - 1;
		}

		int tempIndex = 0;
		// The loop runs backwards while tempIndex counts up. With 3 items and _iCurIndex 1, item 2
		// gets offset 0.3333, item 1 gets 0 and item 0 gets -0.3333.
		for (int i = count - 1; i >= 0; i--)
		{
			m_ItemLst[i].itemIndex = i;
			m_ItemLst[i].SetOffset(_fFactor * (_iCurIndex - tempIndex));
			m_ItemLst[i].SetShow(false);
			m_ItemLst[i].SetBelongManager(this);
			tempIndex++;
		}

		m_iStartIndex = Mathf.Clamp(m_iStartIndex, 0, m_ItemLst.Count - 1);

		// This separate copy is re-sorted by position for ordering, so m_ItemLst keeps the index
		// order that the left and right buttons depend on.
		m_ItemSortedLst = new List<InfiniteLoopViewItem>(m_ItemLst.ToArray());

		if (m_enSliderFace == SliderFace.Horizontal)
		{
			_fTotalHorizontalWIdth = m_fXIntervalWidth * count;
		}
		else
		{
			_fTotalHorizontalWIdth = m_fYIntervalWidth * count;
		}

		_curItem = m_ItemLst[m_iStartIndex];
		// Chooses the slider value at which value plus offset is 0.5, where the scale and depth
		// curves peak. Example: an offset of -0.3333 gives 0.8333.
		m_fCurHorizontalValue = 0.5f - _curItem.GetOffset();
		// Lays the items out at once, without a tween, before the buttons are wired up.
		Lerp(0, m_fCurHorizontalValue, false);
		if (m_LeftButton)
			m_LeftButton.onClick.AddListener(OnLeftClick);
		if (m_RightButton)
			m_RightButton.onClick.AddListener(OnRightClick);
	}

	//change the slider immediately
	internal virtual void ChangeItemStatus(InfiniteLoopViewItem item)
	{
		if (!_bCanChangeItemStatus)
			return;

		// Clicking the item already in the centre counts as a selection, but only once no tween is
		// running.
		if (_curItem == item)
		{
			if (!m_bIsTweenNow)
				ClickItemEvent(item.gameObject.name);
			return;
		}
		_bCanChangeItemStatus = false;

		_preItem = _curItem;
		_curItem = item;
		// The local coordinate of the carousel centre; with the default position curve this is 0.
		float middlePos = m_PositionCurve.Evaluate(0.5f) * _fTotalHorizontalWIdth;

		bool inverseDir = false;
		if (m_enSliderFace == SliderFace.Horizontal)
		{
			// An item to the right of (or above) the centre makes the slider move in the negative
			// direction.
			if (item.transform.localPosition.x > middlePos)
			{
				inverseDir = true;
			}
		}
		else
		{
			if (item.transform.localPosition.y > middlePos)
			{
				inverseDir = true;
			}
		}

		// The number of steps is multiplied by _fFactor to get the slider change; the sign comes
		// from inverseDir.
		int iCount = FindFastForWardItem(_preItem, _curItem);
		float addValue = 0;
		if (inverseDir)
		{
			addValue = -(_fFactor * iCount);
		}
		else
		{
			addValue = (_fFactor * iCount);
		}
		float originValue = m_fCurHorizontalValue;
		Lerp(originValue, m_fCurHorizontalValue + addValue, true);
	}

	protected virtual void ItemOrder()
	{
		if (m_enSliderFace == SliderFace.Horizontal)
		{
			// Sorts by local position in ascending order, then passes each item its rank, so items
			// further right or up get higher ranks.
			m_ItemSortedLst.Sort((a, b) =>
				a.gameObject.transform.localPosition.x.CompareTo(b.gameObject.transform.localPosition.x));
		}
		else
		{
			m_ItemSortedLst.Sort((a, b) =>
				a.gameObject.transform.localPosition.y.CompareTo(b.gameObject.transform.localPosition.y));
		}

		for (int i = 0; i < m_ItemSortedLst.Count; i++)
		{
			m_ItemSortedLst[i].AddChildIndex(i);
		}
	}

	/// <summary>
	/// 尋找快轉
	/// </summary>
	/// <param name="preItem">Previos item.</param>
	/// <param name="newItem">新Item.</param>
	/// <returns></returns>

	protected virtual int FindFastForWardItem(InfiniteLoopViewItem preItem, InfiniteLoopViewItem newItem)
	{
		ItemOrder();//重新排序

		// Gives the difference between the absolute ItemOffset values of the two items; the final
		// Abs drops the sign, so this returns only a step count.
		int dir = 0 - Mathf.Abs(newItem.ItemOffset) - (0 - Mathf.Abs(preItem.ItemOffset));
		return Mathf.Abs(dir);
	}

	/// <summary>
	/// find the nearest item
	/// </summary>
	internal virtual void FindCenterNearestItem()
	{
		int index = 0;
		float compareValue;
		// Gets the fractional part, keeping its sign, because the int cast truncates toward zero.
		// Example: -1.3 gives -0.3 and posDir -0.5.
		float fCorVLAlue = m_fCurHorizontalValue - (int)m_fCurHorizontalValue;
		float posDir = m_fCurHorizontalValue < 0 ? -0.5f : 0.5f;
		float tempValue = float.MaxValue;
		for (int i = 0; i < m_ItemLst.Count; i++)
		{
			// Picks the item whose distance to the centre best matches the fractional value.
			// Example: for a value of 2.8 and offsets -0.3333, 0 and 0.3333, the scores are 0.033,
			// 0.3 and 0.633, so the first item wins.
			compareValue = Mathf.Abs(Mathf.Abs(fCorVLAlue) - Mathf.Abs(posDir - m_ItemLst[i].GetOffset()));
			if (compareValue < tempValue)
			{
				index = i;
				tempValue = compareValue;
			}
		}

		m_fOriginHorizontalValue = m_fCurHorizontalValue;
		// Keeps the integer part so that the snap stays in the current loop. From the example
		// above: 2 + (0.5 + 0.3333) = 2.8333.
		float newValue = (int)m_fCurHorizontalValue + (posDir - m_ItemLst[index].GetOffset());
		_preItem = _curItem;
		_curItem = m_ItemLst[index];

		Lerp(m_fOriginHorizontalValue, newValue, true);
		// The lock is set after Lerp has armed the tween; DoSliderTweening releases it when the
		// tween ends.
		_bCanChangeItemStatus = false;
	}

	/// <summary>
	///cuve of this offset value
	/// </summary>
	/// <param name="tempA"></param>
	/// <param name="tempB"></param>
	/// <returns></returns>
	protected float PositionValue(float tempA, float tempB)
	{
		// The curve is sampled at the slider value plus the item's own offset, so each item sits
		// at a different point along the same curve.
		float tempResult = m_PositionCurve.Evaluate(tempA + tempB) * _fTotalHorizontalWIdth;
		return tempResult;
	}

	protected float ScaleValue(float tempA, float tempB)
	{
		float tempResult = m_ScaleCurve.Evaluate(tempA + tempB);
		return tempResult;
	}

	protected float DepthValue(float tempA, float tempB)
	{
		float tempResult = m_DepthCurve.Evaluate(tempA + tempB);
		return tempResult;
	}

	internal virtual void UpdateSlider(float value)
	{
		for (int i = 0; i < m_ItemLst.Count; i++)
		{
			// The axis the carousel runs along takes the curve position, and the other axis takes
			// the fixed value.
			if (m_enSliderFace == SliderFace.Horizontal)
				m_ItemLst[i].UpdateByOffset(PositionValue(value, m_ItemLst[i].GetOffset()), m_fYFixedValue, ScaleValue(value, m_ItemLst[i].GetOffset()), DepthValue(value, m_ItemLst[i].GetOffset()), m_ItemLst.Count);
			else
				m_ItemLst[i].UpdateByOffset(m_fXFixedValue, PositionValue(value, m_ItemLst[i].GetOffset()), ScaleValue(value, m_ItemLst[i].GetOffset()), DepthValue(value, m_ItemLst[i].GetOffset()), m_ItemLst.Count);
		}
	}
	
	private void Update()
	{
		if (m_bIsTweenNow)
		{
			DoSliderTweening();
		}
	}

	/// <summary>
	/// 每次Lerp後重新排列Item的高低
	/// </summary>
	private void SetItemSort()
	{
		if (m_ItemLst == null)
			return;

		for (int i = 0; i < m_ItemLst.Count; i++)
		{
			// Hides every item, then shows only the current one.
			m_ItemLst[i].SetShow(false);
		}

		if (_curItem != null)
		{
			_curItem.SetShow(true);
		}
	}
	void DoSliderTweening()
	{
		// A non-positive duration would divide by zero below, so the tween is abandoned instead.
		if (m_fLerpTime <= 0)
		{
			Debug.LogError("lerp time must more than 0");
			m_bIsTweenNow = false;
			return;
		}

		_fCurDuringTime += Time.deltaTime;

		// The time is clamped so that t reaches exactly 1 and the last frame lands on the target.
		if (_fCurDuringTime > m_fLerpTime)
		{
			_fCurDuringTime = m_fLerpTime;
		}

		float t = _fCurDuringTime / m_fLerpTime;

		float tempValue = Mathf.Lerp(m_fOriginHorizontalValue, m_fCurHorizontalValue, t);
		UpdateSlider(tempValue);

		// Once finished, the tween unlocks selection, stops further Update work and shows only the
		// current item.
		if (_fCurDuringTime >= m_fLerpTime)
		{
			_bCanChangeItemStatus = true;
			m_bIsTweenNow = false;
			SetItemSort();
		}
	}

	/// <summary>
	/// 推hold住无限增加的时候调用
	/// </summary>
	internal virtual void ChangeDragStatus(Vector2 drag)
	{
		float tempValue = 0;
		if (m_enSliderFace == SliderFace.Horizontal)
		{
			tempValue = drag.x;
		}
		else
		{
			tempValue = drag.y;
		}

		if (Mathf.Abs(tempValue) > 0)
		{
			// Example: a drag of 100 with _fFactor 0.2 and m_fMoveFactor 0.005 adds 0.1. _curItem
			// is not changed here.
			m_fCurHorizontalValue += (tempValue * _fFactor * m_fMoveFactor);
			// Redraws at once and cancels any tween that is running, because tween is false.
			Lerp(0, m_fCurHorizontalValue);
		}
	}

	/// <summary>
	/// Lerp to the interpolation value.
	/// </summary>
	/// <param name="originValue">Origin value.</param>
	/// <param name="lerpValue">Lerp value.</param>
	/// <param name="tween">If set to <c>true</c> tween.</param>
	protected void Lerp(float originValue, float lerpValue, bool tween = false)
	{
		if (!tween)
		{
			// The sort uses positions from before this update. Setting the origin to the target
			// means a later tween starts from where the items now are.
			ItemOrder();
			m_fOriginHorizontalValue = lerpValue;
			UpdateSlider(lerpValue);
			SetItemSort();
		}
		else
		{
			// The tween path only stores the endpoints and resets the timer; the movement itself
			// happens in Update.
			m_fOriginHorizontalValue = originValue;
			m_fCurHorizontalValue = lerpValue;
			_fCurDuringTime = 0;
		}

		m_bIsTweenNow = tween;
	}

	/// <summary>
	/// slider to next item.
	/// </summary>
	protected virtual void OnRightClick()
	{
		if (!_bCanChangeItemStatus)
			return;
		// Past the last item, the index wraps to the first; OnLeftClick wraps the other way.
		int index = _curItem.itemIndex + 1;
		if (index > m_ItemLst.Count - 1)
		{
			index = 0;
		}
		ChangeItemStatus(m_ItemLst[index]);
	}

	/// <summary>
	/// slider to pre item.
	/// </summary>
	protected virtual void OnLeftClick()
	{
		if (!_bCanChangeItemStatus)
			return;
		int index = _curItem.itemIndex - 1;
		if (index < 0)
		{
			index = m_ItemLst.Count - 1;
		}
		ChangeItemStatus(m_ItemLst[index]);
	}

	#region 過濾遊戲廳
	/// <summary>
	/// 依玩家權限過濾無使用權限的菜單
	/// </summary>
	protected void SetPermissionItem()
	{
		// Every item is disabled first, then re-enabled only if its name exactly equals one of the
		// ids. Find returns only the first match, so a duplicate name stays disabled.
		m_ItemLst.ForEach(p => p.SetPermissionState(false));

		if (LMMonoSingleton<LoginManager>.GetInstance().GameId != null)
		{
			for (int i = 0; i < LMMonoSingleton<LoginManager>.GetInstance().GameId.Length; i++)
			{
				string lobbyID = LMMonoSingleton<LoginManager>.GetInstance().GameId[i].ToString();
				System.Predicate<InfiniteLoopViewItem> predicate = (InfiniteLoopViewItem item) => item.gameObject.name.CompareTo(lobbyID) == 0;
				InfiniteLoopViewItem resultList = m_ItemLst.Find(predicate);
				if(resultList != null)
				{
					resultList.SetPermissionState(true);
				}
			}
		}
		// The start item is the one named after CenterGameId; it does not need to be one that was
		// enabled above.
		string defaultID = LMMonoSingleton<LoginManager>.GetInstance().CenterGameId.ToString();
		System.Predicate<InfiniteLoopViewItem> predicateDefault = (InfiniteLoopViewItem item) => item.name.CompareTo(defaultID) == 0;
		m_iStartIndex = m_ItemLst.FindIndex(predicateDefault);
	}
	
	#endregion


	/// <summary>
	/// click the item function
	/// </summary>
	/// <param name="name"></param>
	internal void ClickItemEvent(string name)
	{
        if (m_bIsTweenNow)
            return;

		// The click sound plays before the game check, so a blocked click still makes a sound.
		LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);
        //是否有停手
        if (false == CheckCurrentGames(name))
        {
            return;
        }

        if (UILobby.GetInstance() != null)
            UILobby.GetInstance().ClickLoopItem(name);
		else if (UILobby.GetInstance() != null)
			UILobby.GetInstance().ClickLoopItem(name);
	}

	/// <summary>
	/// Detection is currently not playing the game
	/// </summary>
	/// <returns></returns>
	bool CheckCurrentGames(string strID)
	{
		bool result = true;
		// The click is blocked only when a previous game id is recorded and differs from the
		// clicked name; clicking that same game, or having no recorded game, passes.
		if (!string.IsNullOrEmpty(LMMonoSingleton<LobbyManager>.GetInstance().GetLeaveBeforeGameId()) && strID.CompareTo(LMMonoSingleton<LobbyManager>.GetInstance().GetLeaveBeforeGameId()) != 0)//id不為空前往其他game才要detection
		{
			string format = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_STILL_AT_GAME);
			// The {GAMENAME} placeholder in the localized text is replaced with the name of the
			// previous game.
			format = format.Replace("{GAMENAME}", GameDefine.GetGameName(LMMonoSingleton<LobbyManager>.GetInstance().GetLeaveBeforeGameId()));
			GameManager.Show_Msg(format, GameManager.ENUM_SHOW_TYPE.enType_Box, string.Empty);
			result = false;
		}
		return result;
	}

	// the tile in the centre (ChangeItemImge highlights it); null before the carousel is laid out
	internal RectTransform TryGetCenterTurn()
	{
		return _curItem != null ? _curItem.transform as RectTransform : null;
	}

	//set the interval slider over
	internal void StopSlider()
	{
		m_bIsTweenNow = false;
	}

	/// <summary>
	/// Set in Awake, which runs before Start, and cleared in OnDestroy; it points to the most
	/// recently awakened view.
	/// </summary>
	internal static InfiniteLoopView Instance { get; private set; }

	//Awake call back previous than start
	//then enable the instance
	void Awake()
	{
		Instance = this;
	}
}
