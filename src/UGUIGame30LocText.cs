/*
 * Fills the sibling Text component with a localized string from the LocManager singleton,
 * reloading it whenever the component is enabled, started or given a new key.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 多语言显示文本
/// </summary>
public class UGUIGame30LocText : MonoBehaviour
{
    public int locID;
    public Game30LocKey locType;

    /// <summary>
    /// This runs as well as Start, so the first activation loads the text twice.
    /// </summary>
    void OnEnable()
    {
        ReLoadString();
    }

    public void SetLocID(int ID)
    {
        this.locID = ID;
        ReLoadString();
    }


    // Use this for initialization
    void Start()
    {
        ReLoadString();
    }

    public void SetLocID(Game30LocKey type)
    {
        this.locID = (int)type;
        ReLoadString();
    }

    /// <summary>
    /// A positive locID takes precedence; otherwise the serialized locType enum is used, so a locID
    /// of 0 or below falls back to it. &lt;br&gt; markers become newlines, and a null or empty
    /// lookup clears the text.
    /// </summary>
    public void ReLoadString()
    {
        string localization = string.Empty;
        if (locID > 0)
        {
            localization = LMMonoSingleton<LocManager>.GetInstance().GetText((Game30LocKey)locID);
        }
        else
        {
            localization = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
        }

        if (localization != null && localization.Length > 0)
        {
            GetComponent<Text>().text = localization.Replace("<br>", "\n");
        }
        else
        {
            GetComponent<Text>().text = string.Empty;
        }
    }

    public void SetLocalizeKey(int value)
    {
        this.locID = value;
        ReLoadString();
    }

    public void SetLocalizeKey(Game30LocKey value)
    {
        this.locID = (int)value;
        ReLoadString();
    }
}
