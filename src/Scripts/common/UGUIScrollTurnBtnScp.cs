/*
 * Adds left and right page buttons to a ScrollRect. Every seventh frame Update asks
 * CalTotalPageNum how many viewport-sized pages the content holds. When that count changes, Update
 * shows or hides the arrows, and SetArrayList rebuilds the normalized scroll position of each
 * page. A click that passes CanClick goes to LocalClick, which finds the current page with
 * FindIndex, steps one page, clamps and jumps normalizedPosition to that page's value. Start
 * attaches the button listeners and OnDestroy removes them.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.Extension;

public class UGUIScrollTurnBtnScp : MonoBehaviour
{
	[SerializeField]
	private ScrollRect m_ScrollRect;
	[SerializeField]
	private Button m_LeftBtn;
	[SerializeField]
	private Button m_RightBtn;

	/// <summary>  
	/// 滚动窗体的Transform组件  
	/// </summary>  
	private RectTransform _scrollRectTF;
	/// <summary>  
	/// 当前显示的页索引值  
	/// </summary>  
	private int _pageIndex;
	/// <summary>  
	/// ScrollRect滚动区域中页的总数  
	/// </summary>  
	private int _pageTotal;
	/// <summary>  
	/// 记录ScrollRect滚动区域每一页对应的值  
	/// </summary>  
	private float[] _pageValInScroll = new float[1];
	/// <summary>
	/// Holds the earliest time the next click is accepted, not the time of the last click: each
	/// accepted click sets it to now plus 0.1 s.
	/// </summary>
	private float _lastClickTime;
	private float _clickColdTime = 0.1f;
	/// <summary>  
	/// 显示下一页滚动区域图片  
	/// </summary>  
	void OnRightBtnClick()
	{
		if (!CanClick())
		{
			return;
		}
		_lastClickTime = Time.time + _clickColdTime;
		LocalClick(1);
	} 
	private bool CanClick()
	{
		return _lastClickTime < Time.time;
	}
	/// <summary>  
	/// 计算滚动坐标落在哪一页  
	/// </summary>  

	void FindIndex()
	{
		// Defaults to the last page, which is kept when the position is not before any page value.
		_pageIndex = Mathf.Max(0, _pageTotal - 1);
		for (int i = 0; i < _pageTotal; i++)
		{
			// With 4 pages (values 0, 1/3, 2/3, 1) and x = 0.5, the first value above x is at i =
			// 2, so the page is 1.
			if (m_ScrollRect.horizontal && m_ScrollRect.normalizedPosition.x < _pageValInScroll[i])
			{
				_pageIndex = i - 1;
				if (_pageIndex < 0)
				{
					_pageIndex = 0;
				}
				break;
			}
			// Vertical values run downward (1, 2/3, 1/3, 0), so the test is reversed; for y = 0.5
			// the first value below y is at i = 2, giving page 1.
			if (m_ScrollRect.vertical && m_ScrollRect.normalizedPosition.y > _pageValInScroll[i])
			{
				_pageIndex = i - 1;
				if (_pageIndex < 0)
				{
					_pageIndex = 0;
				}
				break;
			}
		}
	}

	/// <summary>  
	/// 显示前一页滚动区域图片  
	/// </summary>  
	void OnLeftBtnClick()
	{
		if (!CanClick())
		{
			return;
		}
		_lastClickTime = Time.time + _clickColdTime;
		LocalClick(-1);
	}

	/// <summary>  
	/// 隐藏左右按钮  
	/// </summary>  


	void SetArrowButtonVisibility()
	{
		m_LeftBtn.gameObject.SetActive(false);
		m_RightBtn.gameObject.SetActive(false);
	}

	void LocalClick(int pageNum)
	{
		FindIndex();  //以防手动拖动后,再点击进行翻页造成混乱  
		_pageIndex += pageNum;  //点击一次的翻页数量  
		_pageIndex = Mathf.Clamp(_pageIndex, 0, _pageTotal - 1);
		if (m_ScrollRect.horizontal)
		{
			// When both axes are enabled only the horizontal one is paged.
			m_ScrollRect.normalizedPosition = new Vector2(_pageValInScroll[_pageIndex], m_ScrollRect.normalizedPosition.y);
		}
		else if (m_ScrollRect.vertical)
		{
			m_ScrollRect.normalizedPosition = new Vector2(m_ScrollRect.normalizedPosition.x, _pageValInScroll[_pageIndex]);
		}
		FindIndex();  

	}

	/// <summary>  
	/// 设置ScrollRect滚动区域页的总数  
	/// </summary>  
	void SetArrayList(int totalPageNum)
	{
		if (totalPageNum <= 1)
		{
			return;
		}
		_pageTotal = totalPageNum;
		_pageValInScroll = new float[_pageTotal];
		_pageValInScroll[0] = 0;
		// The step between pages is 1 / (n - 1); for n = 2 this already equals the last value, 1.
		_pageValInScroll[1] = 1.0f / (totalPageNum - 1);
		_pageValInScroll[_pageTotal - 1] = 1;
		for (int i = 2; i < _pageTotal - 1; i++)
		{
			_pageValInScroll[i] = _pageValInScroll[i - 1] + _pageValInScroll[1];
		}
		// Vertical normalized position is 1 at the top, so the values are flipped to put page 0 at
		// the top.
		if (m_ScrollRect.vertical)
		{
			for (int i = 0;i < _pageTotal; i++)
			{
				_pageValInScroll[i] = 1 - _pageValInScroll[i];
			}
		}
	}

	void OnDestroy()
	{
		m_LeftBtn.onClick.RemoveListener(OnLeftBtnClick);
		m_RightBtn.onClick.RemoveListener(OnRightBtnClick);
	}

	/// <summary>  
	/// 计算ScrollRect滚动区域中实际的页数  
	/// </summary>  
	private int CalTotalPageNum()
	{
		int totalPage = 0;
		if (m_ScrollRect.horizontal)
		{
			// Pages are the content size divided by the ScrollRect's own size, rounded up: content
			// 1000 over 300 gives 4.
			totalPage = Mathf.CeilToInt(m_ScrollRect.content.sizeDelta.x / _scrollRectTF.sizeDelta.x);
		}
		else if (m_ScrollRect.vertical)
		{
			totalPage = Mathf.CeilToInt(m_ScrollRect.content.sizeDelta.y / _scrollRectTF.sizeDelta.y);
		}
		// Returns -1 when the count is unchanged, which tells Update to skip the rebuild.
		return totalPage == _pageTotal ? -1 : totalPage;
	}
	private void SetArrowButtonVisible()
	{
		m_LeftBtn.gameObject.SetActive(true);
		m_RightBtn.gameObject.SetActive(true);
	}
	void Start()
    {
		_scrollRectTF = m_ScrollRect.transform.GetComponent<RectTransform>();
		m_LeftBtn.onClick.AddListener(OnLeftBtnClick);
		m_RightBtn.onClick.AddListener(OnRightBtnClick);
    }

    // Update is called once per frame
    void Update()
    {
        // Content size is polled here because nothing else triggers a page recount.
        if (Time.frameCount % 7 == 0)
        {
            int totalPage = CalTotalPageNum();
            if (totalPage != -1)
            {
                // A single page hides both arrows and records a total of 1, so later checks return
                // -1 until the content grows.
                if (totalPage == 1)
                {
                    SetArrowButtonVisibility();
                    _pageIndex = 0;
                    _pageTotal = 1;
                    return;
                }
                SetArrowButtonVisible();
                SetArrayList(totalPage);
				FindIndex();
			}
        }
     
    }
}
