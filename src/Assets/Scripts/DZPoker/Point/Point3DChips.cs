/*
 * Keeps one seat's bet on the table as stacks of 3D chip meshes, with a UI label for the amount
 * and a DOTween flight that moves chips to target points. Init must run first: it creates every
 * list and seeds heap 0 with the MeshFilters found under this object. Every redraw goes through
 * UpdateChipsStatue, which asks the controller's CalcChipHeaps for per-heap meshes and lets
 * UpdateChipsGos place MeshFilters using the shared position cache _chipsPstLst. OperationChips
 * and VictoryChipsFly lower the total at once and, when flying, start SimulateFlyProcess. That
 * coroutine builds separate fly chips, tweens them, fires the stored callback and ends in
 * RejectFly, which kills the tweens, destroys the fly chips and redraws.
 */
namespace PointGame
{
    using System.Collections;
    using System.Collections.Generic;
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// 用于管理3D显示的筹码, 支持当前筹码变动动画显示
    /// </summary>
    internal sealed class Point3DChips : MonoBehaviour
    {
        /// <summary>
        /// 筹码操作结束回调 (false表示没有飞行,true表示飞行结束)
        /// </summary>
        internal delegate void FlyCallback(bool isFly);

        /// <summary>
        /// When true, GenMessyPosition scales the x and y of the stacking offset by a random
        /// factor, so each chip sits slightly off the one below.
        /// </summary>
        [SerializeField]
        private bool m_IsNeedMessy;
        /// <summary>
        /// Cloned by InstantiateChipsGo under the prefab's own parent; the clone must carry a
        /// MeshFilter.
        /// </summary>
        [SerializeField]
        private GameObject m_ChipsPrefab;
        /// <summary>
        /// 要收集的坐标的偏移量
        /// </summary>
        [SerializeField]
        private Vector3 m_CollectOffset;
        /// <summary>
        /// 要显示告知用户操作类型
        /// </summary>
        [SerializeField]
        private TextMesh m_CheckAndFoldShowText;
        /// <summary>
        /// 当前筹码金额的UI显示
        /// </summary>
        [SerializeField]
        private Text m_UIChipsText;
        /// <summary>
        /// UI筹码显示根节点 用于管理隐藏显示
        /// </summary>
        [SerializeField]
        private GameObject m_UIChipsRootGo;
        /// <summary>
        /// 筹码类型堆之间的间距, 默认为Vector3(-0.17f, 0, 0)
        /// </summary>
        [SerializeField]
        private Vector3 m_HeapClipValue = new Vector3(-0.17f, 0f, 0f);

        /// <summary>
        /// Amount shown now; operations change it before any flight starts, so it already holds the
        /// value left after the animation.
        /// </summary>
        private long _curTotalChipsCount;
        /// <summary>
        /// Receives the per-heap values from CalcChipHeaps on each redraw.
        /// </summary>
        private long[] _chipsValAry;
        /// <summary>
        /// Index of the last heap shown: -1 after a redraw with nothing to show, 0 after a reset.
        /// </summary>
        private int _topGoIndex;
        private Point3DController _3DCtr;
        /// <summary>
        /// Outer index is the heap, inner index the chip from bottom to top; heap 0 starts with the
        /// child MeshFilters found in Init.
        /// </summary>
        private List<List<MeshFilter>> _chipsGoLst;
        /// <summary>
        /// Temporary chips for one flight, laid out like the real heaps and destroyed by
        /// ClearFlyChips afterwards.
        /// </summary>
        private List<List<MeshFilter>> _chipsGoForFlyLst;
        /// <summary>
        /// Cached local position per heap and chip, so redraws keep the same random layout; both
        /// chip lists use it, so fly chips appear exactly over the real ones.
        /// </summary>
        private List<List<Vector3>> _chipsPstLst;

