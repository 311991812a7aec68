using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One game tile of the lobby carousel (InfiniteLoopView), named by its game id: it takes the place, scale and order
/// the carousel gives it; a drag scrolls the carousel, a click brings the tile to the centre or opens its game.
/// </summary>
internal class InfiniteLoopViewItem : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler
{
	// shown on the tile in the centre
	[SerializeField] GameObject m_SelectGo;
	// shown on a game the player may not play
	[SerializeField] GameObject m_LockGo;

	internal int itemIndex;

	private float _fOffset;
	private int _iSortIndex;
	private int _iCount = 1;
	private bool _bPermission = true;
	private InfiniteLoopView _belongManager;

	// the steps from the centre, by the place in the sorted row
	internal int ItemOffset
	{
		// The sort place minus half the count: with 5 tiles, place 0 gives -2 and place 4 gives 2.
		// _iCount stays 1 until the first UpdateByOffset.
		get { return _iSortIndex - _iCount / 2; }
	}

	internal void SetOffset(float offset)
	{
		_fOffset = offset;
	}

	internal float GetOffset()
	{
		return _fOffset;
	}

	internal void SetBelongManager(InfiniteLoopView manager)
	{
		_belongManager = manager;
	}

	internal void SetShow(bool show)
	{
		if (m_SelectGo != null)
		{
			m_SelectGo.SetActive(show);
		}
		if (show)
		{
			// The last sibling draws on top of the others.
			transform.SetAsLastSibling();
		}
	}

	internal void SetPermissionState(bool permission)
	{
		_bPermission = permission;
		if (m_LockGo != null)
		{
			m_LockGo.SetActive(!permission);
		}
	}

	// the place in the row sorted by position: the tiles further right draw over the ones before
	internal void AddChildIndex(int index)
	{
		_iSortIndex = index;
		transform.SetSiblingIndex(index);
	}

	internal void UpdateByOffset(float x, float y, float scale, float depth, int count)
	{
		_iCount = count;
		transform.localPosition = new Vector3(x, y, 0);
		transform.localScale = new Vector3(scale, scale, 1);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// A locked tile ignores clicks but still drags the carousel.
		if (_belongManager == null || !_bPermission)
		{
			return;
		}
		_belongManager.ChangeItemStatus(this);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (_belongManager != null)
		{
			_belongManager.ChangeDragStatus(eventData.delta);
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (_belongManager != null)
		{
			_belongManager.FindCenterNearestItem();
		}
	}
}
