/*
 * Turns a horizontal ScrollRect into a paged carousel whose page positions are spread evenly over
 * the normalized range 0 to 1. MyStart must be called before use: it sizes the content to the item
 * count times the first item's width, computes the page positions, initialises each item with a
 * click callback and spawns one dot button per page. Drags, the left and right buttons, the dots
 * and item clicks all just set _curIndex and raise _isDragEnd. Update then eases the scroll
 * position toward that page each frame and snaps when close. Every scroll change works out the
 * nearest page and the fraction of the way to it, passes both to every item and highlights the
 * matching dot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Evrolia
{
    /// <summary>
    /// 左右滑动面板(支持循环利用)
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    internal sealed class ViewForDragons : MonoBehaviour, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// This is the height Init gives the content when it resizes it.
        /// </summary>
        [SerializeField] float m_ContenHeight = 500f;
        //自动联动执行下一页面的跳转和按钮选中
        [SerializeField] bool m_IsOpenRoomPage = true;
        //左按钮
        [SerializeField] Button m_LeftPageButton;
        //右按钮
        [SerializeField] Button m_RightPageButton;
        //点按钮
        [SerializeField] GameObject m_PointBtnPrefab;

        //进入下一个页面所需的单页宽度比例
        float _nextPageCount = 0.33f;
        //恢复速度
        float _recoverSpeed = 4f;
        /// <summary>
        /// Fraction of one page's normalized width that a leftover drag must exceed to move one
        /// more page.
        /// </summary>
        ScrollRect _scrollRect;
        //滑动面板内容
        RectTransform _scrollContent;
        //起始位置
        float _startX;
        //当前页码
        public int _curIndex;
        //将要/即将跳转到的页码
        public int _willIndex;
        //拖拽结束（或者不拖拽滑动）
        bool _isDragEnd;
        //总页数
        int _totalCount;
        //页签
        ViewForDragonsItem[] _items;

        //点按钮
        Button[] _pointBtns;

        //单页的标准化位置
        float[] _normalizedForPage;
        //单页的标准化宽度
        float _normalizedForOneOffset;


        /// <summary>
        /// While _isDragEnd is set, each frame moves a share of the remaining distance to the
        /// target page. At 60 fps that share is 4 × 1/60, about 0.067. Once within 0.00375 the
        /// position snaps exactly and easing stops.
        /// </summary>
        void Update()
        {
            //还原
            if (_isDragEnd)
            {
                _curIndex = Mathf.Clamp(_curIndex, 0, _totalCount - 1);

                var value = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, _normalizedForPage[_curIndex], _recoverSpeed * Time.deltaTime);
                _scrollRect.horizontalNormalizedPosition = value;

                if (Mathf.Abs(value - _normalizedForPage[_curIndex]) <= 0.00375f)
                {
                    _isDragEnd = false;
                    _scrollRect.horizontalNormalizedPosition = _normalizedForPage[_curIndex];
                }
            }
        }


        //初始化滑动面板
        internal void MyStart()
        {
            // Init reads _scrollRect and _scrollContent, so these must be assigned first.
            _scrollRect = GetComponent<ScrollRect>();
            _scrollContent = _scrollRect.content;
            _scrollContent.anchoredPosition = Vector2.zero;
            _scrollRect.onValueChanged.AddListener(ScrollRectOnValueChanged);
            Init();
            // A page put into _willIndex before MyStart becomes the starting page, and Update
            // slides to it.
            _curIndex = _willIndex;
            _isDragEnd = true;
        }


        //开始拖拽
        public void OnBeginDrag(PointerEventData eventData)
        {
            _startX = _scrollRect.horizontalNormalizedPosition;
            // Clearing the flag stops Update's easing so it does not fight the drag.
            _isDragEnd = false;
        }

        void OnEnable()
        {
            if (m_LeftPageButton != null)
            {
                m_LeftPageButton.onClick.AddListener(LeftPage);
            }

            if (m_RightPageButton != null)
            {
                m_RightPageButton.onClick.AddListener(RightPage);
            }
        }

        void SetBtnPoints(int index)
        {
            // An out-of-range index, or dots that were never built, leaves the dots unchanged; the
            // highlight is shown by scaling each dot's first child to one or zero.
            if (_pointBtns != null && index >= 0 && index < _pointBtns.Length)
            {
                for (int i = 0; i < _pointBtns.Length; i++)
                {
                    if (i != index)
                    {
                        _pointBtns[i].transform.GetChild(0).transform.localScale = Vector3.zero;
                    }
                    else
                    {
                        _pointBtns[i].transform.GetChild(0).transform.localScale = Vector3.one;
                    }
                }
            }
        }

        void OnDestroy()
        {
            if (_scrollRect != null)
            {
                _scrollRect.onValueChanged.RemoveListener(ScrollRectOnValueChanged);
                _scrollRect = null;
            }

            if (_pointBtns != null)
            {
                for (int i = 0; i < _pointBtns.Length; i++)
                {
                    _pointBtns[i].onClick.RemoveAllListeners();
                }

                _pointBtns = null;
            }
        }

        //跳转到指定页面
        internal void JumpToPage(int index)
        {
            // The jump is instant; Update then finds the position already on target and clears
            // _isDragEnd on its next frame.
            _curIndex = Mathf.Clamp(index, 0, _totalCount - 1);
            _isDragEnd = true;
            _scrollRect.horizontalNormalizedPosition = _normalizedForPage[_curIndex];

            SetBtnPoints(_curIndex);
        }

        //滑动面板位置发生变化
        void ScrollRectOnValueChanged(Vector2 value)
        {
            var nowX = value.x;

            // The exact ends of the range are ignored, so items and dots are not updated there.
            if (nowX <= 0f || nowX >= 1f)
            {
                return;
            }

            var index = 0;
            var person = 0f;

            // This finds the page interval holding nowX, and person is the fraction across it.
            // With 4 pages (step 1/3) and nowX = 0.5, the interval is 0.333 to 0.667, nowOffset is
            // 0.167 and person is 0.5, below 0.5555, so index = 1. If nothing matches, index and
            // person stay 0.
            for (int i = 1; i < _normalizedForPage.Length; i++)
            {
                if (_normalizedForPage[i - 1] < nowX && nowX <= _normalizedForPage[i])
                {
                    var nowOffset = nowX - _normalizedForPage[i - 1];
                    person = nowOffset / _normalizedForOneOffset;

                    if (person < 0.5555f/*（50/90f）*/)
                    {
                        index = i - 1;
                    }
                    else
                    {
                        index = i;
                    }

                    break;
                }
            }

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnScrollValueChanged(index, person);
            }

            //滑动改变按钮状态
            SetBtnPoints(index);
        }

        //下一页
        void RightPage()
        {
            // This only sets the target page; Update performs the slide.
            _curIndex++;
            _curIndex = Mathf.Clamp(_curIndex, 0, _totalCount - 1);
            _isDragEnd = true;
        }

        //初始化页面
        void Init()
        {
            _items = _scrollContent.GetComponentsInChildren<ViewForDragonsItem>();
            if (_items == null)
            {
                return;
            }
            _totalCount = _items.Length;
            // Every page is taken to have the first item's width.
            var width = _items[0].gameObject.GetComponent<RectTransform>().sizeDelta.x;
            _scrollContent.sizeDelta = new Vector2(_totalCount * width, m_ContenHeight);
            // For example, 4 pages give an offset of 1/3 and page positions 0, 0.333, 0.667 and 1.
            _normalizedForOneOffset = 1f / (_totalCount - 1f);
            _normalizedForPage = new float[_items.Length];

            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].Init(i, ClickAction);
                _normalizedForPage[i] = _normalizedForOneOffset * i;
            }

            // Content starts at page 0, and every item is told so before any scroll event arrives.
            _scrollRect.normalizedPosition = new Vector2(_normalizedForPage[0], 0);
            for (int i = 0; i < _items.Length; i++)
            {
                _items[i].OnScrollValueChanged(0, 0);
            }

            //生成按钮点
            if (m_PointBtnPrefab != null)
            {
                _pointBtns = new Button[_totalCount];
                for (int i = 0; i < _totalCount; i++)
                {
                    // Each dot is a clone placed beside the prefab, and its name stores its page
                    // index for the click handler.
                    var item = UnityEngine.Object.Instantiate(m_PointBtnPrefab, m_PointBtnPrefab.transform.parent);
                    item.transform.localScale = Vector3.one;
                    item.SetActive(true);
                    item.name = i.ToString();
                    //把导航按钮缓存起来
                    _pointBtns[i] = item.GetComponent<Button>();
                    // item is declared inside the loop, so each lambda captures its own dot and
                    // reports that dot's index.
                    _pointBtns[i].GetComponent<Button>().onClick.AddListener(() =>
                    {
                        OnPointClick(item.name);
                    });
                }

                SetBtnPoints(0);
            }
        }

        //盲盒
        void ClickAction(int newIndex)
        {
            // Clicking a page other than the current one scrolls to it; clicking the current page
            // forwards the click to UIRoomSlotMachine.
            if (_curIndex != newIndex)
            {
                newIndex = Mathf.Clamp(newIndex, 0, _totalCount);
                _curIndex = newIndex;
                _isDragEnd = true;
            }
            else
            {
                if (UIRoomSlotMachine.GetInstance() != null)
                {
                    UIRoomSlotMachine.GetInstance().OnItemClick(newIndex);
                }
            }
        }

        //新增 导航按钮被点击 top 2 3
        void OnPointClick(string str)
        {
            int index = 0;
            var isInt = int.TryParse(str, out index);
            // Dot names that fail to parse or are out of range are ignored.
            if (isInt && index >= 0 && index < _pointBtns.Length)
            {
                SetBtnPoints(index);
                _curIndex = index;
                _isDragEnd = true;
            }
        }

        //拖拽结束
        public void OnEndDrag(PointerEventData eventData)
        {
            // x is in normalized units; a positive value means the view moved toward higher pages.
            var x = _scrollRect.horizontalNormalizedPosition - _startX;

            //从起始位置偏移了一个页面的长度
            if (Mathf.Abs(x) > _normalizedForOneOffset)
            {
                // Whole pages crossed are added first: with an offset of 0.333 and x = 0.8, that
                // adds 2.
                _curIndex += (int)(x / _normalizedForOneOffset);
            }

            //更新单页偏移长度
            x = x % _normalizedForOneOffset;

            var next = _normalizedForOneOffset * _nextPageCount;

            if (Mathf.Abs(x) > next)
            {
                if (x > 0)
                {
                    _curIndex++;
                }
                else if (x < 0)
                {
                    _curIndex--;
                }
            }

            _curIndex = Mathf.Clamp(_curIndex, 0, _totalCount - 1);
            _isDragEnd = true;

            SetBtnPoints(_curIndex);
        }

        //销毁按钮监听
        void OnDisable()
        {
            if (m_LeftPageButton != null)
            {
                // RemoveAllListeners also drops listeners added elsewhere; OnEnable adds only this
                // class's handlers back.
                m_LeftPageButton.onClick.RemoveAllListeners();
            }

            if (m_RightPageButton != null)
            {
                m_RightPageButton.onClick.RemoveAllListeners();
            }
        }

        //左
        void LeftPage()
        {
            _curIndex--;
            _curIndex = Mathf.Clamp(_curIndex, 0, _totalCount - 1);
            _isDragEnd = true;
        }

        /// <summary>
        /// 获取当前页码
        /// </summary>
        internal int GetCurIndex()
        {
            // This is the target page, which can differ from the visible one while Update is still
            // easing.
            return _curIndex;
        }
    }
}
