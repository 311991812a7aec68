using DG.Tweening;
using UnityEngine;

namespace PointGame
{
    /// <summary>
    /// 一个座位在3D桌上的手牌（最多4张骨牌）：发牌、翻牌、收回牌堆
    /// </summary>
    internal sealed class Point3DCard : MonoBehaviour
    {
        [SerializeField]
        MeshFilter[] m_Cards;
        [SerializeField]
        UIPointDragCard m_DragCard;   // the squeeze over the player's fourth domino

        Point3DController _ctr;
        int _chairIndex;
        int[] _values = new int[0];
        int _shownCount;
        bool _lastCovered;   // the player's fourth domino lies face down until squeezed or double-clicked open (sub 16)

        internal void Init(int chairIndex, Point3DController ctr)
        {
            _chairIndex = chairIndex;
            _ctr = ctr;
            // Index 3 is the fourth domino, so m_Cards needs at least four entries.
            m_Cards[3].GetComponent<Point3DCardClick>().onDoubleClick = ctr.SendShowLastCard;
            m_DragCard.onClick = ctr.SendShowLastCard;
        }

        internal void SetChairIndex(int chairIndex)
        {
            _chairIndex = chairIndex;
        }

        internal void Show()
        {
            gameObject.SetActive(true);
        }

        internal void Hide()
        {
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 清空手牌
        /// </summary>
        internal void ClearCards()
        {
            _values = new int[0];
            _shownCount = 0;
            SetCardsActive(0, 0, false);
        }

        /// <summary>
        /// 有牌时收回牌堆，返回是否收回了
        /// </summary>
        internal bool CollectToMid(int midIndex, Vector3 midPos)
        {
            // False when nothing was dealt or shown, so the caller can skip that seat.
            if (_values.Length == 0 && _shownCount == 0)
            {
                return false;
            }
            ResetToMid(midIndex, midPos, true);
            return true;
        }

        /// <summary>
        /// 发 count 张牌（从第 start 张起）；show 为 true 时发完翻开自己的牌
        /// </summary>
        internal void DealCards(bool hasMove, int start, int count, bool show, float startX, float startY, bool isSelf, bool containSelf)
        {
            // Clamped to the cards there are; a start past the end deals nothing.
            int end = Mathf.Min(start + count, m_Cards.Length);
            for (int i = start; i < end; i++)
            {
                Transform card = m_Cards[i].transform;
                card.gameObject.SetActive(true);
                if (hasMove)
                {
                    Vector3 target = card.localPosition;
                    // The card starts shifted by startX/startY and moves back to its laid-out
                    // place in 0.3 s.
                    card.localPosition = target + new Vector3(startX, startY, 0f);
                    card.DOLocalMove(target, 0.3f);
                }
            }
            // A later deal of fewer cards never lowers the count already shown.
            _shownCount = Mathf.Max(_shownCount, end);
            if (show && isSelf)
            {
                // The fourth domino is covered only when this deal reaches it; that turns on the
                // double-click and the squeeze.
                _lastCovered = end == 4;
                if (_lastCovered)
                {
                    m_Cards[3].GetComponent<Point3DCardClick>().Enable();
                    m_DragCard.OpenCard();
                }
                // Null keeps the stored values. Only cards that have a value get a new mesh.
                ShowCards(null, end);
            }
        }

        /// <summary>
        /// 自己的牌值
        /// </summary>
        internal void SetSelfCardValues(int[] values)
        {
            // Null becomes empty. Cards already out are redrawn with the new values.
            _values = values ?? new int[0];
            if (_shownCount > 0)
            {
                ShowCards(null, _shownCount);
            }
        }

        internal void ResetToMid(int midIndex, Vector3 midPos, bool hasAnim)
        {
            _values = new int[0];
            _shownCount = 0;
            SetCardsActive(0, 0, false);
        }

        /// <summary>
        /// 亮出 count 张牌（没有牌值时为背面）
        /// </summary>
        internal void ShowCards(int[] values, int count)
        {
            if (values != null)
            {
                // Values for the seat uncover the fourth domino and turn off the double-click and
                // the squeeze.
                _values = values;
                if (_lastCovered)
                {
                    _lastCovered = false;
                    m_Cards[3].GetComponent<Point3DCardClick>().Disable();
                    m_DragCard.ResetCard();
                }
            }
            SetCardsActive(0, count, true);
            // Turning 180 degrees about z shows the back while the domino is covered.
            m_Cards[3].transform.localEulerAngles = new Vector3(0f, 0f, _lastCovered ? 180f : 0f);
            for (int i = 0; i < count && i < m_Cards.Length && i < _values.Length; i++)
            {
                m_Cards[i].mesh = _ctr.GetCardMesh(_values[i]);
            }
        }

        internal void ShowCardCount(int count, bool hasAnim, bool isClick, bool clickEffect)
        {
            ShowCards(null, count);
        }

        internal void SetCardValues(int[] values, bool byGame)
        {
            ShowCards(values, values.Length);
        }

        /// <summary>
        /// 显示 [start, start+count) 的牌，其余隐藏（active 为 false 时全部隐藏）
        /// </summary>
        internal void SetCardsActive(int start, int count, bool active)
        {
            for (int i = 0; i < m_Cards.Length; i++)
            {
                m_Cards[i].gameObject.SetActive(active && i >= start && i < start + count);
            }
            // The shown count follows every call, so ShowCards with count n leaves it at n.
            _shownCount = active ? start + count : 0;
        }
    }
}
