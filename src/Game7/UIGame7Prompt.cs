/*
 * Shows a tip as either a text or a sprite, hiding the other, then hides the whole object after
 * duration seconds. A new Show stops the pending hide coroutine and starts a fresh one, so only
 * the latest tip's time counts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
	/// <summary>
	/// The tip over the table: a text or an art-font picture, hidden again after its time.
	/// </summary>
	public class UIGame7Prompt : MonoBehaviour
	{
		public void Show(string text, float duration)
		{
			this.mText.gameObject.SetActive(true);
			this.mText.text = text;
			this.mImage.gameObject.SetActive(false);
			this.StartHide(duration);
		}

		public void Show(Sprite sprite, float duration)
		{
			this.mImage.gameObject.SetActive(true);
			this.mImage.sprite = sprite;
			this.mText.gameObject.SetActive(false);
			this.StartHide(duration);
		}

		private void StartHide(float duration)
		{
			// The object is activated first because Unity cannot start a coroutine on an inactive
			// GameObject.
			base.gameObject.SetActive(true);
			if (this.mHideCor != null)
			{
				base.StopCoroutine(this.mHideCor);
			}
			this.mHideCor = base.StartCoroutine(this.HideLater(duration));
		}

		private IEnumerator HideLater(float duration)
		{
			yield return new WaitForSeconds(duration);
			// Clearing the handle stops a later StartHide from stopping a coroutine that has
			// already ended.
			this.mHideCor = null;
			base.gameObject.SetActive(false);
		}

		private void OnDestroy()
		{
			this.mText = null;
			this.mImage = null;
			this.mHideCor = null;
		}

		[SerializeField]
		private Text mText;

		[SerializeField]
		private Image mImage;

		private Coroutine mHideCor;
	}
}
