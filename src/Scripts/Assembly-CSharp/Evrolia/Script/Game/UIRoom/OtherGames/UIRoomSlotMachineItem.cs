/*
 * Shows one slot-machine tile in a room list: when given a game's unit info it switches between
 * the "has game" and "no game" nodes, writes the online player count and, for the dragon game,
 * parses the JSON private data and counts the two jackpot numbers up to their new values. With the
 * fake flag set, the server jackpots are ignored and OnEnable instead starts an endless chain of
 * random-walk tweens on the same two counters. Those tweens are tracked in a list so that
 * OnDisable can kill them and stop the chain. Clear and a null update both just hide the game
 * nodes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DG.Tweening;
using ClientProto;
using DataType;

namespace Evrolia
{
    internal sealed class UIRoomSlotMachineItem : MonoBehaviour
    {
        //当前游戏id
        [SerializeField] string m_CurGameId = "-1";
        //node_有游戏显示
        [SerializeField] GameObject m_HaveGameAndShowRoot;
        //node_没游戏隐藏
        [SerializeField] GameObject m_NoGameAndHideRoot;
        //node_图片父节点
        [SerializeField] GameObject m_HaveGamePSRootGo;

        //img_奖池第二名图片
        [SerializeField] Game17New.UIGame17NewImageNumberText m_TopImgText;
        //img_奖池第三名图片
        [SerializeField] Game17New.UIGame17NewImageNumberText m_BotImgText;
        //Text_游戏在线人数
        [SerializeField] Text m_TotalPlayerText;
        //是否需要假数据??
        [SerializeField] bool m_IsNeedUseFake;

        //数字缓动效果
        Tweener _topTextTweener;
        Tweener _botTextTweener;
        /// <summary>
        /// Holds the running fake-animation tweens; it is null whenever the fake animation is not
        /// running, and NumberFach does nothing while it is null.
        /// </summary>
        List<Tween> _countJumpTweenLst;

        //当前游戏id
        internal string CurGameId => m_CurGameId;


        #region Init

        //重置
        internal void Clear()
        {
            GameObjShow(false);
        }

        #endregion


        #region Data

        /// <summary>
        /// A null payload hides the game nodes and stops there, leaving the player count and
        /// jackpots as they were.
        /// </summary>
        internal void UpdateUi(ClientProto.SoltUnitInfo data)
        {
            //没有数据
            if (data == null)
            {
                GameObjShow(false);
                return;
            }

            //有数据
            GameObjShow(true);

            if (m_TotalPlayerText != null)
            {
                m_TotalPlayerText.text = data.playerCnt.ToString();
            }

            //如果是龙牌
            if (data.gameId.CompareTo(UIRoomSlotMachine.GameDragonId) == 0)
            {
                // Only the dragon game refreshes jackpots; other games update only the player
                // count.
                RefreshDragon(data.privateData);
            }


        }


        #endregion


        #region Method

        //龙牌
        void RefreshDragon(string data)
        {
            // The payload is parsed even in fake mode, but its values are then discarded.
            var dragonData = UnityEngine.JsonUtility.FromJson<ClientProto.Dragon5SoltInfo>(data);

            if (!m_IsNeedUseFake)
            {
                if (m_TopImgText != null)
                {
                    NumberCountUp(m_TopImgText, dragonData.grandJackpot, _topTextTweener);
                }
                if (m_BotImgText != null)
                {
                    NumberCountUp(m_BotImgText, dragonData.majorJackPot, _botTextTweener);
                }
            }
        }

        //假数字缓冲 相当于动画
        void OnEnable()
        {
            //假数据
            if (m_IsNeedUseFake)
            {
                // A fresh list is created on each enable because OnDisable nulls it; NumberFach
                // needs it non-null to start and keep chaining.
                _countJumpTweenLst = new List<Tween>();

                if (m_TopImgText != null)
                {
                    // The text is set before the walk starts because NumberFach reads its starting
                    // value back out of the text.
                    m_TopImgText.text = 876354290.ToString();
                    NumberFach(m_TopImgText, 876354290);
                }
                if (m_BotImgText != null)
                {
                    m_BotImgText.text = 53214795.ToString();
                    NumberFach(m_BotImgText, 53214795);
                }
            }
        }

        //数字缓动效果
        void NumberCountUp(Game17New.UIGame17NewImageNumberText target, long value, Tweener cacheTweener)
        {
            if (cacheTweener != null)
            {
                cacheTweener.Kill();
            }

            // The count starts from the number currently shown; unparsable text leaves 0. For
            // example, with 1000 shown and a value of 5000, the text climbs from 1000 to 5000 over
            // 1.5 seconds.
            long oldVlaue = 0;
            long.TryParse(target.text, out oldVlaue);
            cacheTweener = DOTween.To(() => oldVlaue, v =>
            {
                oldVlaue = v;
                target.text = v.ToString();
            }, value, 1.5f)
                .OnComplete(() =>
                {
                    cacheTweener = null;
                });
        }

        //请根据游戏id，来显示节点，请注意规定node节点，node节点对应的显示item;
        void GameObjShow(bool show)
        {
            if (m_NoGameAndHideRoot != null)
            {
                // Passing true hides the no-game root and shows both game roots, and passing false
                // does the reverse; any unassigned reference is skipped.
                m_NoGameAndHideRoot.SetActive(show == false);
            }

            if (m_HaveGameAndShowRoot != null)
            {
                m_HaveGameAndShowRoot.SetActive(show);
            }

            if (m_HaveGamePSRootGo != null)
            {
                m_HaveGamePSRootGo.SetActive(show);
            }
        }

        //数字缓冲 相当于动画
        void NumberFach(Game17New.UIGame17NewImageNumberText num, int aimNum)
        {
            if (_countJumpTweenLst == null)
            {
                // A null list means OnDisable has run, so returning here ends the recursive chain.
                return;
            }
            int nowNum = 0;
            int.TryParse(num.text, out nowNum);

            int randomIndex = 0;
            // The step size is between 1 and 7777776, because the integer Range excludes its
            // maximum.
            int range = UnityEngine.Random.Range(1, 7777777);

            float delay = UnityEngine.Random.Range(0f, 1f);


            //如果差值小于等于奖池数值的 起伏较小{返回去与推进再次出现}
            if (Mathf.Abs(nowNum - aimNum) > 7777777)
            {
                // When the shown number is more than 7777777 away from the target, the step always
                // points toward it. For example, with 0 shown and a target of 53214795 the
                // difference is negative, so range stays positive.
                range = range * ((nowNum - aimNum) > 0 ? -1 : 1);
            }
            else
            {
                randomIndex = UnityEngine.Random.Range(-3, 7);
                // Range(-3, 7) yields -3 to 6; 7 of those 10 values are non-negative, so an upward
                // step is picked 70% of the time.
                randomIndex = randomIndex >= 0 ? 1 : -1;

                range = range * randomIndex;
            }

            // The step is not clamped, so it can overshoot the target or go negative.
            int step = nowNum + range;

            Tweener numCount = null;

            numCount = null;

            numCount = DOTween.To(n =>
            {
                num.text = Mathf.RoundToInt(n).ToString();
            }, nowNum, step, 1.5f)
                .SetEase(Ease.Linear)
                .SetDelay(delay)
                .OnComplete(() =>
                {
                    // The text snaps to the exact step, then the next random step starts toward
                    // the same target, so the walk runs until the component is disabled.
                    num.text = Mathf.RoundToInt(step).ToString();
                    _countJumpTweenLst.Remove(numCount);
                    NumberFach(num, aimNum);
                });

            _countJumpTweenLst.Add(numCount);
        }


        //杀死动画
        void OnDisable()
        {
            if (_countJumpTweenLst != null)
            {
                // Every pending tween is killed and the list is nulled, which also makes any
                // NumberFach call still in flight return early.
                foreach (var v in _countJumpTweenLst)
                {
                    v.Kill();
                }

                _countJumpTweenLst = null;
            }
        }

        #endregion
    }
}
