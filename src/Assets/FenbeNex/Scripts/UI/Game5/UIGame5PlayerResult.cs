/*
 * Shows or hides a player's win or lose badge with its text. Both show paths go through
 * ShowWinOrLose, which activates the object and exactly one of the two badges, and Hide turns all
 * three off.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // The result over a player after the dominoes are compared: win or lose, with the hand's text.
    public class UIGame5PlayerResult : MonoBehaviour
    {
        [SerializeField]
        private GameObject mWinObj;
        [SerializeField]
        private GameObject mLoseObj;
        [SerializeField]
        private Text mResultText;

        public void ShowWin(int cardType, string text)
        {
            // A null or empty text falls back to the hand's number, so ShowWin(7, null) shows "7".
            ShowWinOrLose(true, string.IsNullOrEmpty(text) ? cardType.ToString() : text);
        }

        public void ShowWinOrLose(bool isWin, string text)
        {
            gameObject.SetActive(true);
            mWinObj.SetActive(isWin);
            mLoseObj.SetActive(!isWin);
            mResultText.text = text;
        }

        public void Hide()
        {
            mWinObj.SetActive(false);
            mLoseObj.SetActive(false);
            gameObject.SetActive(false);
        }
    }
}
