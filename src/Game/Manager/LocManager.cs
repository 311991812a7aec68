/*
 * Loads the language table once in Init, then answers text lookups by LocKey in the language saved
 * in PlayerPrefs. Until Init runs, each lookup returns the key's enum name.
 */
using System.Collections.Generic;
using FenbeNex;
using UnityEngine;

// Texts by key from the language table (Resources/Language.txt), in the language saved under LocalStore.KEY_LANGUAGE.
public partial class LocManager : LMMonoSingleton<LocManager>
{
    private Dictionary<int, LanguageItem> mLanguageDic;
    private List<LocalizationItem> mLocalizationList;

    public void Init()
    {
        Language language = new Language();
        string[] lines = Resources.Load<TextAsset>("Language").text.Split('\n');
        // Starting at 1 skips the header row; lines with fewer than six tab-separated columns,
        // such as a trailing empty line, are skipped.
        for (int i = 1; i < lines.Length; i++)
        {
            string[] values = lines[i].TrimEnd('\r').Split('\t');
            if (values.Length < 6)
            {
                continue;
            }
            // The columns are the id, then CN, EN, VI, TH and IN; a non-numeric id makes int.Parse
            // throw.
            language.mSzDataList.Add(new LanguageItem { mID = int.Parse(values[0]), cnValue = values[1], enValue = values[2], viValue = values[3], thValue = values[4], inValue = values[5] });
        }
        mLanguageDic = new Dictionary<int, LanguageItem>();
        foreach (LanguageItem item in language.mSzDataList)
        {
            // For a duplicate id, the last row wins.
            mLanguageDic[item.mID] = item;
        }
        mLocalizationList = new List<LocalizationItem>
        {
            new LocalizationItem { mLanguage = "EN", mLanguageDes = "English" },
            new LocalizationItem { mLanguage = "IN", mLanguageDes = "Bahasa Indonesia" },
            new LocalizationItem { mLanguage = "TH", mLanguageDes = "ภาษาไทย" },
        };
    }

    public string GetText(LocKey key)
    {
        LanguageItem item;
        if (mLanguageDic == null || !mLanguageDic.TryGetValue((int)key, out item))
        {
            return key.ToString();
        }
        string text = item.enValue;
        // The saved code defaults to EN, and any code not listed below also falls back to English.
        switch (PlayerPrefs.GetString(LocalStore.KEY_LANGUAGE, "EN"))
        {
            case "CN": text = item.cnValue; break;
            case "VI": text = item.viValue; break;
            case "TH": text = item.thValue; break;
            case "IN": text = item.inValue; break;
        }
        // An empty cell in the chosen language falls back to the English cell.
        return string.IsNullOrEmpty(text) ? item.enValue : text;
    }

    public List<LocalizationItem> GetLocalization()
    {
        return mLocalizationList;
    }
}