        /// <summary>
        /// 堆中筹码要飞到的目的地坐标
        /// </summary>
        private Vector3[] _flyTargetPst;
        /// <summary> 控制飞行逻辑的Cor </summary>
        private Coroutine _flyCor;
        /// <summary> 所有正在飞行的DoTweener </summary>
        private List<Tweener> _flyTweenerLst;

        /// <summary>
        /// Set only for flights; cleared after its first call, so one flight reports at most once.
        /// </summary>
        private FlyCallback _callback;

        /// <summary>
        /// Seconds to wait before the fly chips are built.
        /// </summary>
        private float _flyCacheTime = 0.1f;
        private float _flyTime1 = 0.3f;
        /// <summary>
        /// Seconds each chip takes to reach its target.
        /// </summary>
        private float _flyTime2 = 0.5f;
        /// <summary>
        /// Total stagger within one heap, shared out evenly over its chips.
        /// </summary>
        private float _flyDelay = 0.2f;

        /// <summary>
        /// 返回前N个筹码堆的位置（需要前置条件已经有N个筹码堆）
        /// </summary>
        internal Vector3[] GetTopLevelPosition(int count)
        {
            // With no heaps this returns one zero vector, not count entries.
            if (count <= 0 || _chipsGoLst.Count <= 0 || _chipsGoLst[0].Count <= 0)
            {
                return new Vector3[] { Vector3.zero };
            }

            List<Vector3> posLst = new List<Vector3>();

            int endIndex = 0;
            Vector3 tempPosition = Vector3.zero;
            Vector3 curPos = Vector3.zero;

            // For each existing heap, the top chip is moved by one stacking offset, its world
            // position read, and its local position restored, which gives the point where the next
            // chip would land without moving anything.
            for (int i = 0, len = Mathf.Min(count, _chipsGoLst.Count); i < len; ++i)
            {
                if (_chipsGoLst[i].Count > 0)
                {
                    endIndex = _chipsGoLst[i].Count - 1;
                    tempPosition = _chipsGoLst[i][endIndex].transform.localPosition;
                    _chipsGoLst[i][endIndex].transform.localPosition += GenMessyPosition();
                    curPos = _chipsGoLst[i][endIndex].transform.position;
                    posLst.Add(curPos);
                    _chipsGoLst[i][endIndex].transform.localPosition = tempPosition;
                }
                else
                {
                    // Heaps after the first empty one are not read; the rest are extrapolated
                    // below.
                    break;
                }
            }

            // Missing entries are taken from heap 0's bottom chip moved by m_HeapClipValue * i;
            // with count 3 and one heap, entries 1 and 2 lie 0.17 and 0.34 along -x from the base
            // chip.
            if (posLst.Count < count)
            {
                for (int i = posLst.Count; i < count; ++i)
                {
                    tempPosition = _chipsGoLst[0][0].transform.localPosition + (m_HeapClipValue * i);
                    curPos = _chipsGoLst[0][0].transform.parent.InverseTransformPoint(tempPosition);
                    tempPosition = _chipsGoLst[0][0].transform.localPosition;
                    _chipsGoLst[0][0].transform.localPosition += m_HeapClipValue * i;
                    curPos = _chipsGoLst[0][0].transform.position;
                    posLst.Add(curPos);
                    _chipsGoLst[0][0].transform.localPosition = tempPosition;
                }
            }

            return posLst.ToArray();
        }

        /// <summary>
        /// 获取基础筹码堆的当前坐标
        /// </summary>
        internal Vector3 GetBaseLevelPosition()
        {
            // Needs Init and a non-empty heap 0; otherwise indexing throws.
            return _chipsGoLst[0][0].gameObject.transform.position;
        }

