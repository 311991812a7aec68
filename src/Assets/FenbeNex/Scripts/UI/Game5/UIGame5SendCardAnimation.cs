using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The dominoes dealt to a seat: the backs fly from the dealer to the hand; the last one turns to show its face.
    public class UIGame5SendCardAnimation : MonoBehaviour
    {
        [SerializeField]
        private Image[] mSendCards;
        [SerializeField]
        private Image mLastCard;
        [SerializeField]
        private Image mLastCardFace;

        private Vector3 mStartPos;

        public void SetStartPos(Vector3 pos)
        {
            mStartPos = pos;
        }

        public void HideSendCard()
        {
            for (int i = 0; i < mSendCards.Length; i++)
            {
                mSendCards[i].gameObject.SetActive(false);
            }
            mLastCard.gameObject.SetActive(false);
            mLastCardFace.gameObject.SetActive(false);
        }

        // The last domino: its back flips over to the face.
        public void ChangeCardAndShowLast()
        {
            mLastCard.gameObject.SetActive(true);
            mLastCardFace.gameObject.SetActive(false);
            mLastCard.transform.localPosition = mStartPos;
            mLastCard.transform.DOScale(new Vector3(0f, 1f, 1f), 0.2f).OnComplete(RealChangeCardAndShowLast);
        }

        public void RealChangeCardAndShowLast()
        {
            mLastCard.gameObject.SetActive(false);
            mLastCard.transform.localScale = Vector3.one;
            mLastCardFace.gameObject.SetActive(true);
        }
    }
}
