/*
 * Positions and fills a panel showing a minimum bet, maximum bet and odds next to a given point.
 * Awake caches the RectTransform and hides the object, so the panel stays hidden until Show or
 * FullShow_Immediately places it; Close and Hide deactivate it again. Placement pushes the panel
 * 3/5 of its height away from the point and clamps the result to fixed bounds. It rotates the
 * panel 90 degrees in vertical mode and widens it to fit the longest text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game7
{
	[RequireComponent(typeof(RectTransform))]
	internal sealed class UIGame7FloatingBox : MonoBehaviour
	{
		internal void FullShow_Immediately(Vector3 a_position, long a_minBet, long a_maxBet, float a_odds, bool a_isVertical)
		{
			Vector3 v = Vector3.zero;
			float num = 0f;
			float num2 = 0f;
			if (a_isVertical)
			{
				v = a_position - new Vector3(this._rectTF.sizeDelta.y * 3f / 5f, 0f);
				num = Mathf.Clamp(v.x, -510f, 510f);
				num2 = Mathf.Clamp(v.y, -157f, 157f);
			}
			else
			{
				v = a_position + new Vector3(0f, this._rectTF.sizeDelta.y * 3f / 5f);
				num = Mathf.Clamp(v.x, -400f, 400f);
				num2 = Mathf.Clamp(v.y, -255f, 255f);
			}
			this._rectTF.position = new Vector3(num, num2, base.transform.parent.position.z);
			this._rectTF.localRotation = Quaternion.Euler(0f, 0f, a_isVertical ? 90f : 0f);
			if (this.m_MinbetValue)
			{
				this.m_MinbetValue.text = StringUtils.FormatBalanceStr(a_minBet);
			}
			if (this.m_MaxbetValue)
			{
				this.m_MaxbetValue.text = StringUtils.FormatBalanceStr(a_maxBet);
			}
			if (this.m_ODDSValue)
			{
				this.m_ODDSValue.text = "x " + a_odds.ToString();
			}
			base.gameObject.SetActive(true);
			float num3 = Mathf.Max(new float[]
			{
				this.m_MinbetValue.preferredWidth,
				this.m_MaxbetValue.preferredWidth,
				this.m_ODDSValue.preferredWidth
			});
			num3 += 120f;
			this._rectTF.sizeDelta = new Vector2(num3 + 110f, this._rectTF.sizeDelta.y);
		}

		private void Awake()
		{
			this._rectTF = base.GetComponent<RectTransform>();
			base.gameObject.SetActive(false);
		}

		internal void Show(Vector3 position, long minBet, long maxBet, float odds, bool isVertical)
		{
			Vector3 target;
			float x;
			float y;
			// With a height of 100 the offset is 60: horizontally, point (390, 200) moves up to
			// (390, 260) and y clamps to 255. Vertically the offset moves the point left along x
			// instead, with bounds of 510 and 157.
			float offset = this._rectTF.sizeDelta.y * 3f / 5f;
			if (isVertical)
			{
				target = position - new Vector3(offset, 0f);
				x = Mathf.Clamp(target.x, -510f, 510f);
				y = Mathf.Clamp(target.y, -157f, 157f);
			}
			else
			{
				target = position + new Vector3(0f, offset);
				x = Mathf.Clamp(target.x, -400f, 400f);
				y = Mathf.Clamp(target.y, -255f, 255f);
			}
			this._rectTF.position = new Vector3(x, y, base.transform.parent.position.z);
			this._rectTF.localRotation = Quaternion.Euler(0f, 0f, isVertical ? 90f : 0f);
			if (this.m_MinbetValue)
			{
				this.m_MinbetValue.text = StringUtils.FormatBalanceStr(minBet);
			}
			if (this.m_MaxbetValue)
			{
				this.m_MaxbetValue.text = StringUtils.FormatBalanceStr(maxBet);
			}
			if (this.m_ODDSValue)
			{
				this.m_ODDSValue.text = "x " + odds.ToString();
			}
			// All three text fields are read here without a null check, so each must be assigned
			// even though the text assignments above allow a missing one. Widths of 80, 95 and 60
			// give 95 + 120 + 110 = 325.
			base.gameObject.SetActive(true);
			float width = Mathf.Max(new float[]
			{
				this.m_MinbetValue.preferredWidth,
				this.m_MaxbetValue.preferredWidth,
				this.m_ODDSValue.preferredWidth
			}) + 120f;
			this._rectTF.sizeDelta = new Vector2(width + 110f, this._rectTF.sizeDelta.y);
		}

		internal void Close()
		{
			base.gameObject.SetActive(false);
		}

		internal void Hide()
		{
			base.gameObject.SetActive(false);
		}

		[SerializeField]
		private Text m_MinbetValue;

		[SerializeField]
		private Text m_MaxbetValue;

		[SerializeField]
		private Text m_ODDSValue;

		private RectTransform _rectTF;
	}
}
