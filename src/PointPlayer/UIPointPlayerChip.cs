/*
 * Drives the chip pile in front of one seat: its amount, its visibility, an action label and its
 * placement for the seat layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 玩家面前的下注筹码：金额、操作（弃牌、看牌）
	/// </summary>
	public class UIPointPlayerChip : MonoBehaviour
	{
		public delegate void ChipPosSetListener();

		/// <summary>
		/// 下注框（底池更新、筹码飞向赢家时用）
		/// </summary>
		public class ChipData
		{
			public Text potText;
			public long chips;
		}

		[SerializeField]
		private GameObject mChipRoot;

		[SerializeField]
		private Text mChipText;

		[SerializeField]
		private Text mOperationText;

		[SerializeField]
		private Transform[] mPositions;

		private ChipData mData = new ChipData();

		/// <summary>
		/// Points potText at this seat's text on every call. The same mData instance is always
		/// returned, so every caller shares it.
		/// </summary>
		public ChipData GetChipData()
		{
			mData.potText = mChipText;
			return mData;
		}

		public void Init(bool show)
		{
			mData.chips = 0L;
			mChipRoot.SetActive(show);
			mOperationText.text = string.Empty;
		}

		public void ResetChip()
		{
			// Init clears the amount but not its text, so the text is reset to "0" here.
			Init(false);
			mChipText.text = "0";
		}

		/// <summary>
		/// animate is not read. The listener runs synchronously, after the amount and text are set.
		/// </summary>
		public void SetBetChip(bool show, long chips, ChipPosSetListener listener, bool animate)
		{
			mData.chips = chips;
			mChipRoot.SetActive(show);
			mChipText.text = StringUtils.FormatBalanceStr(chips);
			if (listener != null)
			{
				listener();
			}
		}

		internal void SetOPerationView(ActionType type)
		{
			// Only FOLD and CHECK are shown, by their enum name. Any other action clears the
			// label.
			mOperationText.text = type == ActionType.FOLD || type == ActionType.CHECK ? type.ToString() : string.Empty;
		}

		/// <summary>
		/// 按座位布局放置筹码
		/// </summary>
		public void setWeizhiInfo(int index)
		{
			// An out-of-range index leaves the chip pile where it is.
			if (index >= 0 && index < mPositions.Length)
			{
				mChipRoot.transform.position = mPositions[index].position;
			}
		}
	}
}
