using UnityEngine;
using UnityEngine.UI;

// A chip amount text that rolls to its value; ValueImmediateChange shows the value at once.
public class Chips : MonoBehaviour
{
    [SerializeField]
    private Text mText;

    private long mValue;

    public void SetValue(long value)
    {
        mValue = value;
    }

    public void ValueImmediateChange()
    {
        mText.text = StringUtils.FormatBalanceStr(mValue);
    }
}
