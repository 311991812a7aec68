/*
 * Shows a localized string from LocManager in this GameObject's Text component, refreshing on
 * Start, on enable and whenever a new key or ID is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UGUIGame8LocText : MonoBehaviour
{
    public int locID;
    public LocKey locType;
    // Use this for initialization
    void Start()
    {
        RefestText();
    }

    public void SetTextType(LocKey type)
    {
        locID = (int)type;
        RefestText();
    }

    public void RefestText()
    {
        string tempStr = string.Empty;
        // A positive locID overrides the inspector's locType; zero or negative falls back to
        // locType.
        if (locID > 0)
            tempStr = LMMonoSingleton<LocManager>.GetInstance().GetText((LocKey)locID);
        else
            tempStr = LMMonoSingleton<LocManager>.GetInstance().GetText(locType);
        if (tempStr != null && tempStr.Length > 0)
        {
            // Turns "<br>" markers into line breaks; an empty or null lookup clears the text.
            GetComponent<Text>().text = tempStr.Replace("<br>","\n");
        }
        else
            GetComponent<Text>().text = string.Empty;
        
    }

    public void SetTextID(int dataID)
    {
        locID = dataID;
        RefestText();
    }

    void OnEnable()
    {
        RefestText();
    }
}
