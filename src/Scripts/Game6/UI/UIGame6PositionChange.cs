/*
 * Switches a slot-machine style UI between landscape and portrait layouts. It tweens named
 * children of this object toward matching reference transforms. A button click toggles the mode,
 * and UIPositionChange does the work: it stops running tweens, picks mHorizontalTf or mVerticalTf
 * as the reference root, then walks the Top, Mid and Down sections. Each section reads a fixed
 * child of that root and pairs its children by index with paths under this object. Every tweener
 * goes into tweenerLst so that a later switch or re-enable can complete them at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game6
{
    public class UIGame6PositionChange : LMMonoSingleton<UIGame6PositionChange>
    {
        /// <summary>
        /// Signature of onWhirlEvent, which is raised after each real layout switch.
        /// </summary>
        public delegate void HandleUIWhirlDelegate();

        public enum enPositionType
        {
            HorizontalScreen=0,//横屏模式
            VerticalScreen=1,//竖屏模式
        }
        #region param
        //按钮点击之后两段文字的位置
        const int FIRST_JACKPOT_TEXT_POSITION_X = -156;
        const int FIRST_JACKPOT_TEXT_POSITION_Y = 95;

        const float TIME_DOTWEEN = 0.5f;

        [SerializeField]
        Button mChangeButton;
        [SerializeField]
        Transform mHorizontalTf;//横屏选项
        [SerializeField]
        Transform mVerticalTf;//竖屏选项
        public HandleUIWhirlDelegate onWhirlEvent;

        //当前的位置类型
        enPositionType curPositionType = enPositionType.HorizontalScreen;
        
        //下方的位置设置
        private void UIDownPositionChange(Transform childDownTf)
        {
            // The Down targets sit under the reference root's child 2. Their child order must
            // match the paths below, from index 0 for DoubleButton to index 7 for GameButton.
            Transform targetChild= childDownTf.GetChild(2);
            DoPositionChange("Down/DoubleButton", targetChild.GetChild(0));
            DoPositionChange("Down/CoinButton", targetChild.GetChild(1));
            DoPositionChange("Down/DownBar/DownBg", targetChild.GetChild(2));
            DoPositionChange("Down/DownBar/RoomIdText", targetChild.GetChild(3));
            DoPositionChange("Down/DownBar/PlayerNameText", targetChild.GetChild(4));
            DoPositionChange("Down/DownBar/CashText", targetChild.GetChild(5));
            DoPositionChange("Down/DownBar/RoomUniqueIdText", targetChild.GetChild(6));
            DoPositionChange("Down/GameButton", targetChild.GetChild(7));
        }

        //点击切换横竖屏的话
        private void HandleChangeButtonClick()
        {
            if (curPositionType == enPositionType.HorizontalScreen)//当前是横屏模式，那么就转化竖屏
            {
                UIPositionChange(enPositionType.VerticalScreen);
            }
            else//否则如果当前就是竖屏的话就直接转换为横屏
            {
                UIPositionChange(enPositionType.HorizontalScreen);
            }
        }

        //正常情况直接用的DOTween进行移动的
        private void DoPositionChange(string pathStr, Transform targetTf) {
            // A path that is not found is skipped silently, so renaming a scene object just leaves
            // it unmoved.
            Transform curTestTf = transform.Find(pathStr);
            if (curTestTf == null)
            {
                return;
            }
            // Position and rotation are tweened in world space over TIME_DOTWEEN. Each OnComplete
            // snaps the value exactly onto the target, and this also runs when StopTween completes
            // the tween early.
            tweenerLst.Add(curTestTf.DOMove(targetTf.position, TIME_DOTWEEN).OnComplete(delegate {
                curTestTf.position = targetTf.position;
            }));//设置位置到特点位置然后通过tween回调修改位置
            tweenerLst.Add(curTestTf.DORotate(targetTf.rotation.eulerAngles, TIME_DOTWEEN).OnComplete(delegate {
                curTestTf.rotation = targetTf.rotation;
            }));//同理，修改rotation
            //如果是UI的话，就要修改RectTransform，否则都不能正常显示
            curTestTf.GetComponent<RectTransform>().sizeDelta = targetTf.GetComponent<RectTransform>().sizeDelta;
            //同理还要修改比例，比不修改这个的话图片能正常加载但是会显示的大小不正确
            curTestTf.localScale = targetTf.localScale;
        }

        /// <summary>
        /// A local-space variant used for the jackpot rows, which are placed by computed offsets
        /// rather than by reference transforms.
        /// </summary>
        private void DoLocalPositionChange(Transform target,Vector3 targetPosition) {
            tweenerLst.Add(target.DOLocalMove(targetPosition, TIME_DOTWEEN).OnComplete(delegate {
                target.localPosition = targetPosition;
            }));//设置位置到特点位置然后通过tween回调修改位置
        }

        //切换位置的时候也要执行这个操作，按照ui的从上到下的顺序来进行遍历在执行操作
        public void UIPositionChange(enPositionType type)
        {
            // A repeated type does nothing: tweens are not stopped and no event is raised.
            if (type == curPositionType) {
                return;
            }
            // Completes the previous switch first, so objects land on the old targets before the
            // new tweens start from there.
            StopTween();
            Transform target =null;
            curPositionType = type;
            switch (type)
            {
                case enPositionType.HorizontalScreen://横屏
                    target = mHorizontalTf;
                    break;
                case enPositionType.VerticalScreen://竖屏
                    target = mVerticalTf;
                    break;
                // Only reachable if an out-of-range int is cast to the enum. It falls back to the
                // landscape reference.
                default://报错
                    target = mHorizontalTf;
                    Debug.LogError("positon change error! cur position tye is " + type);
                    break;
            }
            UITopPositionChange(target);

            UIMidPositionChange(target);

            UIDownPositionChange(target);
            //如果有改变结束的话就在这里调用事件
            if (onWhirlEvent != null) {
                onWhirlEvent();
            }
        }

        private void UIMidPositionChange(Transform childMidTf)
        {
            // The Mid targets sit under the reference root's child 1.
            Transform targetChild = childMidTf.GetChild(1);
            //首先老虎机窗体
            DoPositionChange("Mid/BetAndJackpotText/BetText", targetChild.GetChild(0));
            DoPositionChange("Mid/BetAndJackpotText/JackpotText", targetChild.GetChild(1));
            // Runs after curPositionType was updated, so it lays the rows out for the new mode.
            ResetJackpotTextColumn();
            DoPositionChange("Mid/Center", targetChild.GetChild(2));
        }


        //重新设置该UI中Jackpot文字滚动的部分的每一项的位置，关键点是学乏最初始的一项的偏移，其他顺位靠后的直接使用该偏移数值在进行一个偏移
        //横版是在后面插入，而竖版是竖着插入，这里直接使用两个Y轴保证同样的效果
        private void ResetJackpotTextColumn()
        {
            Transform targetTf = transform.Find("Mid/BetAndJackpotText/JackpotText");
            // The size of child 0 is the row step. Children 5 to 9 are repositioned and 0 to 4 are
            // left alone, so at least ten children are needed.
            Vector2 oldVt = targetTf.GetChild(0).GetComponent<RectTransform>().sizeDelta;//初始的文字大小，后续做偏移用
            Vector3 firstPs;
            //横版的时候往后插入，所以y轴不变
            if (curPositionType == enPositionType.VerticalScreen)
            {
                // Example with a row size of (100, 30). Portrait gives a first position of (-156,
                // 95 - 150) = (-156, -55). Landscape gives (-156 + 100, 95) = (-56, 95).
                firstPs = new Vector3(FIRST_JACKPOT_TEXT_POSITION_X, FIRST_JACKPOT_TEXT_POSITION_Y - (oldVt.y * 5));
            }
            else {
                firstPs = new Vector3(FIRST_JACKPOT_TEXT_POSITION_X + oldVt.x, FIRST_JACKPOT_TEXT_POSITION_Y );
            }
            DoLocalPositionChange(targetTf.GetChild(5), firstPs);
            //后面的数字的偏移都是固定值
            for (int i = 6; i < 10; i++)
            {
                int index = i;
                // Each later row drops one step below the first. With a step of 30, child 6 goes
                // 30 lower and child 9 goes 120 lower.
                DoLocalPositionChange(targetTf.GetChild(index), firstPs - new Vector3(0, oldVt.y * (index - 5)));
            }
        }



        private void UITopPositionChange(Transform childTopTf)
        {
            // The Top targets sit under the reference root's child 0.
            Transform targetChild = childTopTf.GetChild(0);
            DoPositionChange("Top", targetChild.GetChild(0));
            DoPositionChange("Top/Broadcast/Icon", targetChild.GetChild(1));
        }



        #endregion

        #region mono function
        private List<Tweener> tweenerLst = new List<Tweener>();
        private void StopTween() {
            if (tweenerLst.Count > 0)
            {
                for (int i = 0; i < tweenerLst.Count; i++)
                {
                    // Kill(true) completes each tween before killing it, which runs its OnComplete
                    // snap, and the list is then cleared.
                    tweenerLst[i].Kill(true);
                }
                tweenerLst.Clear();
            }
        }
        #endregion
        private void OnDestroy()
        {
            mChangeButton = null;
            mHorizontalTf = null;
            mVerticalTf = null;
            onWhirlEvent = null;
        }
        private void OnDisable()
        {
            // Pairs with the AddListener in OnEnable, so the handler is never registered twice.
            mChangeButton.onClick.RemoveListener(HandleChangeButtonClick);
        }
        
        private void Start()
        {
        }
        private void OnEnable()
        {
            mChangeButton.onClick.AddListener(HandleChangeButtonClick);
            // Any tweens left from before the disable jump straight to their ends.
            StopTween();
        }
        public enPositionType CurPositionType { get { return curPositionType; } }
        public float DotweenTime { get { return TIME_DOTWEEN; } }
    }
}
