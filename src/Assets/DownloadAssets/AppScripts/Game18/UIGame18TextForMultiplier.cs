/*
 * Keeps the index of the lit multiplier and recolours the whole row on every change: the entry at
 * _current gets m_LitColor, and all others get m_DimColor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // The free games' multiplier row (x1, x2, x3 ...): the current one is lit.
    internal sealed class UIGame18TextForMultiplier : MonoBehaviour
    {
        [SerializeField] private Text[] m_MultiplierTexts;
        [SerializeField] private Color m_LitColor = Color.yellow;
        [SerializeField] private Color m_DimColor = Color.gray;

        /// <summary>
        /// -1 means none lit; any index outside the array also leaves every entry dim, since no i
        /// matches it.
        /// </summary>
        private int _current = -1;

        internal int Current
        {
            get { return _current; }
        }

        internal void Init()
        {
            // Reset also paints the row, so every entry starts in the dim colour.
            ResetMultiplier();
        }

        // Lights the multiplier at index.
        internal void SetMultiplier(int index)
        {
            _current = index;
            ShowAll();
        }

        // No multiplier lit.
        internal void ResetMultiplier()
        {
            _current = -1;
            ShowAll();
        }

        private void ShowAll()
        {
            if (m_MultiplierTexts == null)
            {
                return;
            }
            for (int i = 0; i < m_MultiplierTexts.Length; i++)
            {
                if (m_MultiplierTexts[i] != null)
                {
                    m_MultiplierTexts[i].color = i == _current ? m_LitColor : m_DimColor;
                }
            }
        }
    }
}
