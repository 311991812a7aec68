/*
 * Rolls a digit label one step at a time toward a target digit. LotteryNum sets the start and the
 * target and restarts the Roll coroutine, which adds one every 0.05 seconds until the current
 * digit matches the target. Stop cancels the roll and jumps straight to the target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 号码按钮上的翻页动画：从当前数字一格一格滚到目标数字（随机号码）
/// </summary>
public class CalendarAni : MonoBehaviour
{
    [SerializeField]
    private Text txtNum;

    //当前显示的数字，目标数字
    private int curNum;
    private int targetNum;
    private bool rolling;

    public bool IsRolling()
    {
        return rolling;
    }

    public int GetNum()
    {
        return curNum;
    }

    //从 from 滚到 to
    public void LotteryNum(int from, int to)
    {
        curNum = from;
        targetNum = to;
        rolling = true;
        // Stopping first means a second LotteryNum during a roll leaves only one Roll running.
        StopCoroutine("Roll");
        StartCoroutine("Roll");
    }

    //停止滚动，显示目标数字
    public void Stop()
    {
        StopCoroutine("Roll");
        curNum = targetNum;
        rolling = false;
        Show();
    }

    private IEnumerator Roll()
    {
        while (curNum != targetNum)
        {
            // Digits wrap modulo 10, so a roll from 7 to 2 shows 8, 9, 0, 1, 2; a target outside 0
            // to 9 is never reached, and the roll runs until Stop.
            curNum = (curNum + 1) % 10;
            Show();
            yield return new WaitForSeconds(0.05f);
        }
        rolling = false;
    }

    private void Show()
    {
        if (txtNum != null)
        {
            txtNum.text = curNum.ToString();
        }
    }
}
