/*
 * Holds the UI of one room entry. SetData keeps the room number in Number and writes it, together
 * with the player name, to whichever texts are assigned. The page wires m_EnterButton to its own
 * click handler, so the item itself handles no clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game20
{
    // One room of the room page: its number and the player in it; its button enters it.
    internal class UIRoomSDDeluxePageItem : MonoBehaviour
    {
        [SerializeField] protected Image m_BkgImage;
        [SerializeField] protected Text m_NumberText;
        [SerializeField] protected Text m_NameText;
        [SerializeField] internal Button m_EnterButton;

        /// <summary>
        /// Set by SetData to the number last shown.
        /// </summary>
        internal int Number { get; private set; }

        /// <summary>
        /// The index is not used here, and the result is true on every path.
        /// </summary>
        internal virtual bool SetData(int index, int number, string text)
        {
            Number = number;
            if (m_NumberText != null)
            {
                m_NumberText.text = number.ToString();
            }
            if (m_NameText != null)
            {
                m_NameText.text = text;
            }
            return true;
        }

        internal virtual bool bivd(int index, int number, string text)
        {
            Number = number;
            if (m_NumberText != null)
            {
                m_NumberText.text = number.ToString();
            }
            if (m_NameText != null)
            {
                m_NameText.text = text;
            }
            return true;
        }
    }
}
