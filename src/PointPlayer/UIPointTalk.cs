/*
 * Shows a chat bubble with either text or an emoji picked by sprite name, and hides it three
 * seconds after the last message.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PointGame
{
	/// <summary>
	/// 聊天气泡：文字或表情
	/// </summary>
	public class UIPointTalk : MonoBehaviour
	{
		[SerializeField]
		private Text mText;

		[SerializeField]
		private Image mEmoj;

		private float mHideTime;

		public void SetTalk(bool isText, string content, Sprite[] sprites)
		{
			gameObject.SetActive(true);
			mText.gameObject.SetActive(isText);
			mEmoj.gameObject.SetActive(!isText);
			if (isText)
			{
				mText.text = content;
			}
			else if (sprites != null)
			{
				// There is no break, so when several sprites share the name the last one wins. No
				// match keeps the previous emoji.
				for (int i = 0; i < sprites.Length; i++)
				{
					if (sprites[i] != null && sprites[i].name == content)
					{
						mEmoj.sprite = sprites[i];
					}
				}
			}
			// Each call moves the hide time to three seconds from now, so a new message restarts
			// the timer.
			mHideTime = Time.time + 3f;
		}

		private void Update()
		{
			if (Time.time > mHideTime)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