        /// <summary>
        /// 当筹码变化时 分饰筹码外观变化(筹码堆堆放方式: m_HeapClipValue是同一种金额筹码堆之间的距离; m_CollectOffset是同一堆筹码之间的距离),目前筹码变化仅是显示变化不产生实际数量变化(若要产生实际变化要使用OperationChips()方法)
        /// </summary>
        private void UpdateChipsGos(Mesh[][] chipsMeshes, List<List<MeshFilter>> curGoList)
        {
            // No heap data means nothing is changed.
            if (chipsMeshes == null)
            {
                return;
            }
            if (curGoList == null)
            {
                curGoList = new List<List<MeshFilter>>();
            }

            for (int i = 0; i < chipsMeshes.Length; ++i)
            {
                // Grows the outer list so heap i has a list to fill.
                if (curGoList.Count <= i)
                {
                    curGoList.Add(new List<MeshFilter>());
                }

                // New chips are created only when the heap needs more than it holds; surplus chips
                // are hidden, not destroyed, and reused later.
                if (chipsMeshes[i].Length > curGoList[i].Count)
                {
                    for (int j = curGoList[i].Count; j < chipsMeshes[i].Length; ++j)
                    {
                        curGoList[i].Add(InstantiateChipsGo());
                    }
                }
                else
                {
                    for (int j = chipsMeshes[i].Length; j < curGoList[i].Count; ++j)
                    {
                        if (curGoList[i][j] != null)
                        {
                            curGoList[i][j].gameObject.SetActive(false);
                        }
                    }
                }

                // Keeps the position cache at the same heap count, trimming positions past the new
                // chip count so re-grown chips get fresh positions.
                if (_chipsPstLst.Count <= i)
                {
                    _chipsPstLst.Add(new List<Vector3>());
                }
                else if (_chipsPstLst[i].Count > chipsMeshes[i].Length)
                {
                    _chipsPstLst[i].RemoveRange(chipsMeshes[i].Length, _chipsPstLst[i].Count - chipsMeshes[i].Length);
                }

                for (int j = 0; j < chipsMeshes[i].Length; ++j)
                {
                    if (_chipsPstLst[i].Count <= j)
                    {
                        // A new position is the stacking offset times the chip's height plus the
                        // heap spacing: with offset (0, 0.02, 0) and no randomness, heap 1 chip 3
                        // goes to (-0.17, 0.06, 0).
                        curGoList[i][j].transform.localPosition = GenMessyPosition() * j + (m_HeapClipValue * i);
                        _chipsPstLst[i].Add(curGoList[i][j].transform.localPosition);
                    }
                    else
                    {
                        // A chip that already had a place keeps it, so the pile does not jump on
                        // every redraw.
                        curGoList[i][j].transform.localPosition = _chipsPstLst[i][j];
                    }

                    curGoList[i][j].gameObject.SetActive(true);
                    curGoList[i][j].mesh = chipsMeshes[i][j];
                    // Names each object "heap-chip", such as "1-3".
                    curGoList[i][j].name = i + "-" + j;
                }
            }
        }

        /// <summary>
        /// 复位当前筹码总金额,外观,以及相关参数
        /// </summary>
        internal void ResetChips(ActionType t, System.Int64 cchipsCount)
        {
            // Redraws at once without stopping a running flight.
            ShowCheckAction(t);
            _curTotalChipsCount = cchipsCount;
            UpdateChipsStatue(cchipsCount);
        }        

        /// <summary>
        /// 清除飞行筹码对象
        /// </summary>
        private void ClearFlyChips()
        {
            if (_chipsGoForFlyLst.Count > 0)
            {
                for (int i = 0; i < _chipsGoForFlyLst.Count; ++i)
                {
                    for (int j = 0; j < _chipsGoForFlyLst[i].Count; ++j)
                    {
                        // Fly chips are destroyed, not pooled; each flight builds new ones.
                        Destroy(_chipsGoForFlyLst[i][j].gameObject);
                    }
                }
                _chipsGoForFlyLst.Clear();
            }
        }

