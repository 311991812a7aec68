/*
 * Drives one seat's widget at the card table. It shows the occupant's avatar, name, chips,
 * remaining card count, the cards or pass they just played, a turn timer ring and bet or
 * settlement badges, and it animates dealing and seat rotation. Callers push state in through the
 * public setters, and the UIGame14Root singleton supplies the card and seat-number sprites, the
 * table anchor transforms and the current seat number. Seat state lives in three integers:
 * mCurPosition is the displayed seat and the tween id suffix, selfSit is where the next rotation
 * walk starts, and mySelfSit is the fixed seat that selfSit returns to after every walk. Rotations
 * run as a DOTween sequence whose id must match the one the reset and stop methods later kill.
 * Clicking the empty-seat button opens the buy-in page and sends an open-input request carrying
 * the seat number.
 */
using System.Collections;
using System.Collections.Generic;
using ClientProto;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game14
{
    /// <summary>
    /// Button listeners are bound in OnEnable and unbound in OnDisable. The countdown advances in
    /// Update, so the timer ring only moves while this component is enabled.
    /// </summary>
    public class UIGame14Player : MonoBehaviour
    {
        // 当前玩家座位信息（游戏中下标为0的为自己，+1为自己的上一家，位置会改变）
        [HideInInspector] public int mCurPosition = -1;
        // 当前玩家座位信息（固定，tableNum表示的数字，固定）
        [HideInInspector] public int selfSit = -1;

        //我的卡牌数量
        [HideInInspector] public int myCardNum = 13;

        [SerializeField] private Image head;
        [SerializeField] private Button sit;
        [SerializeField] private Image time;
        [SerializeField] private Text coin;
        [SerializeField] private Text playerName;
        [SerializeField] private GameObject pass;
        [SerializeField] private GameObject singleCard;
        [SerializeField] private GameObject doubleCard;
        [SerializeField] private GameObject fiveCard;
        [SerializeField] private GameObject seatParent;
        [SerializeField] private GameObject waitImg;
        [SerializeField] private Image sitTableNum;
        [SerializeField] private Image sitNameNum;
        /// <summary>
        /// Digit sprites indexed by value. SetMyCardNum and SetCardNumber read index num % 10,
        /// index 1 for the tens place and index 10 for a count of one, so the array needs at least
        /// eleven entries.
        /// </summary>
        [SerializeField] private Sprite[] numImg;
        [SerializeField] private Transform cardNormal;
        /// <summary>
        /// Local target a dealt card back slides to. DealCard uses Endpoint when the deal is for
        /// the local player and EndpointS otherwise.
        /// </summary>
        [SerializeField] private Vector3 Endpoint;
        [SerializeField] private Vector3 EndpointS;
        [SerializeField] private GameObject CardNum;
        /// <summary>
        /// Its world position marks the end of every rotation walk. SetSeatAndPos, SetSeat and
        /// SetPosition also place the widget here when currentSit is -1.
        /// </summary>
        [SerializeField] private Transform mPlayerPosition;
        [SerializeField] private Text myBet;
        [SerializeField] private Image Arrow;
        /// <summary>
        /// Bet badge. BeShowedByOthers resizes it to fit myBet's text, and the clear methods put it
        /// back at local origin.
        /// </summary>
        [SerializeField] private GameObject ImgCoin;
        [SerializeField] private GameObject winEffect;
        //选座位的时候
        [SerializeField] private GameObject myDataOBj;

        //选择座位是否弹出
        [HideInInspector] public bool isHavePop = false;

        /// <summary>
        /// Optional. OnEnable, OnDisable and the button helpers check it for null before binding or
        /// unbinding OpenProfilePage.
        /// </summary>
        [SerializeField] private Button mHeadButton;
        [SerializeField] private UIGame14Talk mTalk;

        /// <summary>
        /// Turn marker toggled by TextTime and SetArrow. It is a separate object from the Arrow
        /// image, which shows the win or loss direction.
        /// </summary>
        [SerializeField] private GameObject arrow;

        /// <summary>
        /// Occupant icon id kept as a string. GetPlayerInfo and SetPlayerInfo fill it, and
        /// ClearSeat resets it to "0".
        /// </summary>
        private string mHead = "0";

        /// <summary>
        /// Occupant snapshot handed to the profile page. GetPlayerInfo and SetPlayerInfo fill it,
        /// and SetShowBet and ShowBet overwrite its jetton.
        /// </summary>
        private ClientProto.RoomMember mRoomMember = new ClientProto.RoomMember();

        /// <summary>
        /// Last mode given to SetJoinMode or SetPlayerMode. ClearSeat reads it to decide whether
        /// the freed seat gets a sit button.
        /// </summary>
        private enPlayerMode mMode;

        private string mID = "";
        private string mName = "";
        /// <summary>
        /// Fixed seat copied back into selfSit at the end of every rotation, reset and stop method.
        /// Only SetPlayerSit and SetPlayerSitInGame write it.
        /// </summary>
        private int mySelfSit = -1;

        //发牌显示自己手牌数量
        private int dealCardNum = 0;

        private int mRoomId;

        /// <summary>
        /// Total time of one seat rotation, split evenly over the collected anchors. Three anchors,
        /// for example, give 1/3 s per slice.
        /// </summary>
        private float PLAYER_MOVE_TIME = 1f;
        /// <summary>
        /// Set from the account coin when sitting, and from the table jetton when seat info
        /// arrives.
        /// </summary>
        private long mCurMoney = 0;

        //海龟出牌吐司计时器
        private float countD;
        /// <summary>
        /// Full turn length in seconds. Divided into countD, it gives the fill ratio of the timer
        /// ring.
        /// </summary>
        private float originalTime;

        //出牌吐司计时器开关
        private bool gameStar = false;

        //是否在游戏中
        private bool isGaming = false;

        /// <summary>
        /// headTarget is the tween goal of MoveHeadToTarget and MoveHead, and headRecive is the
        /// anchored position set once they finish. The S pair serves PlayHeadPlayAni and
        /// PlayHeadAni, which tween to headTargetS and then snap to headReciveS.
        /// </summary>
        private Vector3 headTarget = new Vector3(47, -90, 0);
        private Vector2 headRecive = new Vector2(480, 8);
        private Vector3 headTargetS = new Vector3(197, -790, 0);
        private Vector3 headReciveS = new Vector3(495, -581, 0);

        /// <summary>
        /// With a list, assigns a card sprite to each of the first pokerList.Length slots of
        /// fiveCard and toggles only those slots. With null, it toggles all five slots and leaves
        /// their sprites alone. The list must not be longer than fiveCard's child count.
        /// </summary>
        public void SetCard(bool isOn, int[] pokerList)
        {
            if (pokerList != null)
            {
                for (int i = 0; i < pokerList.Length; i++)
                {
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(pokerList[i]);
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isOn);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isOn);
                }

            }
        }

        //坐下
        private void OnSitClick()
        {
            // Reads the room-enter body cached by LobbyManager and parses its fixRoomPrivate JSON,
            // only to get the room's smallStake for the buy-in page.
            ClientProto.SC_CMD_ROOM_ENTER_body bodys = LobbyManager.GetInstance().GetRoomEnterBody();
            ClientProto.FixRoomInfo fixRoomInfo = bodys.roomInfo;

            string pri = fixRoomInfo.fixRoomPrivate;
            Big2Proto.FixRoomBig2Info roomInfo = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(pri);
            // The buy-in page is reset with the account's coin balance, not with table chips.
            mCurMoney = LoginManager.GetInstance().mAccountBaseInfo.coin;
            Debug.Log("当前我的钱为++++++++++++++" + mCurMoney);
            GameObject mBuyUIObj = UIManager.OpenPage(UIManager.S_GAME14_BUY, false);
            // The open-input request is sent only when the buy-in page opened, so a failed
            // OpenPage sends nothing.
            if (mBuyUIObj != null)
            {
                UIGame14BuyIn mBuyUI = mBuyUIObj.GetComponent<UIGame14BuyIn>();
                if (mBuyUI != null)
                {
                    // The seat handed over is mCurPosition, the displayed seat, not selfSit.
                    mBuyUI.ResetBuyInState(mCurMoney, roomInfo.smallStake, mRoomId.ToString(), mCurPosition, false);
                }
                // Command 87 with game id "14" and the seat number, serialized with JsonUtility
                // and passed to Network.
                ClientProto.CS_OPEN_INPUT_MONEY data = new ClientProto.CS_OPEN_INPUT_MONEY()
                {
                    cmd = 87,
                    gameid = "14",
                    sitNum = mCurPosition
                };
                string msg = JsonUtility.ToJson(data);
                Network.SendDataToNetwork(msg, false);
            }
        }
        /// <summary>
        /// 设置自己的卡牌数量
        /// </summary>
        /// <param name="a"></param>
        public void SetMyCardNum(int num)
        {
            // Stores the count and always makes the count panel visible, so a caller that only
            // wants to record a number must set myCardNum directly.
            myCardNum = num;
            CardNum.SetActive(true);
            // Chooses one digit image or a two-digit pair. For 13, doubleCard shows numImg[3] and
            // its "Card" child shows numImg[1]. For 7, singleCard shows numImg[7], and for 1 it
            // shows numImg[10]. From 10 upward the tens image is always numImg[1], whatever the
            // tens digit is.
            if (num >= 10)
            {
                singleCard.SetActive(false);
                doubleCard.SetActive(true);
                doubleCard.GetComponent<Image>().sprite = numImg[num % 10];
                doubleCard.transform.Find("Card").GetComponent<Image>().sprite = numImg[1];
            }
            else
            {
                singleCard.SetActive(true);
                doubleCard.SetActive(false);
                if (num % 10 == 1)
                {
                    singleCard.GetComponent<Image>().sprite = numImg[10];
                }
                else
                {
                    singleCard.GetComponent<Image>().sprite = numImg[num % 10];
                }
            }

        }
        /// <summary>
        /// 清除数据
        /// </summary>
        public void ClearData()
        {
            // Full reset to an empty seat. It hides the avatar, badge, pass, wait mask, timer and
            // played cards, drops the occupant id and name, returns the dealt card backs to local
            // origin and restores the default count of 13. It does not stop coroutines or tweens
            // and leaves seatParent and the sit button as they are. ClearCardsAndCoin is the
            // lighter per-round reset.
            head.gameObject.SetActive(false);
            ImgCoin.SetActive(false);
            pass.SetActive(false);
            ShowWait(false);
            time.gameObject.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            // Marks the seat as unoccupied, so SetJoinMode and SetPlayerMode may show the sit
            // button again.
            isHavePop = false;
            CardNum.SetActive(false);
            myDataOBj.SetActive(false);
            winEffect.SetActive(false);
            dealCardNum = 0;
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
            mID = ""; mName = "";
            myCardNum = 13;
        }

        /// <summary>
        /// 发牌显示
        /// </summary>
        /// <param name="isSelf">给跑的是自己</param>
        public void DealCard(bool isSelf)
        {
            // dealCardNum is the index of the next card back under cardNormal and advances by one
            // per call. It must be reset by ClearData, ClearCardsAndCoin, ResetDealCards,
            // SetPlayerClear or ClearPlayer before the next deal, or GetChild runs past
            // cardNormal's children.
            cardNormal.GetChild(dealCardNum).gameObject.SetActive(true);
            cardNormal.GetChild(dealCardNum).DOLocalMove(isSelf ? Endpoint : EndpointS, .5f);
            dealCardNum++;
            // Only the thirteenth card brings up the count panel showing 13. Earlier calls leave
            // the panel as it was.
            if (dealCardNum == 13)
            {
                SetMyCardNum(dealCardNum);
            }
        }

        /// <summary>
        /// Same steps as DealCard.
        /// </summary>
        public void DealCardShow(bool isSelf)
        {
            cardNormal.GetChild(dealCardNum).gameObject.SetActive(true);
            cardNormal.GetChild(dealCardNum).DOLocalMove(isSelf ? Endpoint : EndpointS, .5f);
            dealCardNum++;
            if (dealCardNum == 13)
            {
                SetMyCardNum(dealCardNum);
            }
        }

        /// <summary>
        /// 这是玩家游戏模式
        /// </summary>
        /// <param name="mode">桌牌的游戏模式</param>
        public void SetJoinMode(enPlayerMode mode)
        {
            mMode = mode;
            // The sit button shows only for a watcher looking at an empty seat. isHavePop turns
            // true once GetPlayerInfo or SetPlayerInfo has filled the seat.
            if (mMode == enPlayerMode.enPlayerMode_Watch && !isHavePop)
                sit.gameObject.SetActive(true);
            else
            {
                sit.gameObject.SetActive(false);
            }
        }

        public void SetPlayerMode(enPlayerMode mode)
        {
            // Same rule as SetJoinMode.
            mMode = mode;
            if (mMode == enPlayerMode.enPlayerMode_Watch && !isHavePop)
                sit.gameObject.SetActive(true);
            else
            {
                sit.gameObject.SetActive(false);
            }
        }

        //设置玩家座位信息（游戏的）
        public void SetPlayerSitInGame(int curSitNum)
        {
            // Writes one value into all three seat fields, so a later rotation starts from this
            // seat and ends back on it.
            mCurPosition = curSitNum;
            selfSit = curSitNum;
            mySelfSit = curSitNum;
            // SitNum is indexed by seat + 1, so seat -1 reads entry 0 and seat 3 reads entry 4.
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curSitNum + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curSitNum + 1];
        }

        public void SetPlayerSit(int curSitNum)
        {
            // Same steps as SetPlayerSitInGame.
            mCurPosition = curSitNum;
            selfSit = curSitNum;
            mySelfSit = curSitNum;
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curSitNum + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[curSitNum + 1];
        }

        //进行初始化
        public void InitPlayerObj(bool isCloseSeat)
        {
            // Hides every played-card slot, then shows or hides myDataOBj by the flag.
            // GetPlayerInfo and SetPlayerInfo pass true.
            SetCardiIshow(false, null);
            myDataOBj.SetActive(isCloseSeat);
        }

        public void InitPlayer(bool isCloseSeat)
        {
            SetCardiIshow(false, null);
            myDataOBj.SetActive(isCloseSeat);
        }

        /// <summary>
        /// 计数加1投注筹码从玩家移到池里+增加
        /// </summary>
        /// <param name="bet"></param>
        /// <param name="allChips"></param>
        /// <param name="delayReshowTimer">玩家筹码池延时再显示</param>
        /// <returns></returns>
        private IEnumerator BeShowedByOthers(bool isBeting, long bet, long allChips, long delayReshowTimer = 0)
        {
            // The body runs 0.1 s after start. If ClearCardsAndCoin or ClearPlayer runs first, its
            // StopAllCoroutines cancels this coroutine before the badge appears.
            yield return new WaitForSeconds(.1f);
            ImgCoin.SetActive(isBeting);
            myBet.transform.localPosition = new Vector3(0, 0, 0);
            myBet.text = StringUtils.FormatBalanceStr(bet);
            // preferredWidth is read after the formatted text is set, so the badge fits that text.
            // A width of 100 gives a 160 x 25 badge, the "Image" child at x -46 and "ImgArrow" at
            // x -70.
            float lenth = myBet.preferredWidth;
            myBet.transform.localPosition = new Vector3(myBet.transform.localPosition.x + 20, myBet.transform.localPosition.y, 0);
            ImgCoin.GetComponent<RectTransform>().sizeDelta = new Vector2(lenth + 60, 25);
            ImgCoin.transform.Find("Image").localPosition = new Vector3(-(lenth / 2 - 4), 0, 0);
            ImgCoin.transform.Find("ImgArrow").localPosition = new Vector3(-(lenth / 2 + 20), 0, 0);

            // Once the badge has risen to local y 40 over one second, allChips, the coin Text and
            // delayReshowTimer go to UIGame14Root.ControllerCoin.
            ImgCoin.transform.DOLocalMoveY(40, 1f).OnComplete(() =>
            {
                UIGame14Root.GetInstance().ControllerCoin(allChips, coin, false, true, null, delayReshowTimer, false, 0.5f);
            });
        }

        /// <summary>
        /// Same steps as BeShowedByOthers.
        /// </summary>
        private IEnumerator ShowBetMove(bool isBeting, long bet, long allChips, long delayReshowTimer = 0)
        {
            yield return new WaitForSeconds(.1f);
            ImgCoin.SetActive(isBeting);
            myBet.transform.localPosition = new Vector3(0, 0, 0);
            myBet.text = StringUtils.FormatBalanceStr(bet);
            float lenth = myBet.preferredWidth;
            myBet.transform.localPosition = new Vector3(myBet.transform.localPosition.x + 20, myBet.transform.localPosition.y, 0);
            ImgCoin.GetComponent<RectTransform>().sizeDelta = new Vector2(lenth + 60, 25);
            ImgCoin.transform.Find("Image").localPosition = new Vector3(-(lenth / 2 - 4), 0, 0);
            ImgCoin.transform.Find("ImgArrow").localPosition = new Vector3(-(lenth / 2 + 20), 0, 0);

            ImgCoin.transform.DOLocalMoveY(40, 1f).OnComplete(() =>
            {
                UIGame14Root.GetInstance().ControllerCoin(allChips, coin, false, true, null, delayReshowTimer, false, 0.5f);
            });
        }

        //设置定时器位置（游戏）
        public void SetTimerPosition(int position = -1)
        {
            // Changes only the displayed seat and its number images. selfSit and the widget's
            // position stay put. The default -1 reads SitNum[0].
            mCurPosition = position;

            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
        }
        //倒计时
        private void Update()
        {
            // Unity calls this once per frame while the component is enabled, which drives the
            // turn countdown.
            ShowCardTextTime();
        }

        private void Tick()
        {
            // Runs the same step as Update. Calling it in a frame where Update also runs counts
            // that frame twice.
            ShowCardTextTime();
        }

        private void ShowCardTextTime()
        {
            // Counts down only while gameStar is set by TextTime or SetTextTime. With originalTime
            // 15 and countD 9 the fill starts at 0.6. After 9 s countD reaches zero, is clamped
            // there and counting stops, leaving the ring empty but still active.
            if (gameStar)
            {
                countD -= Time.deltaTime;
                time.GetComponent<Image>().fillAmount = countD / originalTime;
                if (countD <= 0)
                {
                    gameStar = false;
                    countD = 0;
                }
            }
        }

        private void UpdateCountDown()
        {
            // Same countdown step as ShowCardTextTime.
            if (gameStar)
            {
                countD -= Time.deltaTime;
                time.GetComponent<Image>().fillAmount = countD / originalTime;
                if (countD <= 0)
                {
                    gameStar = false;
                    countD = 0;
                }
            }
        }

        /// <summary>
        /// 显示玩家出的牌
        /// </summary>
        public void ShowPlayCards(int[] cards, int cardCount)
        {
            // The count is stored before the null check, so null cards still record it. In that
            // case nothing is redrawn, no animation runs and PlayCardEnd is not called.
            myCardNum = cardCount;
            if (cards == null)
            {
                return;
            }
            // Seat 1 fills the five slots from the right. Two cards, for example, activate slots 4
            // and 3, with cards[0] in slot 4 and cards[1] in slot 3. Every other seat fills from
            // slot 0 upward in order.
            if (selfSit == 1)
            {
                for (int i = 4; i >= 5 - cards.Length; i--)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cards.Length; i++)
                {
                    Debug.Log("玩家出的牌：" + cards[i]);
                    fiveCard.transform.GetChild(4 - i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(cards[i]);
                }
            }
            else
            {
                for (int i = 0; i < cards.Length; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cards.Length; i++)
                {
                    Debug.Log("玩家出的牌：" + cards[i]);
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(cards[i]);
                }
            }
            // The row is pushed to z -300 and tweened back to 0 in 0.1 s. When it lands,
            // OnPlayCardShown tells UIGame14Root that the play animation has ended.
            fiveCard.transform.localPosition = new Vector3(fiveCard.transform.localPosition.x, fiveCard.transform.localPosition.y, -300);
            fiveCard.transform.DOLocalMoveZ(0, 0.1f).OnComplete(OnPlayCardShown);
            SetMyCardNum(myCardNum);
        }

        public void SetPlayCards(int[] cards, int cardCount)
        {
            // Same steps as ShowPlayCards.
            myCardNum = cardCount;
            if (cards == null)
            {
                return;
            }
            if (selfSit == 1)
            {
                for (int i = 4; i >= 5 - cards.Length; i--)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cards.Length; i++)
                {
                    Debug.Log("玩家出的牌：" + cards[i]);
                    fiveCard.transform.GetChild(4 - i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(cards[i]);
                }
            }
            else
            {
                for (int i = 0; i < cards.Length; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(true);
                }
                for (int i = 0; i < cards.Length; i++)
                {
                    Debug.Log("玩家出的牌：" + cards[i]);
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(cards[i]);
                }
            }
            fiveCard.transform.localPosition = new Vector3(fiveCard.transform.localPosition.x, fiveCard.transform.localPosition.y, -300);
            fiveCard.transform.DOLocalMoveZ(0, 0.1f).OnComplete(OnPlayCardShown);
            SetMyCardNum(myCardNum);
        }

        private static void OnPlayCardShown()
        {
            // Reaches the root only through its singleton, so it needs no instance state.
            // OnPlayCardMoved makes the same call.
            UIGame14Root.GetInstance().PlayCardEnd();
        }

        private static void OnPlayCardMoved()
        {
            UIGame14Root.GetInstance().PlayCardEnd();
        }

        /// <summary>
        /// 播放头部飞入动画
        /// </summary>
        /// <param name="a">掩盖时间（s)</param>
        private void PlayHeadPlayAni(float duration)
        {
            (transform).DOLocalMove(headTargetS, duration).OnComplete(() =>
            {
                // After reaching headTargetS the widget snaps to headReciveS, so the resting point
                // is headReciveS, not the tween target.
                transform.localPosition = headReciveS;
            });
        }

        private void PlayHeadAni(float duration)
        {
            // Same motion as PlayHeadPlayAni, with the snap done in ResetHeadPos.
            transform.DOLocalMove(headTargetS, duration).OnComplete(ResetHeadPos);
        }

        private void ResetHeadPos()
        {
            transform.localPosition = headReciveS;
        }

        private void MoveHeadToTarget(float duration)
        {
            // Tweens toward headTarget. ReciveAni then sets the anchored position to headRecive
            // and refreshes the money display.
            transform.DOLocalMove(headTarget, duration).OnComplete(ReciveAni);
        }

        private void MoveHead(float duration)
        {
            // Same motion as MoveHeadToTarget, finished by ReciveHeadAni.
            transform.DOLocalMove(headTarget, duration).OnComplete(ReciveHeadAni);
        }

        //打开玩家的资料UI
        private void OpenProfilePage()
        {
            // Plays the chip sound, opens the profile page and passes the stored member along with
            // the local account's coin cast to int.
            SoundManager.GetInstance().PlayEffect(AudioLangKey.CHIP_BET);

            GameObject mPageObj = UIManager.OpenPage(UIManager.S_GAME14_PROFILE, false);
            if (mPageObj != null)
            {
                Game14ProfilePage mInfoPage = mPageObj.GetComponent<Game14ProfilePage>();
                if (mInfoPage != null)
                {
                    mInfoPage.SetData(mRoomMember, (int)LoginManager.GetInstance().GetAccountBaseInfo().coin);
                }
            }
        }

        private void OpenPlayerInfo()
        {
            // Same flow as OpenProfilePage, except that 0 is passed instead of the account coin.
            SoundManager.GetInstance().PlayEffect(AudioLangKey.CHIP_BET);

            GameObject mPageObj = UIManager.OpenPage(UIManager.S_GAME14_PROFILE, false);
            if (mPageObj != null)
            {
                Game14ProfilePage mInfoPage = mPageObj.GetComponent<Game14ProfilePage>();
                if (mInfoPage != null)
                {
                    mInfoPage.SetData(mRoomMember, 0);
                }
            }
        }

        void OnEnable()
        {
            // Listeners are added here and removed in OnDisable, so each enable cycle binds them
            // once. UnityEvent keeps duplicate listeners, so calling AddButtonEvents while enabled
            // would add a second copy and run each handler twice.
            sit.onClick.AddListener(OnSitClick);
            if (mHeadButton != null)
            {
                mHeadButton.onClick.AddListener(OpenProfilePage);
            }
        }

        private void AddButtonEvents()
        {
            // Same bindings as OnEnable. Pair it with RemoveButtonEvents.
            sit.onClick.AddListener(OnSitClick);
            if (mHeadButton != null)
            {
                mHeadButton.onClick.AddListener(OpenProfilePage);
            }
        }

        //请求坐下
        private void SitDown()
        {
            // Same request flow as OnSitClick: the buy-in page is reset with the account coin and
            // smallStake, then command 87 is sent for mCurPosition.
            ClientProto.SC_CMD_ROOM_ENTER_body bodys = LobbyManager.GetInstance().GetRoomEnterBody();
            ClientProto.FixRoomInfo fixRoomInfo = bodys.roomInfo;

            string pri = fixRoomInfo.fixRoomPrivate;
            Big2Proto.FixRoomBig2Info roomInfo = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(pri);
            mCurMoney = LoginManager.GetInstance().mAccountBaseInfo.coin;
            Debug.Log("当前我的钱为++++++++++++++" + mCurMoney);
            GameObject mBuyUIObj = UIManager.OpenPage(UIManager.S_GAME14_BUY, false);
            if (mBuyUIObj != null)
            {
                UIGame14BuyIn mBuyUI = mBuyUIObj.GetComponent<UIGame14BuyIn>();
                if (mBuyUI != null)
                {
                    mBuyUI.ResetBuyInState(mCurMoney, roomInfo.smallStake, mRoomId.ToString(), mCurPosition, false);
                }
                ClientProto.CS_OPEN_INPUT_MONEY data = new ClientProto.CS_OPEN_INPUT_MONEY()
                {
                    cmd = 87,
                    gameid = "14",
                    sitNum = mCurPosition
                };
                string msg = JsonUtility.ToJson(data);
                Network.SendDataToNetwork(msg, false);
            }
        }

        void OnDisable()
        {
            // Unbinds what OnEnable bound, with the same null check on mHeadButton.
            sit.onClick.RemoveListener(OnSitClick);
            if (mHeadButton != null)
            {
                mHeadButton.onClick.RemoveListener(OpenProfilePage);
            }
        }

        private void RemoveButtonEvents()
        {
            // Same unbinding as OnDisable.
            sit.onClick.RemoveListener(OnSitClick);
            if (mHeadButton != null)
            {
                mHeadButton.onClick.RemoveListener(OpenProfilePage);
            }
        }

        //清除游戏中的卡牌筹码等UI
        public void ClearCardsAndCoin()
        {
            // Stopping coroutines first keeps a pending bet-badge coroutine from showing ImgCoin
            // again after it is hidden below.
            StopAllCoroutines();
            // With isGaming false, later rotations and resets keep the card count panel hidden.
            isGaming = false;
            pass.SetActive(false);
            ShowWait(false);
            ImgCoin.SetActive(false);
            CardNum.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            // The occupant, avatar and chips stay. Only the round's visuals and the deal index are
            // reset.
            ShowWinEffect(false);
            dealCardNum = 0;
        }

        //设置卡牌显示
        public void SetCardiIshow(bool isOn, int[] pokerList)
        {
            // Same logic as SetCard. TextTime and SetTextTime call it with null to clear the
            // previous play when a turn starts.
            if (pokerList != null)
            {
                for (int i = 0; i < pokerList.Length; i++)
                {
                    fiveCard.transform.GetChild(i).GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetCardIcon(pokerList[i]);
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isOn);
                }
            }
            else
            {
                for (int i = 0; i < 5; i++)
                {
                    fiveCard.transform.GetChild(i).gameObject.SetActive(isOn);
                }

            }
        }
        /// <summary>
        /// 状态改变座位，切换房间的时候
        /// </summary>
        public void SetCoinBoard()
        {
            // With no valid seat there is nothing to walk from.
            if (selfSit < 0)
            {
                return;
            }
            // myDataOBj follows occupancy. The seat number board is hidden during the move and
            // shown again with !isHavePop when the walk ends.
            myDataOBj.SetActive(isHavePop);
            sitTableNum.transform.parent.gameObject.SetActive(false);
            //玩家手牌
            List<Transform> sitNum = new List<Transform>();
            bool isEnd = false;
            // Collects GetTablePos anchors from selfSit up to 3, then wraps from 0, stopping at
            // the first one whose world position equals mPlayerPosition. With selfSit 2 and a
            // match at anchor 0 the list is [2, 3, 0]. With no match it holds four anchors ending
            // at selfSit - 1. Vector3 == tolerates tiny float differences.
            for (int i = selfSit; i < 4 && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            for (int i = 0; i < selfSit && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            //开始移动
            if (sitNum.Count > 1)
            {
                // Each anchor gets an equal slice. [2, 3, 0] gives 1/3 s per slice, but only two
                // legs are tweened, because the first anchor is the starting point.
                float mPerTime = PLAYER_MOVE_TIME / sitNum.Count;

                Sequence mySequence = DOTween.Sequence();
                // ChangeSeatReset and ChangeSeatStop kill the sequence by this id, so mCurPosition
                // must not change while it runs.
                mySequence.SetId("MoveS" + mCurPosition);
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (sitNum.Count > 2)
                {
                    // Legs start at index 1 because index 0 is the current seat. OnComplete is
                    // chained on the Sequence returned by Append, so it is a callback of the whole
                    // sequence, and isOver is true only in the last leg's closure.
                    for (int i = 1; i < sitNum.Count; i++)
                    {
                        int a = i;
                        bool isOver = (a == sitNum.Count - 1);
                        mySequence.Append(transform.DOMove(sitNum[a].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                            if (isOver)
                            {
                                seatParent.SetActive(true);
                                // Only the seat matching the root's mCurSitNum plays the head
                                // animation. Other seats show the count panel if they are still in
                                // a round.
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                {
                                    PlayHeadPlayAni(mPerTime);
                                }
                                else
                                {
                                    CardNum.SetActive(isGaming);
                                }
                            }
                        });
                    }
                }
                else
                {
                    // With two anchors there is a single 0.5 s leg, and the head animation gets
                    // 0.4 s.
                    mySequence.Append(transform.DOMove(sitNum[1].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        seatParent.SetActive(true);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                        {
                            PlayHeadPlayAni(mPerTime - 0.1f);
                        }
                        else
                        {
                            CardNum.SetActive(isGaming);
                        }
                    });
                }
            }
            else
            {
                // No movement: the final state is applied at once, with a 0.9 s head animation for
                // the root's current seat.
                seatParent.SetActive(true);
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                //算有没有点我
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                {
                    PlayHeadPlayAni(0.9f);
                }
                else
                {
                    CardNum.SetActive(isGaming);
                }
            }
            sitNum.Clear();
            sitNum = null;
            // selfSit returns to the fixed seat immediately, even while the tweens are still
            // running.
            selfSit = mySelfSit;
        }

        public void SetSeatAndPos(int currentSit = -1, int trueSit = -1)
        {
            // Hides the seat contents and places the widget: currentSit -1 puts it on
            // mPlayerPosition, and any other value puts it on trueSit's GetTablePos anchor.
            // mCurPosition takes currentSit and selfSit takes trueSit, so the next rotation starts
            // from trueSit.
            seatParent.SetActive(false);
            mCurPosition = currentSit;

            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            selfSit = trueSit;
            transform.position = currentSit == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetTablePos(trueSit).position;
            Debug.Log(currentSit + "    " + trueSit);
        }

        public void ChangeSeatReset()
        {
            // Kills the "MoveS" sequence that SetCoinBoard or ChangeSeat started under the same
            // mCurPosition, then jumps to the end state. The root's current seat plays the head
            // animation with duration 0, other seats set seatParent by isGaming, and the widget is
            // placed on mySelfSit's GetTablePos anchor.
            DOTween.Kill("MoveS" + mCurPosition);
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
            {
                PlayHeadPlayAni(0);
            }
            else
            {
                seatParent.SetActive(isGaming);
            }
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetTablePos(mySelfSit).position;
            selfSit = mySelfSit;
        }

        public void ChangeSeatStop()
        {
            // Same steps as ChangeSeatReset.
            DOTween.Kill("MoveS" + mCurPosition);
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
            {
                PlayHeadPlayAni(0);
            }
            else
            {
                seatParent.SetActive(isGaming);
            }
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetTablePos(mySelfSit).position;
            selfSit = mySelfSit;
        }

        public void ResetMove()
        {
            // Targets the "Move" sequences of MoveSeat and MoveToSeat and the GetTablePos2 anchors
            // they use, not the "MoveS" ones. It also stops coroutines, which cancels a pending
            // bet badge.
            StopAllCoroutines();
            DOTween.Kill("Move" + mCurPosition);
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
            {
                MoveHeadToTarget(0);
            }
            else
            {
                seatParent.SetActive(isGaming);
            }
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetTablePos2(mySelfSit).position;
            selfSit = mySelfSit;
        }

        public void StopMove()
        {
            // Same steps as ResetMove.
            StopAllCoroutines();
            DOTween.Kill("Move" + mCurPosition);
            if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
            {
                MoveHeadToTarget(0);
            }
            else
            {
                seatParent.SetActive(isGaming);
            }
            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            transform.position = UIGame14Root.GetInstance().GetTablePos2(mySelfSit).position;
            selfSit = mySelfSit;
        }

        /// <summary>
        /// 状态改变座位，切换房间的时候
        /// </summary>
        public void ChangeSeat()
        {
            // Same walk as SetCoinBoard. In the multi-leg case the seat number board is updated
            // after the isOver block instead of before it.
            if (selfSit < 0)
            {
                return;
            }
            myDataOBj.SetActive(isHavePop);
            sitTableNum.transform.parent.gameObject.SetActive(false);
            //玩家手牌
            List<Transform> sitNum = new List<Transform>();
            bool isEnd = false;
            for (int i = selfSit; i < 4 && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            for (int i = 0; i < selfSit && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            //开始移动
            if (sitNum.Count > 1)
            {
                float mPerTime = PLAYER_MOVE_TIME / sitNum.Count;

                Sequence mySequence = DOTween.Sequence();
                mySequence.SetId("MoveS" + mCurPosition);
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (sitNum.Count > 2)
                {
                    for (int i = 1; i < sitNum.Count; i++)
                    {
                        int a = i;
                        bool isOver = (a == sitNum.Count - 1);
                        mySequence.Append(transform.DOMove(sitNum[a].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            if (isOver)
                            {
                                seatParent.SetActive(true);
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                {
                                    PlayHeadPlayAni(mPerTime);
                                }
                                else
                                {
                                    CardNum.SetActive(isGaming);
                                }
                            }
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        });
                    }
                }
                else
                {
                    mySequence.Append(transform.DOMove(sitNum[1].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        // The two-anchor case again gives the head animation 0.1 s less than the
                        // 0.5 s leg.
                        seatParent.SetActive(true);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                        {
                            PlayHeadPlayAni(mPerTime - 0.1f);
                        }
                        else
                        {
                            CardNum.SetActive(isGaming);
                        }
                    });
                }
            }
            else
            {
                seatParent.SetActive(true);
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                //算有没有点我
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                {
                    PlayHeadPlayAni(0.9f);
                }
                else
                {
                    CardNum.SetActive(isGaming);
                }
            }
            sitNum.Clear();
            sitNum = null;
            selfSit = mySelfSit;
        }

        public void MoveSeat()
        {
            if (selfSit < 0)
            {
                return;
            }
            // Same walk as ChangeSeat, but over GetTablePos2 anchors and under the id "Move" plus
            // mCurPosition. It finishes with MoveHeadToTarget instead of PlayHeadPlayAni, and
            // myDataOBj is left as it is.
            List<Transform> sitNum = new List<Transform>();
            bool isEnd = false;
            sitTableNum.transform.parent.gameObject.SetActive(false);
            for (int i = selfSit; i < 4 && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos2(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            for (int i = 0; i < selfSit && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos2(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            if (sitNum.Count > 1)
            {
                float mPerTime = PLAYER_MOVE_TIME / sitNum.Count;

                Sequence mySequence = DOTween.Sequence();
                mySequence.SetId("Move" + mCurPosition);
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (sitNum.Count > 2)
                {
                    for (int i = 1; i < sitNum.Count; i++)
                    {
                        int a = i;
                        bool isOver = (a == sitNum.Count - 1);
                        mySequence.Append(transform.DOMove(sitNum[a].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            if (isOver)
                            {
                                seatParent.SetActive(true);
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                {
                                    MoveHeadToTarget(mPerTime);
                                }
                                else
                                {
                                    CardNum.SetActive(isGaming);
                                }
                            }
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        });
                    }
                }
                else
                {
                    mySequence.Append(transform.DOMove(sitNum[1].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        seatParent.SetActive(true);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                        {
                            // Here the two-anchor case gives the head tween the full leg time of
                            // 0.5 s.
                            MoveHeadToTarget(mPerTime);
                        }
                        else
                        {
                            CardNum.SetActive(isGaming);
                        }
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                    });
                }
            }
            else
            {
                seatParent.SetActive(true);
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                {
                    // Without movement the head tween lasts 1 s.
                    MoveHeadToTarget(1f);
                }
                else
                {
                    CardNum.SetActive(isGaming);
                }
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            }
            sitNum.Clear();
            sitNum = null;
            selfSit = mySelfSit;
        }

        public void MoveToSeat()
        {
            if (selfSit < 0)
            {
                return;
            }
            // Same steps as MoveSeat.
            List<Transform> sitNum = new List<Transform>();
            bool isEnd = false;
            sitTableNum.transform.parent.gameObject.SetActive(false);
            for (int i = selfSit; i < 4 && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos2(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            for (int i = 0; i < selfSit && !isEnd; i++)
            {
                sitNum.Add(UIGame14Root.GetInstance().GetTablePos2(i));
                if (sitNum[sitNum.Count - 1].position == mPlayerPosition.position)
                {
                    isEnd = true;
                }
            }
            if (sitNum.Count > 1)
            {
                float mPerTime = PLAYER_MOVE_TIME / sitNum.Count;

                Sequence mySequence = DOTween.Sequence();
                mySequence.SetId("Move" + mCurPosition);
                CardNum.SetActive(false);
                winEffect.SetActive(false);
                if (sitNum.Count > 2)
                {
                    for (int i = 1; i < sitNum.Count; i++)
                    {
                        int a = i;
                        bool isOver = (a == sitNum.Count - 1);
                        mySequence.Append(transform.DOMove(sitNum[a].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                        {
                            if (isOver)
                            {
                                seatParent.SetActive(true);
                                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                                {
                                    MoveHeadToTarget(mPerTime);
                                }
                                else
                                {
                                    CardNum.SetActive(isGaming);
                                }
                            }
                            sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                        });
                    }
                }
                else
                {
                    mySequence.Append(transform.DOMove(sitNum[1].position, mPerTime).SetEase(Ease.Linear)).OnComplete(() =>
                    {
                        seatParent.SetActive(true);
                        if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                        {
                            MoveHeadToTarget(mPerTime);
                        }
                        else
                        {
                            CardNum.SetActive(isGaming);
                        }
                        sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
                    });
                }
            }
            else
            {
                seatParent.SetActive(true);
                if (mCurPosition == UIGame14Root.GetInstance().mCurSitNum)
                {
                    MoveHeadToTarget(1f);
                }
                else
                {
                    CardNum.SetActive(isGaming);
                }
                sitTableNum.transform.parent.gameObject.SetActive(!isHavePop);
            }
            sitNum.Clear();
            sitNum = null;
            selfSit = mySelfSit;
        }

        public void SetArrow(bool show)
        {
            // ShowArrow toggles the same turn marker.
            arrow.SetActive(show);
        }

        public void ShowArrow(bool show)
        {
            arrow.SetActive(show);
        }

        public void SetSeat(int currentSit = -1, int trueSit = -1)
        {
            // Works like SetSeatAndPos but places the widget on the GetTablePos2 anchor, which
            // matches the anchors MoveSeat and MoveToSeat walk.
            seatParent.SetActive(false);
            mCurPosition = currentSit;
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            selfSit = trueSit;
            transform.position = currentSit == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetTablePos2(trueSit).position;
            Debug.Log(currentSit + "    " + trueSit);
        }

        //设置卡牌数量
        public void SetCardNumber(int card)
        {
            myCardNum = card;
            CardNum.SetActive(true);
            // Same digit choice as SetMyCardNum: 12 shows numImg[2] with numImg[1] as the tens
            // image.
            if (card >= 10)
            {
                singleCard.SetActive(false);
                doubleCard.SetActive(true);
                doubleCard.GetComponent<Image>().sprite = numImg[card % 10];
                doubleCard.transform.Find("Card").GetComponent<Image>().sprite = numImg[1];
            }
            else
            {
                singleCard.SetActive(true);
                doubleCard.SetActive(false);
                if (card % 10 == 1)
                {
                    singleCard.GetComponent<Image>().sprite = numImg[10];
                }
                else
                {
                    singleCard.GetComponent<Image>().sprite = numImg[card % 10];
                }
            }
        }

        void ReciveAni()
        {
            // Rereads the cached room-enter body and its private JSON on every call to get the
            // current game status. It then sets the anchored position to headRecive and lets
            // UIGame14Root refresh the money display from the account and that status.
            AccountBaseInfo mBaseData = LoginManager.GetInstance().GetAccountBaseInfo();
            ClientProto.SC_CMD_ROOM_ENTER_body bodys = LobbyManager.GetInstance().GetRoomEnterBody();
            ClientProto.FixRoomInfo fixRoomInfo = bodys.roomInfo;

            string pri = fixRoomInfo.fixRoomPrivate;
            Big2Proto.FixRoomBig2Info roomInfo = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(pri);
            Big2Proto.SC_SUBS_GAME_STATUS mGameStatus = roomInfo.gameStatus;
            transform.GetComponent<RectTransform>().anchoredPosition = headRecive;
            UIGame14Root.GetInstance().SetMoneytype(mBaseData, mGameStatus);
        }

        void ReciveHeadAni()
        {
            // Same steps as ReciveAni.
            AccountBaseInfo mBaseData = LoginManager.GetInstance().GetAccountBaseInfo();
            ClientProto.SC_CMD_ROOM_ENTER_body bodys = LobbyManager.GetInstance().GetRoomEnterBody();
            ClientProto.FixRoomInfo fixRoomInfo = bodys.roomInfo;

            string pri = fixRoomInfo.fixRoomPrivate;
            Big2Proto.FixRoomBig2Info roomInfo = JsonUtility.FromJson<Big2Proto.FixRoomBig2Info>(pri);
            Big2Proto.SC_SUBS_GAME_STATUS mGameStatus = roomInfo.gameStatus;
            transform.GetComponent<RectTransform>().anchoredPosition = headRecive;
            UIGame14Root.GetInstance().SetMoneytype(mBaseData, mGameStatus);
        }

        public void GetPlayerInfo(ClientProto.RoomMember roommem, bool isCloseSeat, ClientProto.SC_CMD_ROOM_SITDOWN_body sitbody = null)
        {
            // Fills an occupied seat. roommem.icon must parse as an int, or int.Parse throws
            // before the avatar and the fields below are set.
            playerName.text = roommem.name;
            Debug.LogError("Player:" + gameObject.name);
            head.gameObject.SetActive(true);
            mHead = roommem.icon;
            head.sprite = UIManager.GetImageSpriteByAtlas(int.Parse(roommem.icon));
            sit.gameObject.SetActive(false);
            seatParent.SetActive(true);
            // Keeps the sit button off in later SetJoinMode and SetPlayerMode calls until a clear
            // method resets the flag.
            isHavePop = true;
            mID = roommem.id;
            mName = roommem.name;
            mRoomMember.id = roommem.id;
            mRoomMember.name = roommem.name;
            mRoomMember.icon = roommem.icon;
            mRoomMember.jetton = roommem.jetton;
            // The table jetton becomes both mCurMoney and the shown coin text.
            mCurMoney = roommem.jetton;
            coin.text = StringUtils.FormatBalanceStr(roommem.jetton);
            InitPlayerObj(true);
            sitTableNum.transform.parent.gameObject.SetActive(false);
            // isCloseSeat true shows the wait mask and marks the player as not taking part in the
            // round.
            ShowWaitImg(isCloseSeat);
        }

        public void SetPlayerInfo(ClientProto.RoomMember roommem, bool isCloseSeat, ClientProto.SC_CMD_ROOM_SITDOWN_body sitbody = null)
        {
            // Same steps as GetPlayerInfo, except that mRoomMember.id is not copied, so the
            // profile page keeps whatever id was stored there before.
            playerName.text = roommem.name;
            Debug.LogError("Player:" + gameObject.name);
            head.gameObject.SetActive(true);
            mHead = roommem.icon;
            head.sprite = UIManager.GetImageSpriteByAtlas(int.Parse(roommem.icon));
            sit.gameObject.SetActive(false);
            seatParent.SetActive(true);
            isHavePop = true;
            mID = roommem.id;
            mName = roommem.name;
            mRoomMember.name = roommem.name;
            mRoomMember.icon = roommem.icon;
            mRoomMember.jetton = roommem.jetton;
            mCurMoney = roommem.jetton;
            coin.text = StringUtils.FormatBalanceStr(roommem.jetton);
            InitPlayerObj(true);
            sitTableNum.transform.parent.gameObject.SetActive(false);
            ShowWaitImg(isCloseSeat);
        }

        //设置出牌吐司计时器
        public void TextTime(bool isShow, int cdTime = 0, int restTime = 0)
        {
            arrow.SetActive(isShow);
            // Times arrive in milliseconds and are divided as ints, so fractions are dropped.
            // restTime 9500 and cdTime 15000 give countD 9 and originalTime 15, a starting fill of
            // 0.6.
            countD = restTime / 1000;
            originalTime = cdTime / 1000;
            Debug.Log("当前的时间显示   位置为" + mCurPosition);
            time.gameObject.SetActive(isShow);
            // gameStar starts or stops the per-frame countdown. A new turn also hides the pass
            // marker and the previous play.
            gameStar = isShow;
            SetPass(false);
            SetCardiIshow(false, null);
        }

        public void SetTextTime(bool isShow, int cdTime = 0, int restTime = 0)
        {
            // Same steps as TextTime.
            arrow.SetActive(isShow);
            countD = restTime / 1000;
            originalTime = cdTime / 1000;
            Debug.Log("当前的时间显示   位置为" + mCurPosition);
            time.gameObject.SetActive(isShow);
            gameStar = isShow;
            SetPass(false);
            SetCardiIshow(false, null);
        }

        public string GetHeadString()
        {
            // GetHead returns the same field.
            return mHead;
        }

        public string GetHead()
        {
            return mHead;
        }

        public string GetName()
        {
            // GetPlayerName returns the same field.
            return mName;
        }

        public string GetPlayerName()
        {
            return mName;
        }

        public string GetID()
        {
            // Cleared by ClearData and SetPlayerClear. GetPlayerID returns the same field.
            return mID;
        }

        public string GetPlayerID()
        {
            return mID;
        }

        public void SetSitNum(int num = -1)
        {
            // Same as SetTimerPosition: only the displayed seat and its number images change.
            mCurPosition = num;
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
        }

        public void IsClickSitButton(bool show)
        {
            // Toggles the sit button and then runs ClearData, so showing the button also wipes the
            // occupant display.
            sit.gameObject.SetActive(show);
            ClearData();
        }

        public void ShowSitButton(bool show)
        {
            // Same steps as IsClickSitButton.
            sit.gameObject.SetActive(show);
            ClearData();
        }

        public void ChangeSitBoard(bool show)
        {
            // The seat number board is sitTableNum's parent, the same object the rotation methods
            // hide and show again.
            sitTableNum.transform.parent.gameObject.SetActive(show);
        }

        public void SetSitBoard(bool show)
        {
            sitTableNum.transform.parent.gameObject.SetActive(show);
        }

        public void SetPosition(int currentSit = -1, int trueSit = -1)
        {
            // Same steps as SetSeatAndPos, using GetTablePos.
            seatParent.SetActive(false);
            mCurPosition = currentSit;
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            selfSit = trueSit;
            transform.position = currentSit == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetTablePos(trueSit).position;
            Debug.Log(currentSit + "    " + trueSit);
        }
        public void SetPosistion(int currentSit = -1, int trueSit = -1)
        {
            // Same steps as SetSeat, using GetTablePos2.
            seatParent.SetActive(false);
            mCurPosition = currentSit;
            sitTableNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            sitNameNum.GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[mCurPosition + 1];
            selfSit = trueSit;
            transform.position = currentSit == -1 ? mPlayerPosition.position : UIGame14Root.GetInstance().GetTablePos2(trueSit).position;
            Debug.Log(currentSit + "    " + trueSit);
        }
        public void SetWriteNumber(int writeNum)
        {
            // Changes the "Image" child of each seat number image rather than the images
            // themselves, and shows sitTableNum. writeNum -1 reads SitNum[0].
            sitTableNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[writeNum + 1];
            sitNameNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[writeNum + 1];
            sitTableNum.gameObject.SetActive(true);
        }

        public void SetWriteNum(int writeNum)
        {
            // Same steps as SetWriteNumber.
            sitTableNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[writeNum + 1];
            sitNameNum.transform.Find("Image").GetComponent<Image>().sprite = UIGame14Root.GetInstance().SitNum[writeNum + 1];
            sitTableNum.gameObject.SetActive(true);
        }

        /// <summary>
        /// 清除玩家
        /// </summary>
        public void ClearPlayer()
        {
            // Same per-round reset as ClearCardsAndCoin.
            StopAllCoroutines();
            isGaming = false;
            pass.SetActive(false);
            ShowWait(false);
            ImgCoin.SetActive(false);
            CardNum.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            ShowWinEffect(false);
            dealCardNum = 0;
        }

        //清除所有玩家信息
        public void SetPlayerClear()
        {
            // Same full reset as ClearData.
            head.gameObject.SetActive(false);
            ImgCoin.SetActive(false);
            pass.SetActive(false);
            ShowWait(false);
            time.gameObject.SetActive(false);
            ImgCoin.transform.localPosition = new Vector3(0, 0, 0);
            for (int i = 0; i < 5; i++)
            {
                fiveCard.transform.GetChild(i).gameObject.SetActive(false);
            }
            isHavePop = false;
            CardNum.SetActive(false);
            myDataOBj.SetActive(false);
            winEffect.SetActive(false);
            dealCardNum = 0;
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
            mID = ""; mName = "";
            myCardNum = 13;
        }

        /// <summary>
        /// 玩家离座后重置座位
        /// </summary>
        public void ClearSeat()
        {
            // Frees the seat after the occupant leaves. The sit button returns only in watch mode,
            // the seat number board is shown, and the icon id goes back to "0". mID and mName stay
            // until ClearData or SetPlayerClear runs.
            isHavePop = false;
            head.gameObject.SetActive(false);
            seatParent.SetActive(false);
            if (mMode == enPlayerMode.enPlayerMode_Watch)
            {
                sit.gameObject.SetActive(true);
            }
            winEffect.SetActive(false);
            sitTableNum.transform.parent.gameObject.SetActive(true);
            mHead = "0";
        }

        public void ResetSeat()
        {
            // Same steps as ClearSeat.
            isHavePop = false;
            head.gameObject.SetActive(false);
            seatParent.SetActive(false);
            if (mMode == enPlayerMode.enPlayerMode_Watch)
            {
                sit.gameObject.SetActive(true);
            }
            winEffect.SetActive(false);
            sitTableNum.transform.parent.gameObject.SetActive(true);
            mHead = "0";
        }

        /// <summary>
        /// 重置发牌
        /// </summary>
        public void ResetDealCards()
        {
            // Rewinds dealing so the next DealCard starts at the first card back. doubleCard is
            // switched on here, while singleCard is left as it is.
            doubleCard.SetActive(true);
            dealCardNum = 0;
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
        }

        public void ClearDealCards()
        {
            // Same steps as ResetDealCards.
            doubleCard.SetActive(true);
            dealCardNum = 0;
            for (int i = 0; i < cardNormal.childCount; i++)
            {
                cardNormal.GetChild(i).gameObject.SetActive(false);
                cardNormal.GetChild(i).localPosition = new Vector3(0, 0, 0);
            }
        }

        //聊天
        public void ShowTalk(bool isShow, string content, Sprite[] sprites)
        {
            // Forwards to this seat's UIGame14Talk. SetTalk makes the same call.
            mTalk.ShowTalk(isShow, content, sprites);
        }

        public void SetTalk(bool isShow, string content, Sprite[] sprites)
        {
            mTalk.ShowTalk(isShow, content, sprites);
        }

        /// <summary>
        /// 根据座位状态刷新
        /// </summary>
        public void SetChairStatus(Big2Proto.ChairStatus status)
        {
            // playCardList must not be null, since its Length is read first. While playing with an
            // action recorded, a non-empty list shows those cards and hides pass, and an empty
            // list hides the slots and shows pass. With no action yet, the slots and pass are left
            // alone. isGaming follows isPlaying in every case, and the count updates only while
            // playing.
            int count = status.playCardList.Length;
            if (status.isPlaying)
            {
                if (status.playerAction != Big2Proto.PlayerAction.None)
                {
                    if (count > 0)
                    {
                        SetPass(false);
                        SetCardiIshow(true, status.playCardList);
                    }
                    else
                    {
                        SetCardiIshow(false, null);
                        SetPass(true);
                    }
                }
                else
                {
                    Debug.Log("等待出牌");
                }
                SetMyCardNum(status.cardCount);
            }
            isGaming = status.isPlaying;
        }

        public void RefreshChairStatus(Big2Proto.ChairStatus status)
        {
            // Differs from SetChairStatus only in not hiding pass when cards are shown.
            int count = status.playCardList.Length;
            if (status.isPlaying)
            {
                if (status.playerAction != Big2Proto.PlayerAction.None)
                {
                    if (count > 0)
                    {
                        SetCardiIshow(true, status.playCardList);
                    }
                    else
                    {
                        SetCardiIshow(false, null);
                        SetPass(true);
                    }
                }
                else
                {
                    Debug.Log("等待出牌");
                }
                SetMyCardNum(status.cardCount);
            }
            isGaming = status.isPlaying;
        }

        /// <summary>
        /// 显示结算信息
        /// </summary>
        public void ShowSettlement(long bet, long allChips, string name, int headId = 0)
        {
            // The seat's identity comes from the arguments, not from mRoomMember. The badge sits
            // at local y 35 with no animation. Arrows[0] marks a bet of zero or more and Arrows[1]
            // a negative one.
            playerName.text = name;
            head.sprite = UIManager.GetImageSpriteByAtlas(headId);
            myBet.text = StringUtils.FormatBalanceStr(bet);
            ImgCoin.transform.localPosition = new Vector3(0, 35, 0);
            ImgCoin.SetActive(true);
            coin.text = StringUtils.FormatBalanceStr(allChips);
            if (bet >= 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            seatParent.SetActive(true);
            head.gameObject.SetActive(true);
            myDataOBj.SetActive(true);
            sitTableNum.gameObject.SetActive(false);
            sitNameNum.gameObject.SetActive(true);
        }

        public void SetSettlement(long bet, long allChips, string name, int headId = 0)
        {
            // Same steps as ShowSettlement.
            playerName.text = name;
            head.sprite = UIManager.GetImageSpriteByAtlas(headId);
            myBet.text = StringUtils.FormatBalanceStr(bet);
            ImgCoin.transform.localPosition = new Vector3(0, 35, 0);
            ImgCoin.SetActive(true);
            coin.text = StringUtils.FormatBalanceStr(allChips);
            if (bet >= 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            seatParent.SetActive(true);
            head.gameObject.SetActive(true);
            myDataOBj.SetActive(true);
            sitTableNum.gameObject.SetActive(false);
            sitNameNum.gameObject.SetActive(true);
        }

        /// <summary>
        /// 下注投注
        /// </summary>
        /// <param name="bet">下注数</param>
        /// <param name="allChips">总额</param>
        public void SetShowBet(int bet, int allChips)
        {
            // The raw bet is written now, and the coroutine replaces it with the formatted string
            // 0.1 s later. A bet of 0 counts as a win and turns on winEffect. mCurMoney is passed
            // as the delayReshowTimer argument.
            myBet.text = bet.ToString();
            mRoomMember.jetton = allChips;
            if (bet < 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
                ShowWinEffect(true);
            }
            StartCoroutine(BeShowedByOthers(true, bet, allChips, mCurMoney));
        }

        public void ShowBet(int bet, int allChips)
        {
            // Same steps as SetShowBet.
            myBet.text = bet.ToString();
            mRoomMember.jetton = allChips;
            if (bet < 0)
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[1];
            }
            else
            {
                Arrow.sprite = UIGame14Root.GetInstance().Arrows[0];
                ShowWinEffect(true);
            }
            StartCoroutine(BeShowedByOthers(true, bet, allChips, mCurMoney));
        }

        public void SetPass(bool Type)
        {
            // ShowPass toggles the same object.
            pass.SetActive(Type);
        }

        public void ShowPass(bool Type)
        {
            pass.SetActive(Type);
        }

        /// <summary>
        /// 设置一个玩家是正在游戏中
        /// </summary>
        /// <param name="isCloseSeat">玩家的控制状态如果是true就是在控制区屏蔽玩家</param>
        public void ShowWaitImg(bool isCloseSeat)
        {
            // isGaming is set to the opposite of the flag, and it later decides whether rotations
            // show the card count panel.
            ShowWait(isCloseSeat);
            isGaming = !isCloseSeat;
        }

        public void SetWaitImg(bool isCloseSeat)
        {
            // Same steps as ShowWaitImg.
            ShowWait(isCloseSeat);
            isGaming = !isCloseSeat;
        }

        public void ShowWait(bool isShow)
        {
            // Also toggles the "ImgMask" child under the avatar, which is looked up by name on
            // every call.
            waitImg.SetActive(isShow);
            head.transform.Find("ImgMask").gameObject.SetActive(isShow);
        }

        public void SetWait(bool isShow)
        {
            // Same steps as ShowWait.
            waitImg.SetActive(isShow);
            head.transform.Find("ImgMask").gameObject.SetActive(isShow);
        }

        public void ShowWinEffect(bool isshow)
        {
            // ClearCardsAndCoin and ClearPlayer switch it off, and SetShowBet and ShowBet switch
            // it on for a bet of zero or more.
            winEffect.SetActive(isshow);
        }

        public void SetWinEffect(bool isshow)
        {
            // Same as ShowWinEffect.
            winEffect.SetActive(isshow);
        }
    }
}
