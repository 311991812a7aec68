/*
 * Moves a set of UI RectTransforms between a landscape and a portrait layout. Each TFData entry
 * pairs a target with two reference transforms and two sprites, where slot 0 is horizontal and
 * slot 1 is vertical. InitWhirl snaps every target into place at once, while ChangeWhirl and the
 * test button animate the move through DoWhirl. CurSceneStaus is the shared state that picks the
 * slot, and DoWhirl kills the previous tweens before it starts new ones.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


namespace Game7
{

    public class UIGame7WhirlManager : MonoBehaviour
    {
        [SerializeField] private Button mTextButton;
        /// <summary>
        /// Read at (int)tableType and (int)tableType + 1, so tableType 2 uses sprites 2 and 3; the
        /// array needs one slot past the largest type value.
        /// </summary>
        [SerializeField] private Sprite[] mTableImg;

        private enSceneStatus CurSceneStaus;
        [Tooltip("将要旋转的对象和它对应的位置存在这里面")]
        [SerializeField] private System.Collections.Generic.List<TFData> mTargetWhirl = new System.Collections.Generic.List<TFData>() { new TFData() };
        /// <summary>
        /// Holds the tweens from the latest DoWhirl so the next switch can kill them first.
        /// </summary>
        private System.Collections.Generic.List<Tweener> TweenerLst = new System.Collections.Generic.List<Tweener>();


        private float WhirlTime = 0.5f;

        private void Start()
        {

            if (mTextButton)
                mTextButton.onClick.AddListener(TestClick);
        }
        public void InitWhirl(enTableType tableType, enSceneStatus status)
        {
            // Entry 2 takes its horizontal sprite from the table-type slot, and entry 11 takes its
            // vertical sprite from the next slot.
            mTargetWhirl[2].hengShuImg[0] = mTableImg[(int)tableType];
            mTargetWhirl[11].hengShuImg[1] = mTableImg[(int)tableType + 1];

            CurSceneStaus = status;

            // Horizontal maps to slot 0, and every other status maps to slot 1.
            int iIndex = CurSceneStaus == enSceneStatus.HorizontalScreen ? 0 : 1;



            for (int i = 0; i < mTargetWhirl.Count; i++)
            {

                if (mTargetWhirl[i].TargetTf)
                {
                    int index = i;
                    //如果能在同一个位置上的话
                    if (mTargetWhirl[i].hengShuTf[iIndex])
                    {                       
         
                        mTargetWhirl[index].TargetTf.position = mTargetWhirl[index].hengShuTf[iIndex].position;
                        mTargetWhirl[index].TargetTf.localScale = mTargetWhirl[index].hengShuTf[iIndex].localScale;
                        mTargetWhirl[index].TargetTf.eulerAngles = mTargetWhirl[index].hengShuTf[iIndex].eulerAngles;
                        mTargetWhirl[i].TargetTf.sizeDelta = mTargetWhirl[i].hengShuTf[iIndex].sizeDelta;
                    }
                    else//如果不存在，将对应的隐藏
                    {
                        // A scale of (1, 0, 0) flattens the target to nothing without disabling
                        // it.
                        mTargetWhirl[i].TargetTf.localScale = new Vector3(1, 0);
                    }
                    //切换图片
                    if (mTargetWhirl[i].hengShuImg[iIndex] != null)
                    {
                        // The sprite goes to the first Image found on the target or its children.
                        // A null sprite entry leaves the current sprite in place.
                        mTargetWhirl[i].TargetTf.GetComponentInChildren<Image>().sprite = mTargetWhirl[i].hengShuImg[iIndex];
                    }
                }
            }
        }
        private void StopAllTween()
        {
            if (TweenerLst != null)
            {
                for (int i = 0; i < TweenerLst.Count; i++)
                {
                    if (TweenerLst[i] != null)
                    {
                        // Kill(true) completes the tween before killing it, so an interrupted
                        // switch jumps to its end values instead of freezing midway.
                        TweenerLst[i].Kill(true);
                    }
                }
                TweenerLst.Clear();
            }
        }

        void TestClick()
        {
      
            // Flips between the two statuses on every click.
            CurSceneStaus = CurSceneStaus == enSceneStatus.HorizontalScreen ? enSceneStatus.VerticalScreen : enSceneStatus.HorizontalScreen;

            DoWhirl();
        }

        public bool ChangeWhirl(enSceneStatus status)
        {
            // If the status is already current, the method returns false without tweening, so
            // repeated calls don't restart the animation.
            if (status != CurSceneStaus)
            {
                CurSceneStaus = status;
                DoWhirl();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 旋转（横竖屏之间的切换）
        /// </summary>
        private void DoWhirl(float duration = -1)
        {
            duration = duration == -1 ? WhirlTime : duration;
            StopAllTween();

            int iIndex = CurSceneStaus == enSceneStatus.HorizontalScreen ? 0 : 1;



            for (int i = 0; i < mTargetWhirl.Count; i++)
            {

                if (mTargetWhirl[i].TargetTf)
                {
                    // Each closure captures this per-iteration copy. Capturing the shared loop
                    // variable would point every closure at the last entry.
                    int index = i;
                    //如果能在同一个位置上的话
                    if (mTargetWhirl[i].hengShuTf[iIndex])
                    {

                        //动效
                        TweenerLst.Add(mTargetWhirl[i].TargetTf.DOMove(mTargetWhirl[index].hengShuTf[iIndex].position, WhirlTime, true).OnComplete(() =>
                        {
                            mTargetWhirl[index].TargetTf.position = mTargetWhirl[index].hengShuTf[iIndex].position;
                        }));
                        TweenerLst.Add(mTargetWhirl[i].TargetTf.DOScale(mTargetWhirl[i].hengShuTf[iIndex].localScale, WhirlTime).OnComplete(() =>
                        {
                            mTargetWhirl[index].TargetTf.localScale = mTargetWhirl[index].hengShuTf[iIndex].localScale;
                        }));
                        TweenerLst.Add(mTargetWhirl[i].TargetTf.DORotate(mTargetWhirl[i].hengShuTf[iIndex].eulerAngles, WhirlTime).OnComplete(() =>
                        {
                            mTargetWhirl[index].TargetTf.eulerAngles = mTargetWhirl[index].hengShuTf[iIndex].eulerAngles;
                        }));
                        // Size isn't tweened; it changes at once when the switch starts.
                        mTargetWhirl[i].TargetTf.sizeDelta = mTargetWhirl[i].hengShuTf[iIndex].sizeDelta;

                    }
                    else//如果不存在，将对应的隐藏
                    {
                        mTargetWhirl[i].TargetTf.localScale = new Vector3(1, 0);
                    }
                    //切换图片
                    if (mTargetWhirl[i].hengShuImg[iIndex] != null)
                    {
                        mTargetWhirl[i].TargetTf.GetComponentInChildren<Image>().sprite = mTargetWhirl[i].hengShuImg[iIndex];
                    }
                }
            }

        }

        private void OnDestroy()
        {

            if (mTextButton)
                mTextButton.onClick.RemoveListener(TestClick);
            // The references are dropped after the listener is removed. StopAllTween checks
            // TweenerLst for null, so it can still be called after this.
            mTextButton = null;
            mTableImg = null;
            mTargetWhirl = null;
            TweenerLst = null;
        }

        public enSceneStatus GetCurScenceStatus()
        {
            return CurSceneStaus;
        }


    }

    /// <summary>
    /// Holds one animated target with its per-orientation reference transform and sprite.
    /// </summary>
    [System.Serializable]
    public class TFData
    {
        [Tooltip("将被控制选择的对象")]
        public RectTransform TargetTf;
        [Tooltip("数组存值顺序为：【0】横屏 【1】竖屏")]
        public RectTransform[] hengShuTf = new RectTransform[2];
        [Tooltip("旋转对象显示的图片")]
        public Sprite[] hengShuImg = new Sprite[2];
    }

}
