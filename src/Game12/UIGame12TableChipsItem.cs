using UnityEngine;
using UnityEngine.UI;

namespace Game12
{
    /// <summary>
    /// The betting cloth of game 12: one button per spot (see UIGame12Root.SendBet), each with a "Chip" image and its
    /// "Chip/Text" amount, and the highlight of the winning spot.
    /// </summary>
    public class UIGame12TableChipsItem : MonoBehaviour
    {
        public delegate void OnClickDelegate(int spot);

        public OnClickDelegate onTableClickEvent;

        [SerializeField]
        private Button[] mSpotButtons;

        [SerializeField]
        private RectTransform mHorizontalRect;

        [SerializeField]
        private RectTransform mVerticalRect;

        [SerializeField]
        private GameObject mWinHighLight;

        private bool mCanBet;

        public void Init()
        {
            for (int i = 0; i < mSpotButtons.Length; i++)
            {
                // Copy the index so each listener keeps its own spot. Capturing i would hand every
                // button the value i has after the loop ends.
                int spot = i;
                // Clearing first means a second Init still fires OnSpotClick only once per click.
                mSpotButtons[i].onClick.RemoveAllListeners();
                mSpotButtons[i].onClick.AddListener(() => OnSpotClick(spot));
            }
        }

        private void OnSpotClick(int spot)
        {
            // Clicks are dropped while betting is closed or when no handler is attached.
            if (mCanBet && onTableClickEvent != null)
            {
                onTableClickEvent(spot);
            }
        }

        /// <summary>
        /// Shows the bet on a spot: my bet, my extra bet and the others' bet; the chip sprite follows the amount.
        /// </summary>
        public void SetSpotBet(int spot, long myBet, long extraBet, long othersBet, bool isError)
        {
            // A spot outside the button range is ignored instead of throwing.
            if (spot < 0 || spot >= mSpotButtons.Length)
            {
                return;
            }
            Transform chip = mSpotButtons[spot].transform.Find("Chip");
            // Negative amounts count as zero. For example, myBet -5, extraBet 30 and othersBet 20
            // give mine 30 and all 50.
            long mine = (myBet > 0 ? myBet : 0) + (extraBet > 0 ? extraBet : 0);
            long all = mine + (othersBet > 0 ? othersBet : 0);
            // With isError the chip shows even at a zero total, so the error sprite is visible.
            chip.gameObject.SetActive(all > 0 || isError);
            Image image = chip.GetComponent<Image>();
            // The sprite choice gets the raw myBet and extraBet, not the clamped sums.
            image.sprite = GetComponentInParent<UIGame12TableChips>().GetChipSprite(myBet, extraBet, image, isError);
            chip.Find("Text").GetComponent<Text>().text = StringUtils.FormatBalanceStr(all);
        }

        /// <summary>
        /// Clears the chips of every spot.
        /// </summary>
        public void ClearChips()
        {
            for (int i = 0; i < mSpotButtons.Length; i++)
            {
                mSpotButtons[i].transform.Find("Chip").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Turns the chips to face the player on the tilted (3D) table, or back.
        /// </summary>
        public void TurnChips(bool is3D)
        {
            // On the 3D table each chip takes the opposite of the table's x tilt. A tilt of 30
            // gives the chip -30 about x.
            Quaternion rotation = is3D ? Quaternion.Euler(-TableTiltConfig.TableRotationH.x, 0f, 0f) : Quaternion.identity;
            for (int i = 0; i < mSpotButtons.Length; i++)
            {
                mSpotButtons[i].transform.Find("Chip").localRotation = rotation;
            }
        }

        public RectTransform GetHorizontalRect()
        {
            return mHorizontalRect;
        }

        public RectTransform GetVerticalRect()
        {
            return mVerticalRect;
        }

        /// <summary>
        /// Opens or closes the spots for betting.
        /// </summary>
        public void SetCanBet(bool canBet)
        {
            mCanBet = canBet;
        }

        /// <summary>
        /// Shows (or hides) the highlight on the winning spot.
        /// </summary>
        public void ShowWinHighLight(int spot, bool show)
        {
            if (spot < 0 || spot >= mSpotButtons.Length)
            {
                return;
            }
            // The highlight moves to the spot even when show is false.
            mWinHighLight.transform.position = mSpotButtons[spot].transform.position;
            mWinHighLight.SetActive(show);
        }

        /// <summary>
        /// Hides the highlight.
        /// </summary>
        public void HideWinHighLight()
        {
            mWinHighLight.SetActive(false);
        }

        /// <summary>
        /// The result came: no more bets, the highlight goes.
        /// </summary>
        public void StopBet()
        {
            mCanBet = false;
            HideWinHighLight();
        }

        /// <summary>
        /// A fresh cloth: no chips, no highlight.
        /// </summary>
        public void ResetCloth()
        {
            ClearChips();
            HideWinHighLight();
        }
    }
}
