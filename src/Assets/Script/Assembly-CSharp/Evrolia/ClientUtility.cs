using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// Amounts' count-up tweens (the text by StringUtils.FormatBalanceStr).
internal static class ClientUtility
{

    // An amount with two decimals kept as whole hundredths.
    internal static long DoubleToLongWithDecimal(double amount)
    {
        // Amounts are kept as hundredths, e.g. 12.34 gives 1234. Math.Round rounds halves to even,
        // so 0.125 gives 12.
        return (long)System.Math.Round(amount * 100d);
    }

    // The text counts from one amount to the other.
    internal static Tweener UpdateTextToValue(Text text, long from, long to)
    {
        // The tween counts its own copy of the amount, and each step is written to the text
        // formatted.
        long current = from;
        return DOTween.To(() => current, value => { current = value; text.text = StringUtils.FormatBalanceStr(value); }, to, 0.5f);
    }

    // The same; with the effect, the text grows while it counts.
    internal static Tweener UpdateTextToValueAndAddEffect(Text text, long from, long to, bool effect)
    {
        if (effect)
        {
            // The scale runs beside the count. Only the count tween is returned, so killing it
            // leaves the scale to finish.
            PlayTextScaleEffect(text, 1.2f);
        }
        return UpdateTextToValue(text, from, to);
    }

    // The text grows and comes back.
    internal static Tweener PlayTextScaleEffect(Text text, float scale)
    {
        // Two yoyo loops grow the text to scale in 0.15 s and bring it back, 0.3 s in all.
        return text.transform.DOScale(scale, 0.15f).SetLoops(2, LoopType.Yoyo);
    }
}
