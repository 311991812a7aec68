/*
 * Static extension helpers and shared tuning constants for UI code. They cover two-decimal number
 * strings, truncating conversions to long, DOTween counting animations on text components, a
 * background-music mute flag kept in PlayerPrefs, and opening one of two bank page variants.
 * SetMuted writes and IsSoundOn reads the same preference key, where a stored 1 means muted and 0
 * or an absent key means sound is on.
 */
using UnityEngine.UI;
using DG.Tweening;
using Game17New;
using UnityEngine;
using Game18;

internal static class Utils
{
    internal static string ToN2String(this double value)
    {
        // "N2" follows the current culture, so 1234.5 becomes "1,234.50" under en-US: group
        // separators and exactly two decimals.
        return value.ToString("N2");
    }

    internal static string ToN2String(this float value)
    {
        return value.ToString("N2");
    }

    internal static long ToLong(this double value)
    {
        long result = 0;
        // The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        result = (long)value;
        return result;
    }

    internal static readonly int DefaultCount = 3;

    internal static readonly float TweenShortDuration = 0.25f;

    internal static readonly float TweenLongDuration = 3f;

    internal static readonly float HalfSecond = 0.5f;

    internal static readonly long DefaultPercent = 80L;

    internal static readonly float ThreeSeconds = 3f;

    internal static readonly float OneSecond = 1f;

    internal static readonly float ShortDelay = 0.5f;

    internal static readonly float FadeDuration = 0.5f;

    internal static readonly float LongDelay = 1f;

    internal static readonly float MoveDuration = 0.5f;


    internal static DG.Tweening.Tweener TweenNumber(this Text text, long from, long to, bool isLong = false)
    {
        // The isLong flag switches the count-up from 0.25 seconds to 3 seconds.
        float num = (!isLong) ? Utils.TweenShortDuration : Utils.TweenLongDuration;
        // DOTween interpolates a long from the captured start value to the target, and each step
        // writes the value as a formatted balance. The tween is returned so the caller can chain
        // or kill it.
        DG.Tweening.Tweener t = DG.Tweening.DOTween.To(() => from, delegate (long x)
        {
            text.text = StringUtils.FormatBalanceStr(x);
        }, to, num);
        return t;
    }

    /// <summary>
    /// Level 1 maps to 4 and level 2 to 5. Every other value, including 0 and negatives, maps to 6.
    /// </summary>
    internal static int GetCountForLevel(int level)
    {
        if (level == 1)
        {
            return 4;
        }
        if (level == 2)
        {
            return 5;
        }
        return 6;
    }

    internal static long ToLong(this float value)
    {
        long result = 0;
        result = (long)value;
        return result;
    }

    internal static void SetMuted(bool muted)
    {
        // Muted is stored as 1, which IsSoundOn reads as off because it only treats values of 0 or
        // below as on.
        int value = muted ? 1 : 0;
        PlayerPrefs.SetInt(OptionPref.S_Bgm, value);
        LMMonoSingleton<SoundManager>.GetInstance().MuteBGM();
    }

    internal static void OpenBankPage(bool isAllowBack)
    {
        // Only the live app identifier on a non-Windows player gets the S_BANK page. Every other
        // combination opens the vertical bank page.
        if (Application.identifier == LoginManager.NORMAL_APP_LIVE_ID && Application.platform != RuntimePlatform.WindowsPlayer)
        {
            GameObject gameObject = UIManager.OpenPage(UIManager.S_BANK, false);
            if (gameObject != null)
            {
                UIBankGartaroPage component = gameObject.GetComponent<UIBankGartaroPage>();
                if (component != null)
                {
                    component.OpenBankPage(isAllowBack, true, string.Empty);
                }
            }
        }
        else
        {
            GameObject gameObject2 = UIManager.OpenPage(UIManager.S_BANK_VERTICAL, false);
            if (gameObject2 != null)
            {
                UIBankPageForVertical component2 = gameObject2.GetComponent<UIBankPageForVertical>();
                if (component2 != null)
                {
                    component2.OpenBankPage(isAllowBack, true, string.Empty, false);
                }
            }
        }
    }

    internal static bool IsSoundOn()
    {
        // The default of 0 means sound counts as on until SetMuted(true) has been called.
        int @int = PlayerPrefs.GetInt(OptionPref.S_Bgm, 0);
        return @int <= 0;
    }

    internal static DG.Tweening.Tweener TweenNumber(this UIGame18ImageNumberText text, long from, long to, float duration)
    {
        // Unlike the Text overload, this writes the plain integer without balance formatting, and
        // the caller sets the duration.
        DG.Tweening.Tweener t = DG.Tweening.DOTween.To(() => from, delegate (long x)
        {
            text.text = x.ToString();
        }, to, duration);
        return t;
    }
}
