/*
 * Runs the betting table in this game's UI. It connects one UIGame12TableChipsItem to bet sending
 * on UIGame12Root and passes bet, highlight, clear, stop and input calls on to it. It also tilts
 * the table's horizontal and vertical layers with DOTween and picks chip sprites from bet totals.
 * Init, or baoo, which runs the same steps, must run before the forwarding methods, because each
 * of them uses CurTableChipsItem without a null check. A tilt first kills the tweens stored in
 * four three-slot arrays and then sets or tweens each layer, so stored tweens stop before new ones
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using Game12;
using DG.Tweening;

namespace Game12
{
    public class UIGame12TableChips : MonoBehaviour
    {
        /// <summary>
        /// Serialized table item that Init copies into CurTableChipsItem; it then receives the
        /// click callback and every forwarded call.
        /// </summary>
        [SerializeField]
        private UIGame12TableChipsItem mTableChipsItem;
        [SerializeField]
        private RectTransform mTableImgH;
        [SerializeField]
        private RectTransform mTableImgV;
        [SerializeField]
        private RectTransform mTableTextH;
        [SerializeField]
        private RectTransform mTableTextV;
        /// <summary>
        /// Chip sprites indexed by chip-value band; the last entry is also returned for totals
        /// below the smallest chip value and when the current chip is not among the checked values.
        /// </summary>
        [SerializeField]
        private Sprite[] mChipsSprite;
        /// <summary>
        /// Returned whenever a sprite is requested with isError set, before any chip value is read.
        /// </summary>
        [SerializeField]
        private Sprite mErrorBetSprite;

        /// <summary>
        /// Assigned only by Init or baoo, so it stays null until one of them runs with
        /// mTableChipsItem set.
        /// </summary>
        private UIGame12TableChipsItem CurTableChipsItem; // 桌布

        /// <summary>
        /// Each array has three slots filled by SetTableTransform: move in slot 0, rotate in slot
        /// 1, scale in slot 2. The Chips arrays hold tweens of the table item's own horizontal and
        /// vertical rects.
        /// </summary>
        Tweener[] TableTweenersH = new Tweener[3];
        Tweener[] TableTweenersV = new Tweener[3];
        Tweener[] TableChipsTweenersH = new Tweener[3];
        Tweener[] TableChipsTweenersV = new Tweener[3];
        /// <summary>
        /// Maps a spot's bet plus extra amount to a chip sprite, using the root's chip values
        /// (ascending thresholds) and its current chip. It needs at least two chip values, and
        /// mChipsSprite must have an entry for each band index returned.
        /// </summary>
        public Sprite GetChipSprite(long betAmount, long extraAmount, Image chipImage, bool isError = false)
        {
            if (isError)
            {
                return mErrorBetSprite;
            }
            int J = 0;
            for (int i = 0; i < mChipsSprite.Length; i++)
            {
                if (chipImage.sprite == mChipsSprite[i])
                {
                    J = i;
                    break;
                }
            }
            int win = -1;
            // Without chip values no band can be computed, so the first sprite is used.
            if (UIGame12Root.GetInstance().GetChipValues() == null)
                return mChipsSprite[0];
            // A value of -1 counts as no amount: bet -1 and extra 30 give a total of 30.
            betAmount = betAmount == -1 ? 0 : betAmount;
            extraAmount = extraAmount == -1 ? 0 : extraAmount;
            long total = betAmount + extraAmount;
            // An empty spot always shows the first sprite.
            if (total == 0)
                return mChipsSprite[0];
            // A total under the smallest chip value gets the last sprite, for example 5 when the
            // values start at 10.
            if (total < UIGame12Root.GetInstance().GetChipValues()[0])
                return mChipsSprite[mChipsSprite.Length - 1];
            bool unknownChip = true;
            if (UIGame12Root.GetInstance().GetChipValues() != null)
            {
                // The loop checks bands up to index Length-3. With values [10,50,100,500,1000], i
                // runs from 0 to 2, and a total of 120 matches 100 <= 120 < 500, so win is 2.
                for (int i = 0; i < UIGame12Root.GetInstance().GetChipValues().Length - 2; i++)
                {
                    if ((UIGame12Root.GetInstance().GetChipValues()[i] <= total) && (total < UIGame12Root.GetInstance().GetChipValues()[i + 1]))
                        win = i;
                    // The same loop records whether the current chip equals one of the values it
                    // visits.
                    if (UIGame12Root.GetInstance().GetCurChip() == UIGame12Root.GetInstance().GetChipValues()[i])
                        unknownChip = false;
                }
                // When no checked band matched, win becomes Length-2. With the values above,
                // totals of 700 or 5000 both give index 3.
                win = win == -1 ? UIGame12Root.GetInstance().GetChipValues().Length - 2 : win;
                // The value at Length-2 is not visited by the loop, so it is checked here; a
                // current chip equal to the very last value still counts as unknown.
                if (UIGame12Root.GetInstance().GetCurChip() == UIGame12Root.GetInstance().GetChipValues()[UIGame12Root.GetInstance().GetChipValues().Length - 2])
                    unknownChip = false;
            }

            // An unknown current chip overrides the computed band and shows the last sprite.
            if (unknownChip)
                return mChipsSprite[mChipsSprite.Length - 1];
            return mChipsSprite[win];

        }
        /// <summary>
        /// Rejects negative indices with an error log; any other index is sent to the root as a
        /// bet, the same way OnTableClick does.
        /// </summary>
        private void HandleBetClick(int betIndex)
        {
            if (betIndex < 0)
            {
                Debug.LogError("bet index error : " + betIndex);
                return;
            }
            UIGame12Root.GetInstance().SendBet(betIndex);
        }
        /// <summary>
        /// 启用桌布输入
        /// </summary>
        public void EnableTableInput()
        {
            CurTableChipsItem.SetCanBet(true);
        }
        /// <summary>
        /// Runs the same setup steps as Init.
        /// </summary>
        public void baoo()
        {
            // 初始化 当前桌布
            CurTableChipsItem = mTableChipsItem;
            if (null != CurTableChipsItem)
            {
                // Restores full scale and activates the item before its own Init runs.
                CurTableChipsItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                CurTableChipsItem.gameObject.SetActive(true);
                CurTableChipsItem.Init();
                // Plain assignment replaces any earlier handler, so calling this again does not
                // register clicks twice.
                CurTableChipsItem.onTableClickEvent = OnTableClick;
                CurTableChipsItem.ResetCloth();
            }
        }
        /// <summary>
        /// Kill(false) stops each stored tween where it is without jumping to its end value, so the
        /// next tilt starts from the rect's current pose.
        /// </summary>
        private void KillTableTweens()
        {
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
        ///  玩家下注 （0-35数字、36-37-38:1-12，13-24，25-36、39-GREEN、40-ODD、41-Red、42-Black、43-Even、44-low）
        /// </summary>
        public void SetSpotBet(int betIndex, long amountA, long amountB, long amountC, bool isError = false)
        {
            CurTableChipsItem.SetSpotBet(betIndex, amountA, amountB, amountC, isError);
        }
        /// <summary>
        /// 关闭玩家投注按钮
        /// </summary>
        public void HideWinHighLight()
        {

            CurTableChipsItem.HideWinHighLight();
        }
        /// <summary>
        /// 关闭/开启玩家下注
        /// </summary>
        /// <param name="show"></param>
        /// <param name="animate">false: 本次关闭与开启没动画</param>
        public void SetTableTilt(bool show, bool animate)
        {
            // Stored tweens are stopped first so they do not keep driving the same rects against
            // the new targets.
            KillTableTweens();
            Vector2 positionH = show ? TableTiltConfig.TablePositionH : Vector2.zero;
            Vector2 positionV = show ? TableTiltConfig.TablePositionV : Vector2.zero;
            // The horizontal rotation converts from Vector2 to Vector3 with z = 0; the vertical
            // layer is never rotated.
            Vector2 rotationH = show ? TableTiltConfig.TableRotationH : Vector2.zero;
            Vector3 scaleH = show ? TableTiltConfig.TableScaleH : Vector3.one;
            Vector3 scaleV = show ? TableTiltConfig.TableScaleV : Vector3.one;
            // The image and text layers share one tween array, so after both calls its slots hold
            // the text layer's tweens.
            SetTableTransform(mTableImgH, positionH, rotationH, scaleH, TableTweenersH, animate);
            SetTableTransform(mTableTextH, positionH, rotationH, scaleH, TableTweenersH, animate);
            SetTableTransform(CurTableChipsItem.GetHorizontalRect(), positionH, rotationH, scaleH, TableChipsTweenersH, animate);
            SetTableTransform(mTableImgV, positionV, Vector3.zero, scaleV, TableTweenersV, animate);
            SetTableTransform(mTableTextV, positionV, Vector3.zero, scaleV, TableTweenersV, animate);
            SetTableTransform(CurTableChipsItem.GetVerticalRect(), positionV, Vector3.zero, scaleV, TableChipsTweenersV, animate);
            // The table item turns its chips to match the tilt state.
            CurTableChipsItem.TurnChips(show);
        }
        /// <summary>
        /// 桌布回归原位
        /// </summary>
        public void DisableTableInput()
        {
            CurTableChipsItem.SetCanBet(false);

        }
        /// <summary>
        /// 强制重设金额
        /// </summary>
        public void ClearChips()
        {
            CurTableChipsItem.ClearChips();
        }
        /// <summary>
        /// 强制设置对应的下注项
        /// </summary>
        public void ezj(int betIndex, long amountA, long amountB, long amountC, bool isError = false)
        {
            // Forwards to the item in the same way as SetSpotBet.
            CurTableChipsItem.SetSpotBet(betIndex, amountA, amountB, amountC, isError);
        }

        // 投注操作回调事件
        private void OnTableClick(int nIndex)
        {
            // Negative indices are logged and dropped; valid ones go to the root's SendBet.
            if (nIndex < 0)
            {
                Debug.LogError("bet index error : " + nIndex);
                return;
            }
            UIGame12Root.GetInstance().SendBet(nIndex);
        }
        /// <summary>
        /// Drops the serialized and cached references when the component is destroyed; the same
        /// fields are cleared by ClearReferences.
        /// </summary>
        private void OnDestroy()
        {
            mTableImgH = null;
            mTableImgV = null;
            mTableTextH = null;
            mTableTextV = null;
            mChipsSprite = null;
            mErrorBetSprite = null;
            CurTableChipsItem = null;
            TableTweenersH = null;
            TableTweenersV = null;
            TableChipsTweenersH = null;
            TableChipsTweenersV = null;
        }
        void Start()
        {

        }
        /// <summary>
        /// Same body as SetTableTransform: either starts three tweens into the given slots or sets
        /// the pose at once.
        /// </summary>
        private void SetTransform(RectTransform target, Vector2 position, Vector3 rotation, Vector3 scale, Tweener[] tweeners, bool animate)
        {
            if (animate)
            {
                tweeners[0] = target.DOLocalMove(position, TableTiltConfig.TweenTime);
                tweeners[1] = target.DOLocalRotate(rotation, TableTiltConfig.TweenTime);
                tweeners[2] = target.DOScale(scale, TableTiltConfig.TweenTime);


            }
            else
            {
                target.localPosition = position;
                target.localRotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
                target.localScale = scale;
            }
        }
        /// <summary>
        /// 跑马灯开始， 开启桌布选择图
        /// </summary>
        public void ShowWinSpot(int winGameType)
        {
            CurTableChipsItem.ShowWinHighLight(winGameType, true);
        }
        private void ClearReferences()
        {

            mTableImgH = null;
            mTableImgV = null;
            mTableTextH = null;
            mTableTextV = null;
            mChipsSprite = null;
            mErrorBetSprite = null;
            CurTableChipsItem = null;
            TableTweenersH = null;
            TableTweenersV = null;
            TableChipsTweenersH = null;
            TableChipsTweenersV = null;
        }

        public void baor()
        {
            // Same call as ClearChips.
            CurTableChipsItem.ClearChips();
        }
        /// <summary>
        /// 跑完一圈后， 关闭桌布选择， 清理倒计时
        /// </summary>
        public void ezm()
        {
            // Re-enables betting on the item, like EnableTableInput.
            CurTableChipsItem.SetCanBet(true);
        }
        /// <summary>
        /// Computes the sprite with exactly the same steps and fallbacks as GetChipSprite.
        /// </summary>
        public Sprite baop(long betAmount, long extraAmount, Image chipImage, bool isError = false)
        {
            if (isError)
            {
                return mErrorBetSprite;
            }

            int J = 0;
            for (int i = 0; i < mChipsSprite.Length; i++)
            {
                if (chipImage.sprite == mChipsSprite[i])
                {
                    J = i;
                    break;
                }
            }
            int win = -1;
            if (UIGame12Root.GetInstance().GetChipValues() == null)
                return mChipsSprite[0];
            betAmount = betAmount == -1 ? 0 : betAmount;
            extraAmount = extraAmount == -1 ? 0 : extraAmount;
            long total = betAmount + extraAmount;
            if (total == 0)
                return mChipsSprite[0];
            if (total < UIGame12Root.GetInstance().GetChipValues()[0])
                return mChipsSprite[mChipsSprite.Length - 1];
            bool unknownChip = true;
            if (UIGame12Root.GetInstance().GetChipValues() != null)
            {
                for (int i = 0; i < UIGame12Root.GetInstance().GetChipValues().Length - 2; i++)
                {
                    if ((UIGame12Root.GetInstance().GetChipValues()[i] <= total) && (total < UIGame12Root.GetInstance().GetChipValues()[i + 1]))
                        win = i;
                    if (UIGame12Root.GetInstance().GetCurChip() == UIGame12Root.GetInstance().GetChipValues()[i])
                        unknownChip = false;
                }
                win = win == -1 ? UIGame12Root.GetInstance().GetChipValues().Length - 2 : win;
                if (UIGame12Root.GetInstance().GetCurChip() == UIGame12Root.GetInstance().GetChipValues()[UIGame12Root.GetInstance().GetChipValues().Length - 2])
                    unknownChip = false;
            }

            if (unknownChip)
                return mChipsSprite[mChipsSprite.Length - 1];
            return mChipsSprite[win];

        }
        /// <summary>
        /// Wires the serialized item as the current table, resets its scale, activates it,
        /// initializes it, hooks clicks to OnTableClick and resets its cloth.
        /// </summary>
        public void Init()
        {
            // 初始化 当前桌布
            CurTableChipsItem = mTableChipsItem;
            if (null != CurTableChipsItem)
            {
                CurTableChipsItem.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                CurTableChipsItem.gameObject.SetActive(true);
                CurTableChipsItem.Init();
                CurTableChipsItem.onTableClickEvent = OnTableClick;
                CurTableChipsItem.ResetCloth();
            }
        }
        private void Noop()
        {

        }
        /// <summary>
        /// 跑马灯结束， 显示桌布选择图
        /// </summary>
        public void ezn()
        {
            // Disables betting on the item, like DisableTableInput.
            CurTableChipsItem.SetCanBet(false);
        }
        /// <summary>
        /// Kills the same twelve stored tweens as KillTableTweens.
        /// </summary>
        private void KillAllTweens()
        {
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
        /// Performs the same kill and six transform steps as SetTableTilt; V2 and R2 are the
        /// horizontal and vertical positions, R3 the horizontal rotation.
        /// </summary>
        public void baos(bool show, bool animate)
        {
            KillTableTweens();
            Vector2 V2 = show ? TableTiltConfig.TablePositionH : Vector2.zero;
            Vector2 R2 = show ? TableTiltConfig.TablePositionV : Vector2.zero;
            Vector2 R3 = show ? TableTiltConfig.TableRotationH : Vector2.zero;
            Vector3 V3 = show ? TableTiltConfig.TableScaleH : Vector3.one;
            Vector3 V33 = show ? TableTiltConfig.TableScaleV : Vector3.one;
            SetTableTransform(mTableImgH, V2, R3, V3, TableTweenersH, animate);
            SetTableTransform(mTableTextH, V2, R3, V3, TableTweenersH, animate);
            SetTableTransform(CurTableChipsItem.GetHorizontalRect(), V2, R3, V3, TableChipsTweenersH, animate);
            SetTableTransform(mTableImgV, R2, Vector3.zero, V33, TableTweenersV, animate);
            SetTableTransform(mTableTextV, R2, Vector3.zero, V33, TableTweenersV, animate);
            SetTableTransform(CurTableChipsItem.GetVerticalRect(), R2, Vector3.zero, V33, TableChipsTweenersV, animate);
            CurTableChipsItem.TurnChips(show);
        }
        /// <summary>
        /// 关闭玩家投注按钮
        /// </summary>
        public void baow()
        {
            // Same call as HideWinHighLight.
            CurTableChipsItem.HideWinHighLight();
        }
        /// <summary>
        /// 收到开牌消息， 停止接受筹码点击输入，并关闭老虎机投注层
        /// </summary>
        public void StopBet()
        {
            CurTableChipsItem.StopBet();
        }
        /// <summary>
        /// 跑马灯开始， 开启桌布选择图
        /// </summary>
        public void baov(int WinGameType)
        {
            // Same call as ShowWinSpot, highlighting the given winning type.
            CurTableChipsItem.ShowWinHighLight(WinGameType, true);
        }
        /// <summary>
        /// 关闭老虎机投注层
        /// </summary>
        public void ezq()
        {
            // Same call as StopBet.
            CurTableChipsItem.StopBet();
        }
        /// <summary>
        /// The Vector2 position converts to a Vector3 with z = 0. With animate off, the pose is set
        /// at once and the tweener slots are left unchanged, still holding the tweens already
        /// killed.
        /// </summary>
        private void SetTableTransform(RectTransform target, Vector2 position, Vector3 rotation, Vector3 scale, Tweener[] tweeners, bool animate)
        {
            if (animate)
            {
                // All three tweens use the same TableTiltConfig.TweenTime, so move, rotation and
                // scale finish together.
                tweeners[0] = target.DOLocalMove(position, TableTiltConfig.TweenTime);
                tweeners[1] = target.DOLocalRotate(rotation, TableTiltConfig.TweenTime);
                tweeners[2] = target.DOScale(scale, TableTiltConfig.TweenTime);


            }
            else
            {
                target.localPosition = position;
                // Euler angles are applied in one step, so a rotation of (x, y, 0) tilts around x
                // and y only.
                target.localRotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
                target.localScale = scale;
            }
        }
    }
}
