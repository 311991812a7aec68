/*
 * Builds a dropdown from a string list: the three buttons toggle a list panel, opening it creates
 * one item prefab per value and closing it destroys them, and picking an item updates the shown
 * text and raises the callbacks. The text in mCurText doubles as the selection state, matched
 * against the values to place the checkmark and find the index. Static helpers pick a language
 * from a stored preference or the system language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDropDown : MonoBehaviour
{
    /// <summary>
    /// Pixel height of one item row; rows are stacked downward by this step and the panel height is
    /// rows times this.
    /// </summary>
    const int mItemHeight = 32;
    /// <summary>
    /// Panel height used when there are no values, so the open panel is not zero high.
    /// </summary>
    const int mListViewEmptyHeight = 8;

    [SerializeField]
    private Button mDropDownBtn;
    [SerializeField]
    private Button mDropDownImgBtn;
    [SerializeField]
    private GameObject mListViewGo;
    [SerializeField]
    private GameObject mItemPrefab;

    [SerializeField]
    public Text mCurText;

    [SerializeField]
    private Button hideImageBtn;

    [SerializeField]
    private List<string> valueLists;

    public delegate void OnItemEvent(int index);
    public OnItemEvent onItemEvent;

    public delegate void OnValueChange(string curText);
    public OnValueChange onValueChange;


    void Awake()
    {
    }

    void OnDestroy()
    {
        mDropDownBtn = null;
        mDropDownImgBtn = null;
        mListViewGo = null;
        mItemPrefab = null;
        mCurText = null;
        hideImageBtn = null;
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable so re-enabling does not add a second one;
    /// the mask starts hidden each time.
    /// </summary>
    void OnEnable()
    {
        mDropDownBtn.onClick.AddListener(OnShowMaskShowListEvent);
        mDropDownImgBtn.onClick.AddListener(OnShowMaskShowListEvent);
        hideImageBtn.onClick.AddListener(OnShowMaskShowListEvent);
        hideImageBtn.gameObject.SetActive(false);
    }

    void OnDisable()
    {
        mDropDownBtn.onClick.RemoveListener(OnShowMaskShowListEvent);
        mDropDownImgBtn.onClick.RemoveListener(OnShowMaskShowListEvent);
        hideImageBtn.onClick.RemoveListener(OnShowMaskShowListEvent);
    }

    private void OnShowMaskShowListEvent()
    {
        OnShowMaskShowListEvent_New();
    }

    /// <summary>
    /// The panel's own active flag is the open/closed state, so the dropdown button, its image and
    /// the mask all share this one toggle.
    /// </summary>
    private void OnShowMaskShowListEvent_New()
    {
        if (mListViewGo.activeSelf)
        {
            OnCloseMask_New();
        }
        else
        {
            OnOpenMask_New();
        }
    }

    private void OnOpenMask_New()
    {
        // The mask button is shown only while the list is open, so a click on it closes the list.
        hideImageBtn.gameObject.SetActive(true);

        if (valueLists.Count == 0)
        {
            mListViewGo.GetComponent<RectTransform>().sizeDelta = new Vector2(mListViewGo.GetComponent<RectTransform>().sizeDelta.x, mListViewEmptyHeight);
        }
        else
        {
            for (int i = 0; i < valueLists.Count; ++i)
            {
                Transform tr = Instantiate<GameObject>(mItemPrefab, mListViewGo.transform).transform;
                // Items stack downward from the top: with three values they sit at y 0, -32 and
                // -64, and the panel becomes 96 high.
                tr.localPosition = new Vector3(0, mItemHeight * i * (-1), 0);
                SetButtomByPool(tr, i);
            }

            mListViewGo.GetComponent<RectTransform>().sizeDelta = new Vector2(mListViewGo.GetComponent<RectTransform>().sizeDelta.x, mItemHeight * valueLists.Count);
        }

        mListViewGo.SetActive(true);
    }

    private void OnCloseMask_New()
    {
        hideImageBtn.gameObject.SetActive(false);

        for (int i = 0; i < mListViewGo.transform.childCount; ++i)
        {
            int index = i;
            mListViewGo.transform.GetChild(i).GetComponent<Button>().onClick.RemoveListener(delegate { OnChangeItem(mListViewGo.transform.GetChild(index).gameObject); });
            // Destroy is deferred to the end of the frame, so childCount and GetChild(i) stay
            // valid while this loop runs.
            GameObject.Destroy(mListViewGo.transform.GetChild(i).gameObject);
        }

        mListViewGo.SetActive(false);
    }

    void OnChangeItem(GameObject goBtn)
    {
        mCurText.text = goBtn.transform.Find("Item_Text").GetComponent<Text>().text;

        if (onValueChange != null)
        {
            onValueChange(mCurText.text);
        }

        // Closing happens before onItemEvent, so that callback runs after the items are scheduled
        // for destruction.
        OnCloseMask_New();

        // The index is found by text, so with duplicate values the first match is reported, and a
        // text not in the list raises no event.
        if (onItemEvent != null)
        {
            for (int i = 0; i < valueLists.Count; ++i)
            {
                if (mCurText.text == valueLists[i])
                {
                    onItemEvent(i);
                    break;
                }
            }
        }
    }

    void SetButtomByPool(Transform bgp, int index)
    {
        Image tk = bgp.Find("Item_Checkmark").GetComponent<Image>();
        bgp.GetComponentInChildren<Text>().text = valueLists[index];

        GameObject goBtn = bgp.gameObject;
        // Only the row whose text equals the shown text gets its checkmark.
        if (valueLists[index] == mCurText.text)
        {
            tk.enabled = true;
        }
        else
        {
            tk.enabled = false;
        }

        goBtn.GetComponent<Button>().onClick.AddListener(delegate { OnChangeItem(bgp.gameObject); });
        // The row object is renamed to its index, e.g. "2" for the third value.
        bgp.name = index + "";
        goBtn.SetActive(true);
    }

    /// <summary>
    /// 增加选项
    /// </summary>
    /// <param name="value">选项值</param>
    public void AddValue(string value)
    {
        if (valueLists == null)
        {
            valueLists = new List<string>();
        }

        if (valueLists != null)
        {
            valueLists.Add(value);
        }

        // The first value added while nothing is shown becomes the shown text.
        if (mCurText.text == string.Empty)
        {
            mCurText.text = value;
        }
    }

    /// <summary>
    /// 清除所有选项
    /// </summary>
    public void ClearValues()
    {
        if (valueLists == null)
        {
            valueLists = new List<string>();
        }

        valueLists.Clear();

        // Emptying the text lets the next AddValue make its value the shown text.
        mCurText.text = string.Empty;
    }

    /// <summary>
    /// 获取当前语言
    /// </summary>
    public static GameDataCenter.Language GetLanguage()
    {
        string local = GetLocal();

        // Any stored code other than EN or TH falls through to this default, e.g. "FR" gives
        // enLanguage_IN.
        GameDataCenter.Language language = GameDataCenter.Language.enLanguage_IN;

        switch (local)
        {
            case "EN":
                language = GameDataCenter.Language.enLanguage_EN;
                break;
            case "TH":
                language = GameDataCenter.Language.enLanguage_TH;
                break;
            case "IN":
                language = GameDataCenter.Language.enLanguage_IN;
                break;
            default:
                break;
        }

        return language;
    }

    /// <summary>
    /// 获取当前国家
    /// </summary>
    public static string GetLocal()
    {
        // A stored preference wins; only when it is missing or empty is the system language used,
        // and anything but Indonesian or Thai gives "EN".
        string status = PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE, string.Empty);
        if (string.IsNullOrEmpty(status))
        {
            if (Application.systemLanguage == SystemLanguage.Indonesian)
            {
                status = "IN";
            }
            else if (Application.systemLanguage == SystemLanguage.Thai)
            {
                status = "TH";
            }
            else {
                status = "EN";
            }
        }

        return status;
    }
}
