/*
 * Shows "+amount" over a player and, for one second, counts that player's chips linearly from the
 * old total up to the new one, then hides itself. Update does nothing while mStartTime is
 * negative.
 */
using UnityEngine;
using UnityEngine.UI;

// A player wins chips: the amount shows over the head while the player's chips count up to the new total.
public class UIGame4GetChipsAnimation : MonoBehaviour
{
    [SerializeField]
    private Text mChipsText;

    private UIGame4PlayerPoker mPoker;
    private long mFromChips;
    private long mTargetChips;
    private float mStartTime = -1f;
    private const float DURATION = 1f;

    public void Play(long chips, long targetChips, UIGame4PlayerPoker poker)
    {
        mPoker = poker;
        mTargetChips = targetChips;
        // The start of the count is derived. Winning 500 to reach 2000 starts at 1500, and half a
        // second in, Update shows 1750.
        mFromChips = targetChips - chips;
        mChipsText.text = "+" + StringUtils.FormatBalanceStr(chips);
        gameObject.SetActive(true);
        mStartTime = Time.time;
    }

    private void Update()
    {
        if (mStartTime < 0)
        {
            return;
        }
        float t = Mathf.Clamp01((Time.time - mStartTime) / DURATION);
        if (mPoker != null)
        {
            mPoker.SetChips(mFromChips + (long)((mTargetChips - mFromChips) * t));
        }
        if (t >= 1f)
        {
            mStartTime = -1f;
            gameObject.SetActive(false);
        }
    }
}
