using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's chat bubble at the Big Two table: a line of text or an emote, hidden again after a while.
/// </summary>
public class UIGame14Talk : MonoBehaviour
{
    [SerializeField]
    private Text mText;

    [SerializeField]
    private Image mEmotion;

    private float mShowTime = 3f;

    /// <summary>
    /// Shows content: the emote of that name when sprites holds one, else the text.
    /// </summary>
    public void ShowTalk(bool isShow, string content, Sprite[] sprites)
    {
        CancelInvoke("Hide");
        gameObject.SetActive(isShow);
        if (!isShow)
        {
            return;
        }
        Sprite emotion = null;
        if (sprites != null)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                if (sprites[i] != null && sprites[i].name == content)
                {
                    emotion = sprites[i];
                    break;
                }
            }
        }
        mEmotion.gameObject.SetActive(emotion != null);
        mText.gameObject.SetActive(emotion == null);
        if (emotion != null)
        {
            mEmotion.sprite = emotion;
        }
        else
        {
            mText.text = content;
        }
        Invoke("Hide", mShowTime);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
