/*
 * Represents one selectable language row. FloatInfo stores the language tag and a callback and
 * shows the description. A button click hands the item to that callback, and BindingPanel shows or
 * hides the selected look.
 */
using FenbeNex;
using UnityEngine;
using UnityEngine.UI;
public class UISettingPageItem : MonoBehaviour {
    public delegate void OnItemEvent(UISettingPageItem item);    
	[SerializeField]
	Button mItemButton;
	[SerializeField]
	Text mLanguageText;
	[SerializeField]
	Image mMarkImage;

	string mLanguageTag = string.Empty;
	public OnItemEvent onItemEvent;
	//数据绑定
	public void FloatInfo(LocalizationItem info,OnItemEvent onItemEvent)
	{
		this.mLanguageTag = info.mLanguage;
		this.onItemEvent = onItemEvent;
		mLanguageText.text = info.mLanguageDes;
	}


	//绑定面板
	public void BindingPanel(bool flag)
	{
		// Selected rows show the mark with white text; others hide it and use black text.
		mMarkImage.gameObject.SetActive(flag);
		if(flag)
		{
			mLanguageText.color = Color.white;
		}else{
			mLanguageText.color = Color.black;
		}
	}
	//item 选中
	void UISettingPageItemClick()
	{
		// Clicks before FloatInfo assigns a callback are ignored.
		if (onItemEvent != null) {
			onItemEvent (this);
		}
	}
	void OnEnable()
	{
		mItemButton.onClick.AddListener (UISettingPageItemClick);
	}
	void OnDisable()
	{
		mItemButton.onClick.RemoveListener (UISettingPageItemClick);
	}

	//获取语言字段
	public string GetLanguage()
	{
		return mLanguageTag;
	}
	void Start ()
	{
	}
    void OnDestroy()
    {
        onItemEvent = null;
        mItemButton = null;
        mLanguageText = null;
        mMarkImage = null;
    }
}
