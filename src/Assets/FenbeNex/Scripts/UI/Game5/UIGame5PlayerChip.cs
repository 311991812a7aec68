/*
 * The chip's resting local position is saved once on first use and the chip returns there after
 * every reset or fly-out. Init and ClearInfo reset the amount and hide both the chip and the mark.
 * PlayMoveAnim shows a bet and can fly the chip from local zero to its rest spot.
 * SetPaoAniCallBack flies the chip out and runs the callback when the move ends, or at once if
 * nothing is played. SetFinallyMoney sets the end state. The bet mark is chosen from mOpSprites by
 * the Op's integer value.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // A player's bet in front of the seat: the chip with its amount and the bet's mark (check, call, raise, fold ...);
    // it flies in from the player and, at the end, to the pot or back with the player's winnings.
    public class UIGame5PlayerChip : MonoBehaviour
    {
        public enum enFinallyType
        {
            Win,
            Lose,
            Draw,
        }

        public delegate void SetPaoTypeCallBack();

        [SerializeField]
        private GameObject mChipObj;
        [SerializeField]
        private Text mChipText;
        [SerializeField]
        private Image mOpImage;
        [SerializeField]
        private Sprite[] mOpSprites;
        [SerializeField]
        private Transform mFivePosition;
        [SerializeField]
        private Transform mSevenPosition;

        private Vector3 mOriginPos;
        private bool mHaveOrigin;
        private long mChips;

        private void SaveOrigin()
        {
            // Only the first call records the position; later calls keep it even if the chip has
            // moved since.
            if (!mHaveOrigin)
            {
                mOriginPos = mChipObj.transform.localPosition;
                mHaveOrigin = true;
            }
        }

        public void Init(bool show)
        {
            SaveOrigin();
            mChips = 0L;
            mChipObj.transform.localPosition = mOriginPos;
            mChipObj.SetActive(false);
            mOpImage.gameObject.SetActive(false);
            gameObject.SetActive(show);
        }

        public void ClearInfo()
        {
            // Keeps the current visibility while resetting everything else.
            Init(gameObject.activeSelf);
        }

        // The chip spot of a 5 or 7 seat table.
        public void Replay(int roomCount)
        {
            // Any count other than 7 uses the five-seat spot; a missing target leaves the position
            // unchanged.
            Transform target = roomCount == 7 ? mSevenPosition : mFivePosition;
            if (target != null)
            {
                transform.position = target.position;
            }
        }

        public void PlayMoveAnim(Op op, long chips, bool flyIn)
        {
            SaveOrigin();
            mChips = chips;
            mChipText.text = StringUtils.FormatBalanceStr(chips);
            // With zero chips the chip is hidden, but the bet mark is still set below.
            mChipObj.SetActive(chips > 0);
            SetPaoAniState(op);
            if (flyIn && chips > 0)
            {
                // Starts at local zero and tweens over 0.3 s to the saved rest spot.
                mChipObj.transform.localPosition = Vector3.zero;
                mChipObj.transform.DOLocalMove(mOriginPos, 0.3f);
            }
        }

        public void SetPaoAni(int index)
        {
            SetPaoAniState((Op)index);
        }

        public void SetPaoAni(Op op, long chips, bool flyIn)
        {
            PlayMoveAnim(op, chips, flyIn);
        }

        public void SetPaoAniState(Op op)
        {
            int index = (int)op;
            // An Op value outside the sprite array hides the mark instead of indexing past the
            // array.
            bool show = mOpSprites != null && index >= 0 && index < mOpSprites.Length;
            mOpImage.gameObject.SetActive(show);
            if (show)
            {
                mOpImage.sprite = mOpSprites[index];
            }
        }

        // The bet flies to the pot (toPot) or the chips fly back to the player, then callBack.
        public void SetPaoAniCallBack(bool toPlayer, long chips, SetPaoTypeCallBack callBack, bool play)
        {
            SaveOrigin();
            if (chips > 0)
            {
                mChipText.text = StringUtils.FormatBalanceStr(chips);
            }
            if (!play)
            {
                mChipObj.SetActive(false);
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            mChipObj.SetActive(true);
            // Toward the player the target is local zero; toward the pot it is the rest spot
            // pushed out as far again. Example: an origin of (50, 20, 0) gives (100, 40, 0).
            Vector3 target = toPlayer ? Vector3.zero : mOriginPos + (mOriginPos - Vector3.zero);
            mChipObj.transform.DOLocalMove(target, 0.4f).OnComplete(delegate
            {
                mChipObj.SetActive(false);
                // Put back at the rest spot so the next bet starts from there.
                mChipObj.transform.localPosition = mOriginPos;
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        public void DropPaoAnim()
        {
            // Flies the chip out only if it is currently shown, otherwise just hides it; passing 0
            // chips leaves the amount text unchanged.
            SetPaoAniCallBack(false, 0L, null, mChipObj.activeSelf);
            mOpImage.gameObject.SetActive(false);
        }

        // The chips left at the end: a win shows the amount, else the bet is gone.
        public void SetFinallyMoney(bool show, long money, enFinallyType type, bool ignoreImg)
        {
            // Example: show false with Win and money 200 keeps the chip visible with 200, while
            // Lose with show false hides it.
            mChipObj.SetActive(show || type == enFinallyType.Win && money > 0);
            if (money > 0)
            {
                mChipText.text = StringUtils.FormatBalanceStr(money);
            }
            if (!ignoreImg)
            {
                mOpImage.gameObject.SetActive(false);
            }
        }
    }
}
