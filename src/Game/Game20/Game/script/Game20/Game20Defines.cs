using DG.Tweening;

namespace Game20
{
    // Game 20's sounds, played by name.
    internal enum EnumSoundType
    {
        SDDELUXE_BG_GAME,
        SDDELUXE_CLICK,
        SDDELUXE_BET_CHANGE,
        SDDELUXE_BET_WIN,
        SDDELUXE_WHIRL_START,
        SDDELUXE_WHIRL_END,
        SDDELUXE_WIN_LINE,
        SDDELUXE_WIN_WILD,
        SDDELUXE_WIN_COIN_FLY,
    }

    // Game 20's timings and amounts.
    internal static class JaltaRoToolBase
    {
        // Seconds to wait for the server's answer before the spin may be sent again.
        internal const float TimerResent = 5f;
        // Seconds between two auto spins.
        internal const float AUTO_PLAY_INTER_TIME = 1f;
        // Seconds of the pause in the middle of a round.
        internal const float GAME_WAITTIME_MIDDLE = 1f;
        // Seconds the win counts up.
        internal const float WIN_COUNT_UP_TIME = 1f;

        // Touch control (swipe to spin) is off in this build: the buttons take the input.
        internal static bool IsOpenTouchControl()
        {
            return false;
        }

        // An amount rounded to whole coins.
        internal static long DealScoreToThousandth(double amount)
        {
            // Math.Round rounds halves to even here: 2.5 gives 2 and 3.5 gives 4, so a half coin
            // doesn't always go up.
            return (long)System.Math.Round(amount);
        }

        // The number counts from one amount to the other.
        internal static Tweener UpdateTextToValue(Game18.UIGame18ImageNumberText text, long from, long to, float duration)
        {
            // Both lambdas share current, so the tween reads back the last value it wrote. The
            // text shows each whole step, e.g. 0 to 1000 over 1 s.
            long current = from;
            return DOTween.To(() => current, value => { current = value; text.text = value.ToString(); }, to, duration);
        }
    }
}