        /// <summary>
        /// 初始化筹码Go管理器
        /// </summary>
        internal void Init(Point3DController cCtr)
        {
            _curTotalChipsCount = 0L;
            _topGoIndex = 0;
            _3DCtr = cCtr;
            _chipsGoLst = new List<List<MeshFilter>>();
            _chipsGoForFlyLst = new List<List<MeshFilter>>();
            _chipsPstLst = new List<List<Vector3>>();
            _flyTweenerLst = new List<Tweener>();

            if (m_CheckAndFoldShowText != null)
            {
                m_CheckAndFoldShowText.text = string.Empty;
            }

            // Uses the GetComponentsInChildren overload without includeInactive, so only active
            // MeshFilters, including one on this object, become heap 0.
            MeshFilter[] mfs = gameObject.GetComponentsInChildren<MeshFilter>();
            _chipsGoLst.Add(new List<MeshFilter>(mfs));
        }

        /// <summary>
        /// 显示当前筹码(带操作动画,若无动画使用显示当前筹码方法)
        /// </summary>
        /// <param name="cChipsCount"> 操作后剩余的筹码数量 </param>
        /// <param name="isFly"> 是否开启飞行动画 </param>
        /// <param name="chips"> 要偏移到的位置集合 </param>
        /// <param name="tCallBack"> 回调方法 (false表示结束后不会飞行,true表示飞行到目标位置后结束) </param>
        internal bool OperationChips(System.Int64 cChipsCount, bool isFly, Vector3[] chips, FlyCallback tCallBack)
        {
            // The amount that leaves the stack: with 500 shown and 200 requested, 300 flies.
            long tempVal = _curTotalChipsCount - cChipsCount;

            // Rejects a new count above the current one (negative difference) or below zero
            // (difference above the total); nothing changes and false is returned.
            if (tempVal < 0 || tempVal > _curTotalChipsCount)
            {
                return false;
            }

            // The total drops before the animation, so readers see the remaining amount during the
            // flight.
            _curTotalChipsCount = cChipsCount;
            // Per-heap targets; a flight needs at least as many entries as the flown amount has
            // heaps.
            _flyTargetPst = chips;

            long[] outChipsValue = null;
            Mesh[][] outChipsMesh = null;
            var topIndex = _3DCtr.CalcChipHeaps(tempVal, out outChipsValue, out outChipsMesh);

            if (isFly)
            {
                _callback = tCallBack;
                // A running flight is stopped; its callback was already replaced above and is not
                // called, and its chips stay until the new coroutine clears them.
                if (_flyCor != null)
                {
                    StopCoroutine(_flyCor);
                }
                _flyCor = StartCoroutine(SimulateFlyProcess(tempVal));
            }
            else
            {
                // Without a flight the stack is redrawn at the new amount and the callback gets
                // false.
                UpdateChipsStatue(_curTotalChipsCount);
                if (tCallBack != null)
                {
                    tCallBack(false);
                }
            }

            return true;
        }

        /// <summary>
        /// 终止飞行进程并刷新当前筹码显示
        /// </summary>
        internal void RejectFly()
        {
            // Stops the flight, drops its tweens and chips, redraws the current total, and reports
            // true to a pending callback once.
            if (_flyCor != null)
            {
                StopCoroutine(_flyCor);
                _flyCor = null;
            }
            KillAllFlyTweens();
            ClearFlyChips();

            UpdateChipsStatue(_curTotalChipsCount);
            if (_callback != null)
            {
                _callback(true);
                _callback = null;
            }
        }

        /// <summary>
        /// Rebuilds all state the same way Init does and binds the given controller; the lists are
        /// replaced, and a running flight is not stopped.
        /// </summary>
        internal void VictoryFlyBack(Point3DController cCtr)
        {
            _curTotalChipsCount = 0L;
            _topGoIndex = 0;
            _3DCtr = cCtr;
            _chipsGoLst = new List<List<MeshFilter>>();
            _chipsGoForFlyLst = new List<List<MeshFilter>>();
            _chipsPstLst = new List<List<Vector3>>();
            _flyTweenerLst = new List<Tweener>();

            if (m_CheckAndFoldShowText != null)
            {
                m_CheckAndFoldShowText.text = string.Empty;
            }

            MeshFilter[] mfs = gameObject.GetComponentsInChildren<MeshFilter>();
            _chipsGoLst.Add(new List<MeshFilter>(mfs));
        }

