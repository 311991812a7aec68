/*
 * Shows a list of past game rounds and the details of one chosen round. OpenHistoryPage hides both
 * panels, registers a network receiver and an event listener, and sends a JSON query. The reply
 * goes from HandleQueryHistoryMsg through GlobalEventNotify to HandleQueryHistoryEvent. That
 * handler fills historyItemsLst, labels the left-hand buttons, shows item 0 and reveals the
 * panels. Clicking left button i then calls SetHistoryItem for item i, which fills the texts and
 * card images and dims cards not found in the item's sorted KeyCard array. OnDestroy removes the
 * listeners and the receiver.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Poker7Proto;
using ClientProto;
using System;

namespace Game6
{
    /// <summary>
    /// hostory page.
    /// </summary>
    public class UIGame6HistoryPage : MonoBehaviour
    {
        [SerializeField]
        private Button mCloseButton;

        [SerializeField]
        private Button mMaskButton;

        [SerializeField]
        private Button[] mLeftButtonArray;

        [SerializeField]
        private GameObject mItemButtonObj;

        [SerializeField]
        private GameObject mLeftRootObj;
        [SerializeField]
        private GameObject mRightRootObj;

        [SerializeField]
        private RectTransform mContenRect;

        [SerializeField]
        private Image[] mCardImage;

        [SerializeField]
        private Text mPlayerText;

        [SerializeField]
        private Text mTypeText;

        [SerializeField]
        private Text mBetText;

        [SerializeField]
        private Text mScoreText;

        [SerializeField]
        private Text mDateText;

        [SerializeField]
        private Text mHistoryIdText;

        [SerializeField]
        private Text mPeriodeText;

        /// <summary>
        /// Rebuilt on each reply; index i matches left button i, and it stays empty when the reply
        /// has no DataList.
        /// </summary>
        private List<HistoryItem> historyItemsLst;

        /// <summary>
        /// The same id is used to add, remove and notify the listener, so all three must agree.
        /// </summary>
        const int EVENT_QUERY_GAMEHISTORY = 11;

        /// <summary>
        /// Binary search that needs an ascending array and returns the matching index or -1. For
        /// {3,7,9} and 7 the first midpoint is 1, so it returns 1. For 8 the bounds become low 2,
        /// then high 1, so it returns -1. An empty array skips the loop and returns -1.
        /// </summary>
        private int SelectIndex(int[] array, int value)
        {
            int low = 0;
            int high = array.Length - 1;
            int index = array.Length / 2;
            while (low <= high)
            {
                index = (low + high) / 2;
                if (array[index] < value)
                {
                    low = index + 1;
                }
                else if (array[index] > value)
                {
                    high = index - 1;
                }
                else
                {
                    return index;
                }
            }
            return -1;
        }

        private void Start()
        {
            AddButtonListener();
        }

        /// <summary>
        /// open history page.
        /// </summary>
        public void OpenHistoryPage(int gameId, int historyId)
        {
            mLeftRootObj.SetActive(false);
            mRightRootObj.SetActive(false);
            // The id is padded to at least three digits: 7 shows as "007" and 1234 stays "1234".
            mHistoryIdText.text = historyId.ToString().PadLeft(3, '0');
            // Removing before adding keeps repeated opens from registering the event handler
            // twice.
            GlobalEventNotify.GetInstance().RemoveEventListener(EVENT_QUERY_GAMEHISTORY, HandleQueryHistoryEvent);
            GlobalEventNotify.GetInstance().AddEventListener(EVENT_QUERY_GAMEHISTORY, HandleQueryHistoryEvent);
            // The receiver is registered before the query is sent so that the reply has a handler.
            Network.RegisterMsgReceiver(S2C_MSG_CMD.CS_CMD_QUERY_GAMEHISTORY_POKER7, HandleQueryHistoryMsg);

            CS_CMD_QUERY_GAMEHISTORY_POKER7 cs = new CS_CMD_QUERY_GAMEHISTORY_POKER7()
            {
                cmd = (int)S2C_MSG_CMD.CS_CMD_QUERY_GAMEHISTORY_POKER7,
                gameid = gameId.ToString(),
                roomid = historyId,
            };
            string msgstr = JsonUtility.ToJson(cs);
            Network.SendDataToNetwork(msgstr, false);
        }


        /// <summary>
        /// the history reply: handed on as the query-history event.
        /// </summary>
        private void HandleQueryHistoryMsg(SocketPackage msg)
        {
            // The parsed HistoryInfo travels as an object; HandleQueryHistoryEvent casts it back,
            // so both sides must use the same type.
            GlobalEventNotify.GetInstance().NotifyEvent(EVENT_QUERY_GAMEHISTORY, msg.Parse<HistoryInfo>());
        }

        /// <summary>
        /// handle close event.
        /// </summary>
        private void HandleCloseEvent()
        {
            SoundManager.GetInstance().PlayEffect(SevenPokerSound.COMMON_CLICK);
            UIManager.RemovePageByName(UIGame6Config.S_GAME6_HISTORYPAGE);
        }

        /// <summary>
        /// register HandleQueryHistoryEvent
        /// </summary>
        /// <param name="type"></param>
        /// <param name="msg"></param>
        private void HandleQueryHistoryEvent(int type, object msg)
        {
            // The page named by UIManager.S_NETTIPSPAGE_DUOMINO is closed whenever a reply
            // arrives, even an empty one.
            UIManager.RemovePageByName(UIManager.S_NETTIPSPAGE_DUOMINO);
            HistoryInfo ev = (HistoryInfo)msg;
            historyItemsLst = new List<HistoryItem>();
            if (ev.DataList == null)
            {
                Debug.LogError("empty history");
                return;
            }
            int roomId = 0;
            // Walking backwards puts the last DataList entry at item 0; with three entries the
            // order is [2], [1], [0].
            for (int i = ev.DataList.Count - 1; i >= 0; i--)
            {
                GameHistory history = JsonUtility.FromJson<GameHistory>(ev.DataList[i]);
                // After the loop this holds the roomId of DataList[0], the last entry parsed.
                roomId = history.roomId;
                // Date treats time as seconds since 1970-01-01, adds 7 hours and formats
                // day-month-year. A time of 0 gives "01-01-1970    07:00".
                historyItemsLst.Add(new HistoryItem()
                {
                    Periode = history.uniqueId,
                    Tipe = history.tipe,
                    PlayerName = history.name,
                    Bet = history.bet,
                    Score = history.score,
                    Card = history.cardList,
                    KeyCard = history.ShowKeyCard,
                    Date = new DateTime(1970, 1, 1).AddSeconds(history.time).AddHours(7).ToString("dd-MM-yyyy    HH:mm"),
                });
            }
            // With no entries the panels stay hidden, as OpenHistoryPage left them.
            if (historyItemsLst.Count == 0)
            {
                return;
            }
            mHistoryIdText.text = roomId.ToString().PadLeft(3, '0');
            CreateItemButton();
            HandleHitstoryItemShowEvent(0);  
            mLeftRootObj.SetActive(true);
            mRightRootObj.SetActive(true);
        }

        private void OnDestroy()
        {
            RemoveButtonListener();
            mMaskButton = null;
            mHistoryIdText = null;
            mCardImage = null;
            mItemButtonObj = null;
            mLeftRootObj = null;
            mRightRootObj = null;
            mPlayerText = null;
            mTypeText = null;
            mBetText = null;
            mScoreText = null;
            mDateText = null;
            mPeriodeText = null;
            // The listener is removed only when a notifier instance already exists, so teardown
            // does not go through GetInstance when none exists.
            if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
            {
                GlobalEventNotify.GetInstance().RemoveEventListener(EVENT_QUERY_GAMEHISTORY, HandleQueryHistoryEvent);
            }
            Network.UnregisterMsgReceiver(S2C_MSG_CMD.CS_CMD_QUERY_GAMEHISTORY_POKER7, HandleQueryHistoryMsg);
        }



        /// <summary>
        /// handle history item show event.
        /// </summary>
        /// <param name="t"></param>
        private void HandleHitstoryItemShowEvent(int t)
        {
            // t is a left button index; clicks arriving before any data is loaded do nothing.
            if (historyItemsLst.Count == 0)
            {
                return;
            }
            // Only button t's first child Image is enabled, marking it as the shown entry.
            for (int i = 0; i < mLeftButtonArray.Length; i++)
            {
                if (i == t)
                {
                    mLeftButtonArray[i].transform.GetChild(0).GetComponent<Image>().enabled = true;
                }
                else
                {
                    mLeftButtonArray[i].transform.GetChild(0).GetComponent<Image>().enabled = false;
                }
            }
            SetHistoryItem(historyItemsLst[Mathf.Clamp(t, 0, historyItemsLst.Count)]);
        }

        /// <summary>
        /// show the details of a history item.
        /// </summary>
        /// <param name="item"></param>
        private void SetHistoryItem(HistoryItem item)
        {
            // Unity's bool conversion on an object is false when the reference is null or
            // destroyed, so this text is optional.
            if (mPeriodeText)
            {
                mPeriodeText.text = UIGame6Config.GetPeriodeStr(item.Periode);
            }
            mPlayerText.text = item.PlayerName;
            mBetText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_BET) + StringUtils.FormatBalanceStr(item.Bet);
            mScoreText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_SCORE) + StringUtils.FormatBalanceStr(item.Score);
            mDateText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_DATE) + item.Date;
            // The name label's width is set to its preferred text width, keeping the height
            // unchanged.
            mPlayerText.GetComponent<RectTransform>().sizeDelta = new Vector2(mPlayerText.preferredWidth, mPlayerText.GetComponent<RectTransform>().sizeDelta.y);
            // The seven listed type strings are shown plainly; any other type is wrapped in a red
            // rich-text color tag.
            if (item.Tipe.CompareTo("m4K") != 0 && item.Tipe.CompareTo("m4Kf") != 0 &&
                  item.Tipe.CompareTo("4K") != 0 && item.Tipe.CompareTo("4Kf") != 0 &&
                  item.Tipe.CompareTo("FUL") != 0 && item.Tipe.CompareTo("JP4K") != 0 &&
                  item.Tipe.CompareTo("JP4Kf") != 0)
            {
                mTypeText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_TIPE) + "<color=#FF0000FF>" + item.Tipe + "</color>";

            }
            else
            {
                mTypeText.text = LocManager.GetInstance().GetText(LocKey.KEY_GAME6_HISTORYPAGE_TIPE) + item.Tipe;
            }

            // SelectIndex needs KeyCard in ascending order. The sort runs in place on the array
            // shared with the list entry, and a null KeyCard makes Array.Sort throw.
            System.Array.Sort<int>(item.KeyCard);

            if (item.Card != null)
            {
                // With 5 image slots and 3 cards, slots 0 to 2 are shown and 3 to 4 hidden; cards
                // beyond the slot count are not drawn.
                for (int j = 0; j < mCardImage.Length; j++)
                {
                    if (j < item.Card.Length)
                    {
                        mCardImage[j].gameObject.SetActive(true);
                        mCardImage[j].sprite = UIGame6Root.GetCardSpriteWithIdx(item.Card[j]);

                        // Cards found in KeyCard are drawn white and all others gray.
                        mCardImage[j].color = SelectIndex(item.KeyCard, item.Card[j]) == -1 ? Color.gray : Color.white;
                    }
                    else
                    {
                        mCardImage[j].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int j = 0; j < mCardImage.Length; j++)
                {
                    mCardImage[j].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// listener all click listener.
        /// </summary>
        private void AddButtonListener()
        {
            mCloseButton.onClick.AddListener(HandleCloseEvent);
            mMaskButton.onClick.AddListener(HandleCloseEvent);
            for (int i = 0; i < mLeftButtonArray.Length; i++)
            {
                // A per-iteration copy, so each button's closure shows its own item rather than
                // the loop's final i.
                int index = i;
                mLeftButtonArray[index].onClick.AddListener(() => HandleHitstoryItemShowEvent(index));
            }

        }

        /// <summary>
        /// remove all click listener.
        /// </summary>
        private void RemoveButtonListener()
        {
            mCloseButton.onClick.RemoveListener(HandleCloseEvent);
            mCloseButton = null;
            mMaskButton.onClick.RemoveListener(HandleCloseEvent);
            mMaskButton = null;
            for (int i = 0; i < mLeftButtonArray.Length; i++)
            {
                int index = i;
                // RemoveAllListeners clears the per-button lambdas, which are not kept anywhere
                // that could be passed to RemoveListener.
                mLeftButtonArray[index].onClick.RemoveAllListeners();
                mLeftButtonArray[index] = null;
            }
            mLeftButtonArray = null;
        }

        /// <summary>
        /// create item butoon by server data.
        /// </summary>
        private void CreateItemButton()
        {
            if (historyItemsLst != null || historyItemsLst.Count > 0)
            {
                // Buttons up to the item count are shown and labelled with that item's Tipe; the
                // rest are hidden, and items beyond the button count get no button.
                for (int i = 0; i < mLeftButtonArray.Length; i++)
                {
                    if (i < historyItemsLst.Count)
                    {
                        mLeftButtonArray[i].gameObject.SetActive(true);
                        mLeftButtonArray[i].GetComponentInChildren<Text>().text = historyItemsLst[i].Tipe;
                    }
                    else
                    {
                        mLeftButtonArray[i].gameObject.SetActive(false);
                    }
                }
                // Content height is one button height times the larger of the item count and 10:
                // with 80-unit buttons, 12 items give 960 and 4 items give 800. The y position is
                // minus half that height.
                if (historyItemsLst.Count > 10)
                {
                    mContenRect.sizeDelta = new Vector2(mContenRect.sizeDelta.x, mLeftButtonArray[0].GetComponent<RectTransform>().sizeDelta.y * historyItemsLst.Count);
                    mContenRect.anchoredPosition = new Vector2(0, -(mContenRect.sizeDelta.y / 2));
                }
                else
                {
                    mContenRect.sizeDelta = new Vector2(mContenRect.sizeDelta.x, mLeftButtonArray[0].GetComponent<RectTransform>().sizeDelta.y * 10);
                    mContenRect.anchoredPosition = new Vector2(0, -(mContenRect.sizeDelta.y / 2));
                }

            }
        }

        /// <summary>
        /// Display data for one round; Card and KeyCard hold card indices for GetCardSpriteWithIdx,
        /// and Periode is formatted by GetPeriodeStr.
        /// </summary>
        public struct HistoryItem
        {
            public int Periode;
            public string PlayerName;
            public string Tipe;
            public long Bet;
            public long Score;
            public string Date;
            public int[] Card;
            public int[] KeyCard;
        }
    }
}
