/*
 * Shows the detail panel of one hand of the bet history. Init wires the close button to hide the
 * panel and starts it hidden. Clear destroys the rows of the previous hand, sets the game name and
 * hand number, blanks the ball and shows the panel. Reflash then writes the ball and adds one row
 * per bet from mItemPrefab, so Clear must run before it, or rows from the earlier hand stay.
 */
using RouletteProto;
using UnityEngine;
using UnityEngine.UI;

namespace Game12
{
    /// <summary>
    /// The detail of one hand of the bet history (roulette tables): its game, the ball, and each bet with its win.
    /// </summary>
    public class UIGame12DataHistroyItem : MonoBehaviour
    {
        [SerializeField]
        private Text mTitleText;
        [SerializeField]
        private Text mPeriodeText;
        [SerializeField]
        private Text mBallText;
        [SerializeField]
        private GameObject mContent;
        [SerializeField]
        private GameObject mItemPrefab;
        [SerializeField]
        private Button mCloseButton;

        public void Init()
        {
            mCloseButton.onClick.AddListener(() => gameObject.SetActive(false));
            gameObject.SetActive(false);
        }

        /// <summary>Opens the detail of hand `periode` of `gameName`, empty until its bets come.</summary>
        public void Clear(int periode, string gameName)
        {
            for (int i = 0; i < mContent.transform.childCount; i++)
            {
                // Unity's Destroy takes effect only at the end of the frame, so childCount stays
                // the same during the loop and the loop still reaches every child.
                GameObject.Destroy(mContent.transform.GetChild(i).gameObject);
            }
            mTitleText.text = gameName;
            mPeriodeText.text = periode.ToString();
            mBallText.text = string.Empty;
            gameObject.SetActive(true);
        }

        public void Reflash(oneBet[] betLists, int ball, string gameId)
        {
            // E.g. ball 50 shows 0 and ball 17 shows 17.
            mBallText.text = (ball % 50).ToString();   // the 50-ball table's 50 is its 0, as its result shows it
            foreach (oneBet bet in betLists)
            {
                GameObject item = GameObject.Instantiate(mItemPrefab, mContent.transform);
                item.SetActive(true);
                Text[] texts = item.GetComponentsInChildren<Text>();
                // A row whose prefab has fewer than three Text components stays active, with its
                // texts unset.
                if (texts.Length < 3)
                {
                    continue;
                }
                // The localized bet type name, then betStart after a space.
                texts[0].text = LMMonoSingleton<LocManager>.GetInstance().GetText(BetTypeKey(bet.betType)) + " " + bet.betStart;
                texts[1].text = StringUtils.FormatBalanceStr(bet.betCount);
                texts[2].text = StringUtils.FormatBalanceStr(bet.winJetton);
            }
        }

        /// <summary>
        /// Every enOdds value not listed here, straight bets included, maps to the straight-single
        /// key.
        /// </summary>
        private static LocKey BetTypeKey(enOdds type)
        {
            switch (type)
            {
                case enOdds.enOdds_redBlack: return LocKey.KEY_GAME7_PAYOUT_TYPE_REDBLACK;
                case enOdds.enOdds_smallBig: return LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLBIG;
                case enOdds.enOdds_evenOdd: return LocKey.KEY_GAME7_PAYOUT_TYPE_EVENODD;
                case enOdds.enOdds_dozen: return LocKey.KEY_GAME7_PAYOUT_TYPE_DOZEN;
                case enOdds.enOdds_2to1: return LocKey.KEY_GAME7_PAYOUT_TYPE_COLUMN;
                case enOdds.enOdds_head: return LocKey.KEY_GAME7_PAYOUT_TYPE_HEAD;
                case enOdds.enOdds_bigEvenOdd: return LocKey.KEY_GAME7_PAYOUT_TYPE_BIGEVENODD;
                case enOdds.enOdds_smallEvenOdd: return LocKey.KEY_GAME7_PAYOUT_TYPE_SMALLEVENODD;
                default: return LocKey.KEY_GAME7_PAYOUT_TYPE_STRAIGHTSINGLE;
            }
        }

        private void OnDestroy()
        {
            if (mCloseButton != null)
            {
                // Removes the close listener that Init added.
                mCloseButton.onClick.RemoveAllListeners();
            }
        }
    }
}
