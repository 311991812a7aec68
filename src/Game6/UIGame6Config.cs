/*
 * Holds shared constants and helpers for the Game6 screens. These are tween timings, tip texts and
 * prefab resource paths, plus converters that turn card codes and numeric card values into display
 * text, sprite indices and colors. UIGame6DialogBase is a base for dialogs whose child named Root
 * is rotated to 0 degrees in horizontal layout and 90 degrees otherwise. On Start it sets that
 * angle at once, then subscribes to the position-change singleton and tweens to the new angle on
 * each whirl event.
 */
using socket.cs.recv;
using socket.cs.send;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace Game6
{
    public class UIGame6Config : MonoBehaviour
    {
        public static readonly float TWEEN_JPTEXT_TIME = 0.5f;
        public static readonly float TWEEN_JAPPY_TIME_ALL = 9f;
        public static readonly float TWEEN_PLAY_TIME = 0.5f;
        public static readonly float TWEEN_COUNT_JUMP_TIME = 0.5f;
        public static readonly float TWEEN_FLASHING_TIME_IMG = 0.1f;
        public static readonly float TWEEN_FLASHING_TIME_TEXT = 0.2f;
        public static readonly float TWEEN_SHOWCARD_TIME = 0.15f;
        public static readonly float TWEEN_JAPPY_COUNT = 2;
        public static readonly float TWEEN_BUTTON_FLY_TIME = 1f;
        public static readonly float TWEEN_SELECT_WITE_TIME = 0.4f;

        public static readonly string TIPS_NO_LEAVE_CHIPS = "The game is not over yet or There are still chips not taken out";
        public static readonly string TIPS_DAY_FIRST_IN_ROOM = "Cash/Chips: 10/1 in this room";

        public static readonly string S_GAME6_TIPSPAGE = "Prefabs/Game6/Game6TipsPage";
        public static readonly string S_GAME6_EDITFULPAGE = "Prefabs/Game6/Game6EditFULPage";
        public static readonly string S_GAME6_CHIPSPAGE = "Prefabs/Game6/Game6BuyChipsPage";
        public static readonly string S_GAME6_TISHIPAGE = "Prefabs/Game6/Game6TishiPage";
        public static readonly string S_GAME6_RULERPAGE = "Prefabs/Game6/Game6RulesPage";

        /// <summary>
        /// The history entry reads the S_GAME6_HISTORYPAGE property once, when the static fields
        /// initialize, so the array keeps the vertical or horizontal path chosen at that moment
        /// even if the layout mode changes later.
        /// </summary>
        public static string[] S_GAME6_PREFABS = new string[]{
            UIGame6Config.S_GAME6_TIPSPAGE,
            UIGame6Config.S_GAME6_EDITFULPAGE,
            UIGame6Config.S_GAME6_CHIPSPAGE,
            UIGame6Config.S_GAME6_HISTORYPAGE,
            UIGame6Config.S_GAME6_TISHIPAGE,
            UIGame6Config.S_GAME6_RULERPAGE
        };

        /// <summary>
        /// GetPokerString indexes this array by suffix letter: 0 for D, 1 for H, 2 for C and 3 for
        /// S.
        /// </summary>
        public static string[] CARD_TYPE_SHOW = new string[]{
        "♦",
        "♥",
        "♣",
        "♠"
        };

        /// <summary>
        /// The path is chosen on every read from the login layout mode, so code reading the
        /// property directly gets the path for the current mode.
        /// </summary>
        public static string S_GAME6_HISTORYPAGE
        {
            get
            {
                if (LoginManager.IsVerticalMode)
                {
                    return "Prefabs/Special/Game6HistoryPageVertical";
                }
                return "Prefabs/Game6/Game6HistoryPage";
            }
        }

        /// <summary>
        /// Each non-empty code keeps only its first character as the rank, with the symbol for its
        /// last letter placed in front; codes ending in any other letter are copied whole. A null
        /// array yields an empty string, and empty entries are skipped. Example: {"AH", "0S"}
        /// builds "♥A-♠0-", then every 0 becomes 10 and the trailing dash is trimmed, giving
        /// "♥A-♠10".
        /// </summary>
        public static string GetPokerString(string[] pokers)
        {
            string titleCards = string.Empty;
            if (pokers == null)
            {
                return string.Empty;
            }

            for (int i = 0; i < pokers.Length; i++)
            {
                if (string.IsNullOrEmpty(pokers[i]))
                {
                    continue;
                }
                if (pokers[i].EndsWith("H"))
                {
                    titleCards += CARD_TYPE_SHOW[1] + pokers[i].Remove(1) + "-";
                }
                else if (pokers[i].EndsWith("C"))
                {
                    titleCards += CARD_TYPE_SHOW[2] + pokers[i].Remove(1) + "-";
                }
                else if (pokers[i].EndsWith("D"))
                {
                    titleCards += CARD_TYPE_SHOW[0] + pokers[i].Remove(1) + "-";
                }
                else if (pokers[i].EndsWith("S"))
                {
                    titleCards += CARD_TYPE_SHOW[3] + pokers[i].Remove(1) + "-";
                }
                else
                {
                    titleCards += pokers[i] + "-";
                }
            }
            // Because only one rank character is kept, a ten arrives as 0; this widens it, and it
            // applies to every 0 in the joined text.
            titleCards = titleCards.Replace("0", "10");
            titleCards = titleCards.TrimEnd(new char[] { '-' });
            return titleCards;
        }

        /// <summary>
        /// Zero gives an empty string; 7 gives "P :7".
        /// </summary>
        internal static string GetPeriodeStr(int roundId)
        {
            return roundId == 0 ? string.Empty : "P :" + roundId.ToString();
        }


        /// <summary>
        /// Four blocks of 13 values, starting at 1, 17, 33 and 49, map to numberId 1 to 13 by
        /// subtracting the block start minus one, and each block has its own colorId. The first two
        /// blocks are red and the last two blue. Example: 20 gives numberId 4, colorId 4, red; 50
        /// gives numberId 2, colorId 3, blue. 65 and 66 give numberId -1 with colorIds 6 and 5; any
        /// other value gives -1 for both ids and white.
        /// </summary>
        public static void GetSportModeImage(int number, out int numberId, out int colorId, out Color numberColor)
        {
            if (number >= 1 && number <= 13)
            {
                numberId = number;
                colorId = 2;
                numberColor = Color.red;
            }
            else if (number >= 17 && number <= 29)
            {
                numberId = number - 16;
                colorId = 4;
                numberColor = Color.red;
            }
            else if (number >= 33 && number <= 45)
            {
                numberId = number - 32;
                colorId = 1;
                numberColor = Color.blue;
            }
            else if (number >= 49 && number <= 61)
            {
                numberId = number - 48;
                colorId = 3;
                numberColor = Color.blue;
            }
            else if (number == 65)
            {
                numberId = -1;
                colorId = 6;
                numberColor = Color.white;
            }
            else if (number == 66)
            {
                numberId = -1;
                colorId = 5;
                numberColor = Color.white;
            }
            else
            {
                numberId = -1;
                colorId = -1;
                numberColor = Color.white;
            }
        }
        public delegate void CountJumpDelegate();

    }
    public class UIGame6DialogBase : MonoBehaviour
    {
        private Tween mRotateTweenBase;

        /// <summary>
        /// Kill(true) completes the running rotation before killing it, so the root lands on the
        /// previous target angle instead of stopping midway.
        /// </summary>
        private void StopTween()
        {
            if (mRotateTweenBase != null)
            {
                mRotateTweenBase.Kill(true);
                mRotateTweenBase = null;
            }
        }
        /// <summary>
        /// Stopping first keeps two rotation tweens from driving the root at once. The Unity null
        /// check skips work on a destroyed component. A child named Root must exist, or the
        /// gameObject access on the Find result throws.
        /// </summary>
        protected void WhirlRoot(bool isDotween)
        {
            StopTween();
            if (this != null)
            {
                GameObject root = transform.Find("Root").gameObject;
                float ang = LMMonoSingleton<UIGame6PositionChange>.GetInstance().CurPositionType == UIGame6PositionChange.enPositionType.HorizontalScreen ? 0 : 90;
                if (!isDotween)
                {
                    root.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0, ang);
                }
                else
                {
                    // The duration comes from the position-change singleton rather than a local
                    // constant.
                    mRotateTweenBase = root.transform.DOLocalRotate(new Vector3(0, 0, ang), LMMonoSingleton<UIGame6PositionChange>.GetInstance().DotweenTime);
                }
            }
        }


        /// <summary>
        /// Snaps to the current orientation without animation, then listens for orientation
        /// changes, which do animate.
        /// </summary>
        protected void Start()
        {
            WhirlRoot(false);
            LMMonoSingleton<UIGame6PositionChange>.GetInstance().onWhirlEvent += Instance_onCallEvent;
        }

        void Instance_onCallEvent()
        {
            WhirlRoot(true);
        }

        /// <summary>
        /// Completes and releases any running rotation tween when the dialog is destroyed.
        /// </summary>
        protected void OnDestroy()
        {
            StopTween();
        }
    }

}
