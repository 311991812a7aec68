using UnityEngine;
using UnityEngine.UI;

namespace Evrolia
{
    /// <summary>
    /// One page of the slot hall's pager (ViewForDragons): full size while it is the page shown, smaller beside it;
    /// its button asks the pager to go to it.
    /// </summary>
    internal sealed class ViewForDragonsItem : MonoBehaviour
    {
        [SerializeField]
        Button m_Button;
        // the scale of a page beside the one shown
        [SerializeField]
        float m_SideScale = 0.8f;

        int _index;
        System.Action<int> _clickAction;

        internal void Init(int index, System.Action<int> clickAction)
        {
            _index = index;
            _clickAction = clickAction;
            if (m_Button != null)
            {
                m_Button.onClick.RemoveListener(OnClick);
                m_Button.onClick.AddListener(OnClick);
            }
        }

        // index: the page nearest the centre; person: how far the drag is between that page and the next (0..1)
        internal void OnScrollValueChanged(int index, float person)
        {
            float near = _index == index ? 1f - person : (_index == index + 1 ? person : 0f);
            float scale = Mathf.Lerp(m_SideScale, 1f, Mathf.Clamp01(near));
            transform.localScale = new Vector3(scale, scale, 1f);
        }

        void OnClick()
        {
            if (_clickAction != null)
            {
                _clickAction(_index);
            }
        }
    }
}
