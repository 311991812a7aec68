/*
 * Shows one chat bubble and hides it three seconds later. SetTalk looks for an emote sprite whose
 * name equals the content and otherwise shows the content as text; it mirrors the bubble for the
 * right side, and Update hides it once the deadline passes. Calling SetTalk again restarts the
 * three seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game5
{
    // A player's chat bubble: a text or an emote (a sprite of that name), on the left or right, shown for a while.
    public class UIGame5Talk : MonoBehaviour
    {
        [SerializeField]
        private Text mContentText;
        [SerializeField]
        private Image mEmojiImage;

        private float mHideTime = -1f;

        public void SetTalk(bool isLeft, string content, Sprite[] sprites)
        {
            Sprite emoji = null;
            if (sprites != null)
            {
                for (int i = 0; i < sprites.Length; i++)
                {
                    // There is no break, so if several sprites share the name, the last one wins;
                    // the match is exact and case-sensitive.
                    if (sprites[i] != null && sprites[i].name == content)
                    {
                        emoji = sprites[i];
                    }
                }
            }
            transform.localScale = new Vector3(isLeft ? 1f : -1f, 1f, 1f);
            // The text takes the bubble's x scale, so when it sits under a mirrored bubble, the
            // two flips cancel and the words read forward.
            mContentText.transform.localScale = transform.localScale;
            mEmojiImage.gameObject.SetActive(emoji != null);
            mEmojiImage.sprite = emoji;
            mContentText.gameObject.SetActive(emoji == null);
            mContentText.text = emoji == null ? content : string.Empty;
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
}