        /// <summary>
        /// 根据指定规则显示当前Check操作动画
        /// </summary>
        /// <param name="action"> 显示Check动画的规则(部分操作无动画) </param>
        private void ShowCheckAction(ActionType action)
        {
            if (m_CheckAndFoldShowText != null)
            {
                // Only FOLD and CHECK show a word; every other action clears the label.
                switch (action)
                {
                    case ActionType.MIN_BLIND:
                    case ActionType.BIG_BLIND:
                        m_CheckAndFoldShowText.text = string.Empty;
                        break;
                    case ActionType.CALL:
                        m_CheckAndFoldShowText.text = string.Empty;
                        break;
                    case ActionType.FOLD:
                        m_CheckAndFoldShowText.text = "FOLD";
                        break;
                    case ActionType.CHECK:
                        m_CheckAndFoldShowText.text = "CHECK";
                        break;
                    case ActionType.NONE:
                    case ActionType.RIASE:
                    case ActionType.ALLIN:
                    default:
                        m_CheckAndFoldShowText.text = string.Empty;
                        break;
                }
            }
        }

        /// <summary>
        /// 更新当前所有的筹码状态(Show)
        /// </summary>
        /// <param name="chipsCount"> 筹码数量 </param>
        private void UpdateChipsStatue(System.Int64 chipsCount)
        {
            // The UI label is touched only when both its text and root are assigned; zero hides
            // the root.
            if (m_UIChipsText != null && m_UIChipsRootGo != null)
            {
                if (chipsCount == 0)
                {
                    m_UIChipsRootGo.SetActive(false);
                }
                else
                {
                    m_UIChipsRootGo.SetActive(true);
                    m_UIChipsText.text = StringUtils.FormatBalanceStr(chipsCount);
                }
            }

            Mesh[][] outChipsMesh = null;
            // CalcChipHeaps fills the heap values and meshes; a result of zero or less means
            // nothing to draw.
            var topIndex = _3DCtr.CalcChipHeaps(chipsCount, out _chipsValAry, out outChipsMesh);

            if (topIndex <= 0)
            {
                // Chips are hidden rather than destroyed, and the position cache is emptied, so
                // the next amount gets a new random layout.
                _chipsGoLst.ForEach(x => x.ForEach(y => y.gameObject.SetActive(false)));
                _chipsPstLst.Clear();
                _topGoIndex = -1;
                return;
            }

            UpdateChipsGos(outChipsMesh, _chipsGoLst);
            _topGoIndex = outChipsMesh.Length - 1;
        }

        /// <summary>
        /// 实例化一个筹码GameObject
        /// </summary>
        private MeshFilter InstantiateChipsGo()
        {
            // The clone starts at identity local transform; UpdateChipsGos then sets its position.
            GameObject tempGo = Instantiate(m_ChipsPrefab, m_ChipsPrefab.transform.parent);
            tempGo.transform.localPosition = Vector3.zero;
            tempGo.transform.localRotation = Quaternion.Euler(Vector3.zero);
            tempGo.transform.localScale = Vector3.one;
            return tempGo.GetComponent<MeshFilter>();
        }

        /// <summary>
        /// 创建一个飞行的Tweener
        /// </summary>
        /// <param name="flyGo"> 要飞行的对象 </param>
        /// <param name="pst"> 飞行的目标坐标 </param>
        /// <param name="spaceTime"> 飞行消耗的时间 </param>
        /// <param name="delayTime"> 延时多久开始飞行 </param>
        /// <returns> 返回一个Tweener对象 </returns>
        private Tweener MySetTween(GameObject flyGo, Vector3 pst, float spaceTime, float delayTime = 0)
        {
            var easeType = Ease.InQuad;
            // DOMove moves in world space, so targets must be world positions, such as those from
            // GetTopLevelPosition; InQuad starts slowly and speeds up.
            var tempTween = flyGo.transform.DOMove(pst, spaceTime).SetEase(easeType).SetDelay(delayTime);
            return tempTween;
        }

