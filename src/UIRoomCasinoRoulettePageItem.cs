/*
 * Shows one roulette table entry in a list: its IDR text, player count and recent results. A click
 * is reported as the configured enTableType through the onClick delegate. Set, or its alias
 * SetData, fills the texts, and SetBonustext colors each result through UIGame7Config.
 */
using FenbeNex;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game7;

public class UIRoomCasinoRoulettePageItem : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private Text mIDRValueText;
    /// <summary>
    /// 当前人数
    /// </summary>
    [SerializeField] private Text mPlayerNumText;

    /// <summary>
    /// 记录历史投注记录,没有投注的时候显示为空
    /// </summary>
    [SerializeField] private Text[] mHistoryText;
    /// <summary>
    /// 表类型
    /// </summary>
    [SerializeField] private enTableType mTableType;

    public delegate void OnClick(enTableType tableType);

    /// <summary>
    /// A single delegate assigned by the owner; while it is null, clicks are ignored.
    /// </summary>
    public OnClick onClick;

    public struct Data
    {
        public string IDR;
        public int userNum;
        public int[] mHistoryResult;

        public int roomId;
    }

    private void SetIDRValueText(string IDR)
    {
        mIDRValueText.text = IDR;
    }

    /// <summary>
    /// 退出的时候销毁资源
    /// </summary>
    void OnDestroy()
    {
        mIDRValueText = null;
        mPlayerNumText = null;
        mHistoryText = null;

        onClick = null;
    }

    /// <summary>
    /// 右侧面板子项的点击事件
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null)
        {
            onClick(mTableType);
        }

    }

    /// <summary>
    /// Routes a forwarded UI event to the same handler as a direct pointer click.
    /// </summary>
    public void OnItemClick(PointerEventData eventData)
    {
        OnPointerClick(eventData);
    }

    private void SetPlayerNum(int userNum)
    {
        mPlayerNumText.text = userNum + string.Empty;
        // The width follows the text's preferred width so the label fits the number; the height is
        // kept.
        mPlayerNumText.rectTransform.sizeDelta = new Vector2(mPlayerNumText.preferredWidth, mPlayerNumText.rectTransform.sizeDelta.y);
    }

    public void Set(string IDR, int userNum, int[] mHistoryResult)
    {
        // A null or empty IDR keeps the previous text and a negative userNum keeps the previous
        // count, but the history row is always rewritten.
        if (!string.IsNullOrEmpty(IDR))
        {
            SetIDRValueText(IDR);
        }


        if (userNum >= 0)
        {
            SetPlayerNum(userNum);
        }

        SetBonustext(mHistoryResult);
    }

    public void SetData(string IDR, int userNum, int[] mHistoryResult)
    {
        Set(IDR, userNum, mHistoryResult);
    }

    /// <summary>
    /// 设置历史下注记录
    /// </summary>
    private void SetBonustext(int[] result)
    {
        if (mHistoryText == null)
        {
            return;
        }

        // One label per mHistoryText slot. Results beyond the slot count are not shown, and slots
        // past the end of result, or all of them when result is null, are cleared.
        for (int i = 0; i < mHistoryText.Length; i++)
        {

            if (result != null && i < result.Length)
            {
                Color tResultColor = UIGame7Config.GetNumberColor(mTableType, result[i]);

                mHistoryText[i].text = result[i] + string.Empty;
                // A black color from the config is shown as white; any other color is used as
                // returned.
                mHistoryText[i].color = (tResultColor == Color.black) ? Color.white : tResultColor;
            }
            else
            {
                mHistoryText[i].text = string.Empty;
            }

        }
    }
}
