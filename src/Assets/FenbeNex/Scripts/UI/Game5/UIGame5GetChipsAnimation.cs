/*
 * Shows a chip amount flying from a target position back to the image's starting point, using a
 * DOTween move that lasts 1.5 seconds, and then passes a second amount to the player's view. Both
 * public methods first put this object under mFather if needed, cache the image's first position,
 * set and resize the text, and then start the tween. mPlayerId holds the id from the most recent
 * call, which the completion callback checks before it updates the player.
 */
using FenbeNex;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Game5
{
    public class UIGame5GetChipsAnimation : MonoBehaviour
    {
        [SerializeField] private Transform mFather;
        [SerializeField] private Transform mTargetTrans;
        [SerializeField] private Image mRootImage;
        [SerializeField] private Text mChipsText;
        [SerializeField] private Text mRealChipsText;

        private string mPlayerId=string.Empty;

        /// <summary>
        /// Vector3.zero means "not yet captured", so an image that really sits at world origin is
        /// captured again on each call.
        /// </summary>
        private Vector3 mInitPos = Vector3.zero;

        void Start()
        {

        }
        /// <summary>
        /// 这注飞入得玩家id
        /// </summary>
        /// <param name="data">数额</param>
        /// <param name="userId">玩家Id</param>
        public void Play(long data,long returnData,UIGame5PlayerPoker userId)
        {

            mPlayerId= userId.GetDBID();
            if (!transform.IsChildOf(mFather))
            {
                transform.SetParent(mFather);
             }
            if (mInitPos == Vector3.zero)
            {
                mInitPos = mRootImage.transform.position;
            }

            mRootImage.transform.position = mTargetTrans.position;
            mChipsText.text = StringUtils.FormatBalanceStr(data);
            // Must follow the text assignment, since preferredWidth is measured from the new
            // string.
            UpdateRectTranformWidth();
            mRootImage.gameObject.SetActive(true);
            mRootImage.rectTransform.DOMove(mInitPos, 1.5f).SetEase(Ease.OutQuad)
              .OnComplete(
              () =>
              {
                    mRootImage.gameObject.SetActive(false);
                    mRootImage.transform.position = mInitPos;
                  // If a later call for another player has replaced mPlayerId, this earlier tween
                  // finishes without updating its player.
                  if (userId.GetDBID() == this.mPlayerId)
                    {
                        userId.SetLastNum(returnData, false);
                    }
              }
              );
        }

        private void OnDestroy()
        {
            mTargetTrans = null;
            mRootImage = null;
            mChipsText = null;
        }

        private void UpdateRectTranformWidth()
        {
            // Width becomes the text's preferred width plus one (42 gives 43) and the height is
            // kept.
            mChipsText.GetComponent<RectTransform>().sizeDelta =
                new Vector2(mChipsText.preferredWidth+1f, mChipsText.GetComponent<RectTransform>().sizeDelta.y);
        }

        /// <summary>
        /// 这注飞入得玩家id
        /// </summary>
        /// <param name="data">数额</param>
        /// <param name="userId">玩家Id</param>
        public void PlayGetChips(long data, long returnData, UIGame5PlayerPoker userId)
        {
            // Follows the same steps as Play, including the id check on completion.
            mPlayerId = userId.GetDBID();
            if (!transform.IsChildOf(mFather))
            {
                transform.SetParent(mFather);
            }
            if (mInitPos == Vector3.zero)
            {
                mInitPos = mRootImage.transform.position;
            }

            mRootImage.transform.position = mTargetTrans.position;
            mChipsText.text = StringUtils.FormatBalanceStr(data);
            UpdateRectTranformWidth();
            mRootImage.gameObject.SetActive(true);
            mRootImage.rectTransform.DOMove(mInitPos, 1.5f).SetEase(Ease.OutQuad)
                .OnComplete(
                () =>
                {
                    mRootImage.gameObject.SetActive(false);
                    mRootImage.transform.position = mInitPos;
                    if (userId.GetDBID() == this.mPlayerId)
                    {
                        userId.SetLastNum(returnData, false);
                    }
                }
            );
        }
    }
}
