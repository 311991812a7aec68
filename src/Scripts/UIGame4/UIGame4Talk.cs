/*
 * Shows a chat bubble holding either an emote sprite whose name matches or the plain text. Update
 * hides it about three seconds later, and isShow false hides it at once.
 */
using UnityEngine;
using UnityEngine.UI;

// A player's chat bubble: a text or an emote, shown for a while.
public class UIGame4Talk : MonoBehaviour
{
    [SerializeField]
    private Text mContentText;
    [SerializeField]
    private Image mEmojiImage;

    private float mHideTime = -1f;

    public void StartChatAnimation(bool isShow, string iconName, Sprite[] emojiIconList)
    {
        if (!isShow)
        {
            gameObject.SetActive(false);
            return;
        }
        Sprite emoji = null;
        if (emojiIconList != null)
        {
            // The loop does not stop at a match, so when several sprites share the name the last
            // one wins. With no match, iconName is shown as text.
            for (int i = 0; i < emojiIconList.Length; i++)
            {
                if (emojiIconList[i] != null && emojiIconList[i].name == iconName)
                {
                    emoji = emojiIconList[i];
                }
            }
        }
        mEmojiImage.gameObject.SetActive(emoji != null);
        mEmojiImage.sprite = emoji;
        mContentText.gameObject.SetActive(emoji == null);
        mContentText.text = emoji == null ? iconName : string.Empty;
        gameObject.SetActive(true);
        mHideTime = Time.time + 3f;
    }

    private void Update()
    {
        if (mHideTime > 0 && Time.time > mHideTime)
        {
            mHideTime = -1f;
            gameObject.SetActive(false);
        }
    }
}
