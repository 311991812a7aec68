/*
 * Drives the table-chips panel of a betting table: one of three chip-layout items (24, 36 or 50)
 * is made current by Init or InitTable, and most public methods just forward to that current item,
 * so one of those two must run first. GetChipsImg and GetChipsSprite choose a chip sprite by
 * placing a bet total between the entries of UIGame7Root's blind list. TableTo3D and
 * Set3DTableChips move, rotate and scale the table images and the current item's horizontal and
 * vertical rects between a flat pose and a configured 3D pose. They keep the DOTween handles in
 * four three-slot arrays so the next switch can kill them first. Clicks from the current item are
 * checked and forwarded to UIGame7Root as number or extern bets.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game7 {
	public class UIGame7TableChips : MonoBehaviour {
		public void ClearAllChips() {
			CurTableChipsItem.ClearAllBet();
		}
		public void CloseBet() {
			CurTableChipsItem.SetBetStatus(false);
		}
		public void RemoveAllBlueImg() {
			CurTableChipsItem.RemoveAllBlueImg();
		}
		/// <summary>
		/// ValueIndex and the counts are passed to the current item unchanged; the current item
		/// decides how they show.
		/// </summary>
		public void SetOneBetCount(int ValueIndex, long WinCount, long GetCount, long Money, bool ErrorBet = false) {
			CurTableChipsItem.SetOneBetCount(ValueIndex, WinCount, GetCount, Money, ErrorBet);
		}
		public void StartBet() {
			CurTableChipsItem.SetBetStatus(true);
		}
		/// <summary>
		/// Selects the layout for the table type, hides the other two items and wires the click
		/// callbacks. Any type other than T24 or T36 falls to the 50 layout. The handlers are
		/// assigned with =, so calling Init again replaces the callbacks rather than stacking them.
		/// </summary>
		public void Init(enTableType type) {
			UIGame7TableChipsItem item1 = null;
			UIGame7TableChipsItem item2 = null;
			// Both frame objects must exist before any border sprite is set. T36 gets the torn
			// horizontal and vertical borders, and every other type gets the full border on both
			// frames.
			if (mTableFrameGoH && mTableFrameGoV) {
				var imgTableH = mTableFrameGoH.transform.GetComponent<Image>();
				var imgTableV = mTableFrameGoV.transform.GetComponent<Image>();
				var spriteH = mBorderFullSprite; var spriteV = mBorderFullSprite;
				if (type == enTableType.T36) {
					spriteH = mBorderTornHSprite;
					spriteV = mBorderTornVSprite;
				}
				if (imgTableH) {
					imgTableH.sprite = spriteH;
				}
				if (imgTableV) {
					imgTableV.sprite = spriteV;
				}
			}

			if (type == enTableType.T24) {
				CurTableChipsItem = mTableChipsItem24;
				item1 = mTableChipsItem36;
				item2 = mTableChipsItem50;
			} else if (type == enTableType.T36) {
				CurTableChipsItem = mTableChipsItem36;
				item1 = mTableChipsItem24;
				item2 = mTableChipsItem50;
				// Only the shadow's Image component is disabled, not its GameObject. The 3D switch
				// toggles the GameObject, so the shadow stays invisible for T36 even when it is
				// shown.
				if (mTableShaodwGo) {
					var imgShadow = mTableShaodwGo.transform.GetComponent<Image>();
					if (imgShadow) {
						imgShadow.enabled = false;
					}
				}
			} else  {
				CurTableChipsItem = mTableChipsItem50;
				item1 = mTableChipsItem36;
				item2 = mTableChipsItem24;
			}
			if (item1 != null) {
				item1.gameObject.SetActive(false);
			}
			if (item2 != null) {
				item2.gameObject.SetActive(false);
			}
			if (CurTableChipsItem != null) {
				// The scale is reset to one before the item is activated, so a layout scaled in an
				// earlier session starts at its normal size.
				CurTableChipsItem.GetComponent<RectTransform>().localScale = new Vector3(1f,1f,1f);
				CurTableChipsItem.gameObject.SetActive(true);
				CurTableChipsItem.Init();
				CurTableChipsItem.onNumberClickEvent = HandleNumberBetClick;
				CurTableChipsItem.onExternClickEvent = HanldeExternBetClick;
			}
		}
		public void ClearTableAllChipsCount() {
			CurTableChipsItem.ClearAllBet();
		}
		/// <summary>
		/// Error bets short-circuit to the error sprite. Otherwise, counts of -1 count as 0, a zero
		/// total gives sprite 0, and a total below the smallest blind gives the last sprite. In the
		/// scan, the last slot of CurAllBlind is never used as a lower bound. With blinds
		/// {10,50,100,500} and total 60, i runs 0..1 and i=1 matches 50&lt;=60&lt;100, so index is
		/// 1. If no range matches, index becomes Length-2, which is 2 here.
		/// </summary>
		public Sprite GetChipsImg(long WinCount, long GetCount, Image img, bool IsErrorBet = false) {
			if (IsErrorBet) {
				return mErrorBetSprite;
			}
			int centerIndex = 0;
			for (int i = 0; i < mChipsSprite.Length; i ++) {
				if (img.sprite == mChipsSprite[i]) {
					centerIndex = i;
					break;
				}
			}
			int index = -1;
			if (UIGame7Root.Instance.CurAllBlind == null) {
				return mChipsSprite[0];
			}
			WinCount = WinCount == -1 ? 0 : WinCount;
			GetCount = GetCount == -1 ? 0 : GetCount;
			long all = WinCount + GetCount;
			if (all == 0) {
				return mChipsSprite[0];
			}
			if (all < UIGame7Root.Instance.CurAllBlind[0]) {
				return mChipsSprite[mChipsSprite.Length - 1];
			}
			// isFull stays true, which selects the last sprite, unless CurOneChips equals one of
			// blinds[0..Length-2]. With {10,50,100,500}, a CurOneChips of 500 keeps the last
			// sprite whatever the total.
			bool isFull = true;
			if (UIGame7Root.Instance.CurAllBlind != null) {
				for (int i = 0; i < UIGame7Root.Instance.CurAllBlind.Length - 2; i ++) {
					if (UIGame7Root.Instance.CurAllBlind[i] <= all && all < UIGame7Root.Instance.CurAllBlind[i + 1]) {
						index = i;
					}
					if (UIGame7Root.Instance.CurOneChips == UIGame7Root.Instance.CurAllBlind[i]) {
						isFull = false;
					}
				}
				index = index == -1 ? UIGame7Root.Instance.CurAllBlind.Length - 2: index;
				if (UIGame7Root.Instance.CurOneChips == UIGame7Root.Instance.CurAllBlind[UIGame7Root.Instance.CurAllBlind.Length - 2]) {
					isFull = false;
				}
			}
			if (isFull) {
				return mChipsSprite[mChipsSprite.Length - 1];
			}
			return mChipsSprite[index];
		}
		/// <summary>
		/// Drops every serialized and runtime reference when the component is destroyed.
		/// </summary>
		void OnDestroy() {
			mTableChipsItem24 = null;
			mTableChipsItem36 = null;
			mTableChipsItem50 = null;
			mTableImgH = null;
			mTableImgV = null;
			mChipsSprite = null;
			mErrorBetSprite = null;
			CurTableChipsItem = null;
			TableTweenersH = null;
			TableTweenersV = null;
			TableChipsTweenersH = null;
			TableChipsTweenersV = null;
			mHighLightGo = null;
			mTableMaskGo = null;
			mTableFrameGoH = null;
			mTableFrameGoV = null;
			mTableShaodwGo = null;
		}

		void ONDestroyFunc() {
			mTableChipsItem24 = null;
			mTableChipsItem36 = null;
			mTableChipsItem50 = null;
			mTableImgH = null;
			mTableImgV = null;
			mChipsSprite = null;
			mErrorBetSprite = null;
			CurTableChipsItem = null;
			TableTweenersH = null;
			TableTweenersV = null;
			TableChipsTweenersH = null;
			TableChipsTweenersV = null;
			mHighLightGo = null;
			mTableMaskGo = null;
			mTableFrameGoH = null;
			mTableFrameGoV = null;
			mTableShaodwGo = null;
		}
		/// <summary>
		/// Kills any running tweens first, so a new switch always starts from the current pose. In
		/// the flat pose, position and rotation go to zero and scale to one. The horizontal
		/// rotation is a Vector2, so it widens to a Vector3 with z = 0. Vertical parts never
		/// rotate.
		/// </summary>
		public void TableTo3D(bool isTo3d, bool isTween) {
			StopTween();
			Vector2 posH = isTo3d ? UIGame7Config.Table3DPositionH : Vector2.zero; 
			Vector2 posV = isTo3d ? UIGame7Config.Table3DPositionV : Vector2.zero;
			Vector2 rotaH = isTo3d ? UIGame7Config.Table3DRotationH : Vector2.zero;
			Vector3 scaleH = isTo3d ? UIGame7Config.Table3DScaleH : Vector3.one;
			Vector3 scaleV = isTo3d ? UIGame7Config.Table3DScaleV : Vector3.one;
			//Table imageH、V tween
			TableTo3DTween(mTableImgH,
				posH,
				rotaH,
				scaleH,
				TableTweenersH, isTween
				);

			TableTo3DTween(CurTableChipsItem.GetHorizontalRect(),
				posH,
				rotaH,
				scaleH,
				TableChipsTweenersH, isTween
			);

			TableTo3DTween(mTableImgV,
				posV,
				Vector3.zero,
				scaleV,
				TableTweenersV, isTween
			);

			TableTo3DTween(CurTableChipsItem.GetVerticalRect(),
				posV,
				Vector3.zero,
				scaleV,
				TableChipsTweenersV, isTween
			);
			//Special
			if (isTween) {
				TableChipsTweenersV[2].OnComplete(()=>{
					mTableFrameGoH.gameObject.SetActive(isTo3d);
					mTableFrameGoV.gameObject.SetActive(isTo3d);
					mTableShaodwGo.gameObject.SetActive(isTo3d);
					mTableMaskGo.gameObject.SetActive(!isTo3d);
				});
			} else {
				mTableFrameGoH.gameObject.SetActive(isTo3d);
				mTableFrameGoV.gameObject.SetActive(isTo3d);
				mTableShaodwGo.gameObject.SetActive(isTo3d);
				mTableMaskGo.gameObject.SetActive(!isTo3d);
			} 
			// The current item gets its own 3D adjustment right away, without waiting for the
			// tweens.
			CurTableChipsItem.Set3DSpecialTransform(isTo3d);
		}

		/// <summary>
		/// Kill(false) stops each tween where it stands without jumping to the end value or firing
		/// its OnComplete.
		/// </summary>
		void StopTween() {
			TableTweenersH[0].Kill(false);
			TableTweenersH[1].Kill(false);
			TableTweenersH[2].Kill(false);
			TableTweenersV[0].Kill(false);
			TableTweenersV[1].Kill(false);
			TableTweenersV[2].Kill(false);
			TableChipsTweenersH[0].Kill(false);
			TableChipsTweenersH[1].Kill(false);
			TableChipsTweenersH[2].Kill(false);
			TableChipsTweenersV[0].Kill(false);
			TableChipsTweenersV[1].Kill(false);
			TableChipsTweenersV[2].Kill(false);
		}
		public void CloseTableMask() {
			mTableMaskGo.SetActive(false);
		}
		public void HideTableMask()
		{
			mTableMaskGo.SetActive(false);
		}
		public void SetOneBet(int Value, long Count1, long Count2, long Money, bool ErrorBet = false) {
			CurTableChipsItem.SetOneBetCount(Value, Count1, Count2, Money, ErrorBet);
		}
		public void HighLightValue(int index) {
			CurTableChipsItem.SetHighLightImage(mHighLightGo, index, true);
		}
		/// <summary>
		/// Slot 0 holds the move tween, slot 1 the rotate tween and slot 2 the scale tween.
		/// TableTo3D relies on slot 2 for its completion callback. Without tweening, the pose is
		/// written directly to the RectTransform.
		/// </summary>
		void TweenTableTo3D(RectTransform rtr, Vector2 pos, Vector3 rota, Vector3 scale, Tweener[] tweeners, bool isTween) {
			if (isTween) {
				tweeners[0] = rtr.DOLocalMove(pos, UIGame7Config.TweenTime);
				tweeners[1] = rtr.DOLocalRotate(rota, UIGame7Config.TweenTime);
				tweeners[2] = rtr.DOScale(scale, UIGame7Config.TweenTime);
			} else {
				rtr.localPosition = pos;
				rtr.localRotation = Quaternion.Euler(rota.x, rota.y, rota.z);
				rtr.localScale = scale;
			}
		}
		public void ClearBlueImg() {
			CurTableChipsItem.RemoveAllBlueImg();
		}
		public void ShowTableMask() {
			mTableMaskGo.SetActive(true);
		}
		void Setup() {
		}
		public void SetValueHighLight(int index) {
			CurTableChipsItem.SetHighLightImage(mHighLightGo, index, true);
		}
		public void OpenBet() {
			CurTableChipsItem.SetBetStatus(true);
		}
		/// <summary>
		/// Same selection as Init: T36 gets the torn borders and a disabled shadow Image, any type
		/// other than T24 or T36 uses the 50 layout, and the click handlers are reassigned.
		/// </summary>
		public void InitTable(enTableType tableType) {
			UIGame7TableChipsItem hideItem1 = null;
			UIGame7TableChipsItem hideItem2 = null;
			if (mTableFrameGoH && mTableFrameGoV) {
				var frameImgH = mTableFrameGoH.transform.GetComponent<Image>();
				var frameImgV = mTableFrameGoV.transform.GetComponent<Image>();
				var borderH = mBorderFullSprite; var borderV = mBorderFullSprite;
				if (tableType == enTableType.T36) {
					borderH = mBorderTornHSprite;
					borderV = mBorderTornVSprite;
				}
				if (frameImgH) {
					frameImgH.sprite = borderH;
				}
				if (frameImgV) {
					frameImgV.sprite = borderV;
				}
			}

			if (tableType == enTableType.T24) {
				CurTableChipsItem = mTableChipsItem24;
				hideItem1 = mTableChipsItem36;
				hideItem2 = mTableChipsItem50;
			} else if (tableType == enTableType.T36) {
				CurTableChipsItem = mTableChipsItem36;
				hideItem1 = mTableChipsItem24;
				hideItem2 = mTableChipsItem50;
				if (mTableShaodwGo) {
					var shadowImg = mTableShaodwGo.transform.GetComponent<Image>();
					if (shadowImg) {
						shadowImg.enabled = false;
					}
				}
			} else {
				CurTableChipsItem = mTableChipsItem50;
				hideItem1 = mTableChipsItem36;
				hideItem2 = mTableChipsItem24;
			}
			if (hideItem1 != null) {
				hideItem1.gameObject.SetActive(false);
			}
			if (hideItem2 != null) {
				hideItem2.gameObject.SetActive(false);
			}
			if (CurTableChipsItem != null) {
				CurTableChipsItem.GetComponent<RectTransform>().localScale = Vector3.one;
				CurTableChipsItem.gameObject.SetActive(true);
				CurTableChipsItem.Init();
				CurTableChipsItem.onNumberClickEvent = HandleNumberBetClick;
				CurTableChipsItem.onExternClickEvent = HanldeExternBetClick;
			}
		}
		/// <summary>
		/// Follows the same rules as GetChipsImg, with the blind list read once into blinds. A
		/// total of 60 against {10,50,100,500} gives spriteIndex 1. A total above 100 gives
		/// spriteIndex 2 by fallback. Either way, the last sprite is returned unless CurOneChips is
		/// 10, 50 or 100.
		/// </summary>
		public Sprite GetChipsSprite(long winCount, long getCount, Image chipImg, bool isErrorBet = false) {
			if (isErrorBet) {
				return mErrorBetSprite;
			}
			int currentIndex = 0;
			for (int n = 0; n < mChipsSprite.Length; n ++) {
				if (chipImg.sprite == mChipsSprite[n]) {
					currentIndex = n;
					break;
				}
			}
			int spriteIndex = -1;
			long[] blinds = UIGame7Root.Instance.CurAllBlind;
			if (blinds == null) {
				return mChipsSprite[0];
			}
			if (winCount == -1) {
				winCount = 0;
			}
			if (getCount == -1) {
				getCount = 0;
			}
			long total = winCount + getCount;
			if (total == 0) {
				return mChipsSprite[0];
			}
			if (total < blinds[0]) {
				return mChipsSprite[mChipsSprite.Length - 1];
			}
			bool useLast = true;
			for (int n = 0; n < blinds.Length - 2; n ++) {
				if (blinds[n] <= total && total < blinds[n + 1]) {
					spriteIndex = n;
				}
				if (UIGame7Root.Instance.CurOneChips == blinds[n]) {
					useLast = false;
				}
			}
			if (spriteIndex == -1) {
				spriteIndex = blinds.Length - 2;
			}
			if (UIGame7Root.Instance.CurOneChips == blinds[blinds.Length - 2]) {
				useLast = false;
			}
			if (useLast) {
				return mChipsSprite[mChipsSprite.Length - 1];
			}
			return mChipsSprite[spriteIndex];
		}
		public Sprite GetBlueSprite() {
			return mBlueBkgSprite;
		}
		public void StopBet() {
			CurTableChipsItem.SetBetStatus(false);
		}
		void KillTweens() {
			TableTweenersH[0].Kill(false);
			TableTweenersH[1].Kill(false);
			TableTweenersH[2].Kill(false);
			TableTweenersV[0].Kill(false);
			TableTweenersV[1].Kill(false);
			TableTweenersV[2].Kill(false);
			TableChipsTweenersH[0].Kill(false);
			TableChipsTweenersH[1].Kill(false);
			TableChipsTweenersH[2].Kill(false);
			TableChipsTweenersV[0].Kill(false);
			TableChipsTweenersV[1].Kill(false);
			TableChipsTweenersV[2].Kill(false);
		}
		/// <summary>
		/// Same pose switch as TableTo3D, with state choosing the 3D or flat pose and tween
		/// choosing animation or a direct write.
		/// </summary>
		public void Set3DTableChips(bool state, bool tween) {
			StopTween();
			Vector2 posH = state ? UIGame7Config.Table3DPositionH : Vector2.zero; 
			Vector2 posV = state ? UIGame7Config.Table3DPositionV : Vector2.zero;
			Vector2 rotaH = state ? UIGame7Config.Table3DRotationH : Vector2.zero;
			Vector3 scaleH = state ? UIGame7Config.Table3DScaleH : Vector3.one;
			Vector3 scaleV = state ? UIGame7Config.Table3DScaleV : Vector3.one;
			//Table imageH、V tween
			TableTo3DTween(mTableImgH,
				posH,
				rotaH,
				scaleH,
				TableTweenersH, tween
				);

			TableTo3DTween(CurTableChipsItem.GetHorizontalRect(),
				posH,
				rotaH,
				scaleH,
				TableChipsTweenersH, tween
			);

			TableTo3DTween(mTableImgV,
				posV,
				Vector3.zero,
				scaleV,
				TableTweenersV, tween
			);

			TableTo3DTween(CurTableChipsItem.GetVerticalRect(),
				posV,
				Vector3.zero,
				scaleV,
				TableChipsTweenersV, tween
			);
			//Special
			if (tween) {
				TableChipsTweenersV[2].OnComplete(()=>{
					mTableFrameGoH.gameObject.SetActive(state);
					mTableFrameGoV.gameObject.SetActive(state);
					mTableShaodwGo.gameObject.SetActive(state);
					mTableMaskGo.gameObject.SetActive(!state);
				});
			} else {
				mTableFrameGoH.gameObject.SetActive(state);
				mTableFrameGoV.gameObject.SetActive(state);
				mTableShaodwGo.gameObject.SetActive(state);
				mTableMaskGo.gameObject.SetActive(!state);
			} 
			CurTableChipsItem.Set3DSpecialTransform(state);
		}
		public void ShowTable()
		{
			mTableMaskGo.SetActive(true);
		}

		public Sprite GetBlueCorner()
		{
			return mBlueBkgSprite;
		}

		void Start() {
			
		}

		/// <summary>
		/// The helper the 3D switches call. Its array slots follow the move, rotate and scale order
		/// that StopTween and the OnComplete hook rely on.
		/// </summary>
		void TableTo3DTween(RectTransform rtr, Vector2 pos, Vector3 rota, Vector3 scale, Tweener[] tweeners, bool isTween) {
			if (isTween) {
				tweeners[0] = rtr.DOLocalMove(pos, UIGame7Config.TweenTime);
				tweeners[1] = rtr.DOLocalRotate(rota, UIGame7Config.TweenTime);
				tweeners[2] = rtr.DOScale(scale, UIGame7Config.TweenTime);
			} else {
				rtr.localPosition = pos;
				rtr.localRotation = Quaternion.Euler(rota.x, rota.y, rota.z);
				rtr.localScale = scale;
			}
		}
		public void ClearHighLight() {
			CurTableChipsItem.RemoveAllHighLight();
		}
		public void RemoveHighLight()
		{
			CurTableChipsItem.RemoveAllHighLight();
		}

		#region method
		/// <summary>
		/// A negative index is logged and dropped, so only indexes of 0 or more reach UIGame7Root
		/// as number bets.
		/// </summary>
		private void HandleNumberBetClick(int betIndex)
		{
			if (betIndex < 0)
			{
				Debug.LogError("bet index error : " + betIndex);
				return;
			}
			UIGame7Root.Instance.SendNumberClickBet(betIndex);
		}

		/// <summary>
		/// Same guard as for number bets, but a valid index is sent as an extern bet.
		/// </summary>
		private void HanldeExternBetClick(int betIndex)
		{
			if (betIndex < 0)
			{
				Debug.LogError("bet index error : " + betIndex);
				return;
			}
			UIGame7Root.Instance.SendExternClickBet(betIndex);
		}

		void OnFrameWinNumberClickEvent(int betIndex) {
			if (betIndex < 0) {
				Debug.LogError("bet index error : " + betIndex);
				return;
			}
			UIGame7Root.Instance.SendNumberClickBet(betIndex);
		}

		private void SetExternBetClickEvent(int index)
		{
			if (index < 0) {
				Debug.LogError("bet index error : " + index);
				return;
			}
			UIGame7Root.Instance.SendExternClickBet(index);
		}
		#endregion
		/// <summary>
		/// Shown when the table is flat and hidden when in 3D; the 3D switches toggle it opposite
		/// to the frames and shadow.
		/// </summary>
		[SerializeField] private GameObject mTableMaskGo;
		[SerializeField] private GameObject mTableFrameGoH;
		[SerializeField] private GameObject mTableFrameGoV;
		[SerializeField] private GameObject mTableShaodwGo;
		[SerializeField] private UIGame7TableChipsItem mTableChipsItem24;
		[SerializeField] private UIGame7TableChipsItem mTableChipsItem36;
		[SerializeField] private UIGame7TableChipsItem mTableChipsItem50;
		[SerializeField] private RectTransform mTableImgH;
		[SerializeField] private RectTransform mTableImgV;
		[SerializeField] private GameObject mHighLightGo;
		/// <summary>
		/// Slot 0 is for a zero total, the last slot is for a total below the smallest blind or a
		/// full state, and the slots between match blind ranges by index.
		/// </summary>
		[SerializeField] private Sprite[] mChipsSprite;
		[SerializeField] private Sprite mErrorBetSprite;
		[SerializeField] private Sprite mBlueBkgSprite;
		[SerializeField] private Sprite mBorderFullSprite;
		[SerializeField] private Sprite mBorderTornHSprite;
		[SerializeField] private Sprite mBorderTornVSprite;

		/// <summary>
		/// Null until Init or InitTable picks a layout; every forwarding method dereferences it.
		/// </summary>
		private UIGame7TableChipsItem CurTableChipsItem;
		/// <summary>
		/// Three slots each, filled only when a 3D switch tweens. The slots are move, rotate and
		/// scale, and StopTween kills all twelve handles.
		/// </summary>
		private Tweener[] TableTweenersH = new Tweener[3];
		private Tweener[] TableTweenersV = new Tweener[3];
		private Tweener[] TableChipsTweenersH = new Tweener[3];
		private Tweener[] TableChipsTweenersV = new Tweener[3];
	}
}
