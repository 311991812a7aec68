/*
 * Fills one row of a history list. SetHistoryItem copies the item's card ids into a list, shows
 * one card image per id (using each id as an index into the sprite array), and then fills the text
 * labels. Nothing is refreshed when the item has no card array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game6
{
	public class UIGame6HistoryPageItem : MonoBehaviour
	{
		#region Inspector Settings

		[SerializeField]
		private Sprite[] mCardSprite;
	
		[SerializeField]
		private Image[] mCardImage;
	
		[SerializeField]
		private Text mPlayerText;
	
		[SerializeField]
		private Text mTypeText;
	
		[SerializeField]
		private Text mBetText;
	
		[SerializeField]
		private Text mScoreText;
	
		[SerializeField]
		private Text mDateText;
		#endregion
		

		private List<int> mCardList;

		/// <summary>
		/// If item.Card is null, mCardList is left empty and the row keeps whatever it showed
		/// before.
		/// </summary>
		public void SetHistoryItem(UIGame6HistoryPage.HistoryItem item)
		{
			mCardList = new List<int>();

			if (item.Card != null)
			{
				for (int i = 0; i < item.Card.Length; i++)
				{
					mCardList.Add(item.Card[i]);
				}
				this.SetCard(mCardList);
				this.SetInfo();
			}
		}
		private void SetCard(List<int> cards)
		{
			// Images beyond the card count are hidden. For example, 3 cards and 5 images show
			// images 0–2 and hide 3–4. Each card id must be a valid index into mCardSprite.
			for (int i = 0; i < mCardImage.Length; i++)
			{
				if (i < cards.Count)
				{
					mCardImage[i].gameObject.SetActive(true);
					mCardImage[i].sprite = mCardSprite[cards[i]];
				}
				else
				{
					mCardImage[i].gameObject.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Each label is a localized prefix followed by fixed text or numbers, and nothing here
		/// reads the history item.
		/// </summary>
		private void SetInfo()
		{
			this.mPlayerText.text = "我dsankdjlsndjksahcxznnfosia";
			this.mTypeText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_TIPE) + LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORY_4Kf);
			this.mBetText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_BET) + StringUtils.FormatBalanceStr(20181123);
			this.mScoreText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_SCORE) + StringUtils.FormatBalanceStr(2200);
			this.mDateText.text = LMMonoSingleton<LocManager>.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_DATE) + "8102/9/28";
			// Resizes the player label's width to fit its text while keeping its height.
			this.mPlayerText.GetComponent<RectTransform>().sizeDelta = new Vector2(mPlayerText.preferredWidth, mPlayerText.GetComponent<RectTransform>().sizeDelta.y);
		}

		private void OnDestroy()
		{
			mCardSprite = null;
			mCardImage = null;
			mCardList = null;
		}
	}
}
