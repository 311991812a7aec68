using DG.Tweening;
using UnityEngine;

namespace Game17New
{
    // The new five-dragon root's constants and UI helpers.
    internal static class Game17NewUIUtil
    {
        internal const float SHORT_SHOW_TIME = 1f;            // a short show, the pool's poll after an answer
        internal const float SERVER_WAIT_TIME = 5f;           // the wait for the server's answer
        internal const float AUTO_SPIN_INTERVAL = 0.5f;       // between two auto spins
        internal const float FREE_GAME_SHOW_TIME = 2f;        // the free game's show
        internal const float COMMON_GAME_SHOW_TIME = 1.5f;    // the common game's show

        // The colours of the dragons (white, red, black, blue, yellow), by index.
        internal static readonly Color[] COLOR_DRAGON_BY_INDEX =
        {
            Color.white, Color.white, Color.red, Color.black, Color.blue, Color.yellow,
        };

        // An amount in coins of the room's unit.
        internal static long ToUnitAmount(float amount)
        {
            return (long)Mathf.Floor(amount);
        }

        // A menu opens or closes (scale).
        internal static Tweener ScaleMenu(RectTransform rt, Vector3 from, Vector3 to, float duration)
        {
            rt.localScale = from;
            return rt.DOScale(to, duration);
        }

        // The stop icon turns while auto spins.
        internal static Tweener RotateStopIcon(RectTransform rt, TweenCallback onComplete)
        {
            Tweener tw = rt.DOLocalRotate(new Vector3(0f, 0f, -360f), 1f).SetLoops(-1);
            if (onComplete != null)
            {
                tw.OnComplete(onComplete);
            }
            return tw;
        }
    }
}
