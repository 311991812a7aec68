using UnityEngine;

namespace Evrolia
{
    // The five-dragon root's (game 17) constants.
    internal static class Game17Constant
    {
        internal const float ResendTimeOut = 5f;                          // the wait for the server's answer
        internal const float AutoWaitTimeForNextStart = 0.5f;                        // between two auto spins
        internal const float m_flLongPressBuffer = 1f;          // a press this long is a long press
        internal const float WAIT_FOR_OPERATION_TIME = 10f;     // the gamble waits this long for the player
        internal const float FLY_SHOW_TIME = 1f;                // the show of a win, of the lotus

        // An amount in coins of the room's unit.
        internal static long ShowForCoinMoney(float amount)
        {
            // Fractions are dropped downward before the cast to long. For example, 2.9 gives 2 and
            // -0.5 gives -1.
            return (long)Mathf.Floor(amount);
        }
    }
}
