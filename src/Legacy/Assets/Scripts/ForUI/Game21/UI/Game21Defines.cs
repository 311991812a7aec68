using DG.Tweening;

namespace Game21
{
    // Game 21's sounds, played by name; the level backgrounds stand at the level's number (1 to 4).
    internal enum AudioBundleName
    {
        /// <summary>
        /// Set to the level numbers so a level can be cast to its background; the entries after
        /// them count on from 5.
        /// </summary>
        BIRDSPARTY_BG_LEVEL1 = 1,
        BIRDSPARTY_BG_LEVEL2 = 2,
        BIRDSPARTY_BG_LEVEL3 = 3,
        BIRDSPARTY_BG_LEVEL4 = 4,
        BIRDSPARTY_BG_FREE,
        BIRDSPARTY_BET,
        BIRDSPARTY_BET_ADD,
        BIRDSPARTY_BUTTON_CLICL,
        BIRDSPARTY_BUTTON_SPIN,
        BIRDSPARTY_LEVEL_CHANGE,
        BIRDSPARTY_WIN_FREE,
        BIRDSPARTY_COIN_RAINING,
        BIRDSPARTY_EXPLOSION,
        BIRDSPARTY_DROP,
    }

    // Game 21's levels, timings and amounts. The levels are 1 to 4 (the stage the server sends), the free games
    // stand above them (TOP_LEVEL_COUNT + 1).
    internal static class GameGlobalConfig
    {
        internal const int TOP_LEVEL_COUNT = 4;
        // The image of the free games' level among the level images.
        internal const int FREE_LEVEL_IMAGE_INDEX = TOP_LEVEL_COUNT;
        // Seconds the level shows before it changes.
        internal const float fLevelShowTime = 0.5f;
        // Seconds between two auto spins.
        internal const float fAutomialTime = 1f;
        // Seconds a press must last to be a long press.
        internal const float fLongPressTime = 1f;
        // Seconds the win counts up.
        internal const float fWinCountUpTime = 1f;
        // The level light grows, stays, fades.
        internal const float fLevelLightScaleTime = 0.3f;
        internal const float fLevelLightStayTime = 0.4f;
        // The background colour changes.
        internal const float fBgColorChangeTime = 0.5f;

        // The columns of a level: 3 on level 1, one more on each level above.
        internal static int GetLevelColumnCount(int level)
        {
            // Out-of-range levels are clamped: 0 gives 3 columns, 4 gives 6, 9 gives 6.
            if (level < 1)
            {
                level = 1;
            }
            if (level > TOP_LEVEL_COUNT)
            {
                level = TOP_LEVEL_COUNT;
            }
            return level + 2;
        }

        // The number counts from one amount to the other.
        internal static Tweener UpdateTextToValue(Game18.UIGame18ImageNumberText text, long from, long to, float duration)
        {
            // The closure keeps current, so the tween's getter reads the last value written and
            // the text shows each step.
            long current = from;
            return DOTween.To(() => current, value => { current = value; text.text = value.ToString(); }, to, duration);
        }

        // An amount rounded to whole coins.
        internal static long DealScoreToThousandth(float amount)
        {
            // Math.Round rounds halves to even: 2.5 gives 2 and 3.5 gives 4.
            return (long)System.Math.Round(amount);
        }

        // Whether the music is off.
        internal static bool IsMusicOff()
        {
            // Read from whether the BGM is playing, so no BGM at all also counts as off.
            return !LMMonoSingleton<SoundManager>.GetInstance().IsPlayingBgm();
        }

        // The music on or off.
        internal static void SetMusicOn(bool on)
        {
            if (on)
            {
                LMMonoSingleton<SoundManager>.GetInstance().ResumeBgm();
            }
            else
            {
                LMMonoSingleton<SoundManager>.GetInstance().PauseBgm();
            }
        }
    }
}