        /// <summary>
        /// 获取当前筹码数目
        /// </summary>
        internal long GetCurTotalChipsCount()
        {
            return _curTotalChipsCount;
        }

        private void KillAllFlyTweens()
        {
            // Kill(false) stops tweens where they are instead of jumping to their end, so
            // interrupted chips stay in place until destroyed.
            _flyTweenerLst.ForEach(x => x.Kill(false));
            _flyTweenerLst.Clear();
        }

        internal long FlyChipsBack()
        {
            return _curTotalChipsCount;
        }

        /// <summary>
        /// 筹码飞行规则(飞行到目标点后有隐形掉)
        /// </summary>
        /// <param name="cChipsCount"> 飞行筹码数量 </param>
        /// <returns> 等待值返回 </returns>
        private System.Collections.IEnumerator SimulateFlyProcess(System.Int64 cChipsCount)
        {
            // The loop body runs once; it ends with break.
            while (true)
            {
                yield return new WaitForSeconds(_flyCacheTime);
                // Clears tweens and chips left by a flight that a newer one interrupted.
                KillAllFlyTweens();
                ClearFlyChips();
                //Step1 更新当前飞行筹码(筹码显示变化)
                GameObject curGo = null;
                long[] tempChipsAry = null;
                Mesh[][] tempChipsMesh = null;
                // Lays out fly chips for the flown amount using the shared position cache, so they
                // cover the old stack before it is redrawn smaller.
                var topIndex = _3DCtr.CalcChipHeaps(cChipsCount, out tempChipsAry, out tempChipsMesh);
                UpdateChipsGos(tempChipsMesh, _chipsGoForFlyLst);

                // Redraws the real stack at the already lowered total, leaving the fly chips to
                // show the amount in motion.
                UpdateChipsStatue(_curTotalChipsCount);
                if (_chipsGoForFlyLst.Count > 0)
                {
                    Vector3 initMessyPst = _chipsGoLst[0][0].transform.InverseTransformPoint(m_CollectOffset);
                    float iTemp = 0;
                    for (int i = 0; i < _chipsGoForFlyLst.Count; ++i)
                    {
                        // Stagger step per heap: 4 chips with a 0.2 s total give delays 0, 0.05,
                        // 0.1 and 0.15 s.
                        iTemp = _flyDelay / _chipsGoForFlyLst[i].Count;
                        // Reversing makes the top chip fly first.
                        _chipsGoForFlyLst[i].Reverse();
                        for (int j = 0; j < _chipsGoForFlyLst[i].Count; ++j)
                        {
                            curGo = _chipsGoForFlyLst[i][j].gameObject;
                            _flyTweenerLst.Add(MySetTween(curGo, _flyTargetPst[i], _flyTime2, iTemp * j));
                        }
                    }
                    // Waits for the last chip: longest delay plus flight time stays below
                    // _flyTime2 + _flyDelay.
                    yield return new WaitForSeconds(_flyTime2 + _flyDelay);
                }

                // Reports success, then RejectFly only cleans up, since the callback is already
                // cleared.
                if (_callback != null)
                {
                    _callback(true);
                    _callback = null;
                }

                RejectFly();

                break;
            }
        }

        /// <summary>
        /// 增加筹码(cChipsCount小于0时不处理)
        /// </summary>
        /// <param name="cChipsCount"> 增加的筹码数量 </param>
        internal void AcceptChipsCount(System.Int64 cChipsCount)
        {
            // Negative amounts are ignored; zero still redraws and clears the action label.
            if (cChipsCount < 0)
            {
                return;
            }

            _curTotalChipsCount += cChipsCount;
            UpdateChipsStatue(_curTotalChipsCount);
            ShowCheckAction(ActionType.NONE);
        }

