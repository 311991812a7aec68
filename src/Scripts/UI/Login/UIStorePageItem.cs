using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using System;

public class UIStorePageItem : MonoBehaviour
{
	[SerializeField]
	private Text m_ChipsValueText;   // Amount of chips to be bought
	[SerializeField]
	private Text m_ChipsMoneyText;   // Amount required to purchase the chips
	[SerializeField]
	private Text m_CurrencyCodeText; // Currency code of the amount required
	[SerializeField]
	private Image m_ChipsShowImage;  // Demo image of the chips
	[SerializeField]
	private Button m_BuyButton;      // Buy button


	public void Init(string amount, Product p, Action<string> onPurchase, Sprite sprite)
	{
		m_ChipsValueText.text = amount; 

		// Curency price format
		m_ChipsMoneyText.text = p.metadata.localizedPrice.ToString();

		// Format of currency
		m_CurrencyCodeText.text = p.metadata.isoCurrencyCode;

		// Image to be displayed
		m_ChipsShowImage.sprite = sprite;

		// Can click to the payment page
		m_BuyButton.onClick.AddListener (() => {
			if (onPurchase != null && !string.IsNullOrEmpty(p.definition.id))
			{
				onPurchase(p.definition.id);
			}
		});
	}
}
