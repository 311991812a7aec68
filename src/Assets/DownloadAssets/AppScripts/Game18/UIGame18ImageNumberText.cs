/*
 * Draws a numeric string with sprite images. Setting text stores the value, with null becoming
 * empty, and redraws at once. Commas are dropped, digits fill the image slots from the right,
 * slots to the left of the number are hidden, and the sprite is chosen by the digit's value.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game18
{
    // A number shown with digit sprites (games 18, 20 and 21): one image per digit, right-aligned.
    internal sealed class UIGame18ImageNumberText : MonoBehaviour
    {
        [SerializeField] private Image[] m_TextImgChilds;
        [SerializeField] private Sprite[] m_TextImageSpts;

        private string _text = string.Empty;

        internal string text
        {
            get { return _text; }
            set
            {
                _text = value ?? string.Empty;
                ShowDigits();
            }
        }

        private void ShowDigits()
        {
            if (m_TextImgChilds == null || m_TextImageSpts == null)
            {
                return;
            }
            string digits = _text.Replace(",", string.Empty);
            for (int i = 0; i < m_TextImgChilds.Length; i++)
            {
                // Example: "1,234" becomes "1234"; with 6 slots, slot 0 gets index -2 and is
                // hidden, and slot 5 gets index 3, the digit 4. A number longer than the slots
                // loses its leftmost digits.
                int charIndex = digits.Length - m_TextImgChilds.Length + i;
                Image img = m_TextImgChilds[i];
                if (img == null)
                {
                    continue;
                }
                bool show = charIndex >= 0 && char.IsDigit(digits[charIndex]);
                img.gameObject.SetActive(show);
                if (show && digits[charIndex] - '0' < m_TextImageSpts.Length)
                {
                    img.sprite = m_TextImageSpts[digits[charIndex] - '0'];
                }
            }
        }
    }
}