        /// <summary>
        /// 胜利时筹码隐藏动画
        /// </summary>
        internal void VictoryChipsFly(bool isFly, Vector3[] chips, FlyCallback tCallBack)
        {
            // With nothing on the table the chips are reset, nothing flies and the callback gets
            // false.
            if (_curTotalChipsCount <= 0)
            {
                ShowCheckAction(ActionType.NONE);
                HideAllChips();

                if (tCallBack != null)
                {
                    tCallBack(false);
                }
                return;
            }

            _flyTargetPst = chips;

            // The whole stack flies; the total is zeroed first so the redraw during the flight
            // shows no chips.
            long tempVal = _curTotalChipsCount;
            _curTotalChipsCount = 0L;

            if (isFly)
            {
                _callback = tCallBack;
                if (_flyCor != null)
                {
                    StopCoroutine(_flyCor);
                }
                _flyCor = StartCoroutine(SimulateFlyProcess(tempVal));
            }
            else
            {
                // Without a flight the stack is simply cleared and the callback gets false.
                UpdateChipsStatue(0);
                if (tCallBack != null)
                {
                    tCallBack(false);
                }
            }
        }

        #region 本地方法部分

        /// <summary>
        /// 复位当前筹码总金额,外观,以及相关参数(切向顺序)
        /// </summary>
        internal void ResetChipsForSwitchOrder(ActionType t, System.Int64 cChipsCount)
        {
            // Same steps as ResetChips.
            ShowCheckAction(t);
            _curTotalChipsCount = cChipsCount;
            UpdateChipsStatue(cChipsCount);
        }

        /// <summary>
        /// 生成同一堆筹码之间的偏移(需要凌乱时加入随机偏移)
        /// </summary>
        private Vector3 GenMessyPosition(float nRange = 1f)
        {
            Vector3 retVal = m_CollectOffset;
            if (m_IsNeedMessy)
            {
                // Random.Range with floats includes both ends, so with offset (0.01, 0.02, 0) x
                // lands in [-0.01, 0.01] and y in [-0.02, 0.02]; z keeps its value.
                retVal.x *= UnityEngine.Random.Range(-nRange, nRange);
                retVal.y *= UnityEngine.Random.Range(-nRange, nRange);
            }
            return retVal;
        }

        /// <summary>
        /// 显示Chips显示
        /// </summary>
        internal void ShowChipsGameObject()
        {
            // Only shows objects and clears the label; the chips are not redrawn.
            gameObject.SetActive(true);
            if (m_UIChipsRootGo != null)
            {
                m_UIChipsRootGo.SetActive(true);
            }
            if (m_CheckAndFoldShowText != null)
            {
                m_CheckAndFoldShowText.text = string.Empty;
            }
        }

        /// <summary>
        /// 隐藏所有的筹码
        /// </summary>
        internal void HideAllChips()
        {
            // RejectFly runs first, so a pending callback still gets true and leftover fly chips
            // are destroyed before the reset.
            RejectFly();
            _curTotalChipsCount = 0L;
            _topGoIndex = 0;
            if (m_CheckAndFoldShowText != null)
            {
                m_CheckAndFoldShowText.text = string.Empty;
            }
            // A new position cache makes the next stack get fresh positions.
            _chipsPstLst = new List<List<Vector3>>();
            UpdateChipsStatue(0);
        }

        /// <summary>
        /// 回收当前Chips(仅做隐藏处理)
        /// </summary>
        internal void RecycleChips()
        {
            // Hides only; the count, chip objects and cached positions stay for later reuse.
            this.gameObject.SetActive(false);
            if (m_UIChipsRootGo != null)
            {
                m_UIChipsRootGo.SetActive(false);
            }
            if (m_CheckAndFoldShowText != null)
            {
                m_CheckAndFoldShowText.text = string.Empty;
            }
        }
        #endregion
    }
}
