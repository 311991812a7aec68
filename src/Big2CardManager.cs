using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reached through the static Instance() set in Awake; hand, group and candidate state all live in
/// instance fields that the methods below share.
/// </summary>
public class CardDataManager : MonoBehaviour
{
    Vector3 firstCard = new Vector3(-342, 0, 0);//原始牌 默认第一张牌位置
    /// <summary>
    /// Hand cards as suit*100 + rank (rank 1..13, ace 1), in display order 3..K, A, 2 after
    /// ListSort; position i is hand slot i+1 and child i of cardNormal and cardNormalS, and it is
    /// what cardIndex and the candidate dictionaries store.
    /// </summary>
    List<int> originalCard = new List<int>();//玩家手中的原始牌
    /// <summary>
    /// Same order and length as originalCard, with ranks 1 and 2 raised by 13 so that comparing
    /// value % 100 follows game rank; e.g. 102 becomes 115.
    /// </summary>
    List<int> originalCopy = new List<int>();//玩家手中的原始牌 用于牌型比对
    [HideInInspector]
    public List<int> cardIndex = new List<int>();//点击起来的牌

    [HideInInspector]
    public Dictionary<int, List<int>> cardGroup = new Dictionary<int, List<int>>();// 位置、组合好的牌
    /// <summary>
    /// Candidates as lists of originalCopy positions, keyed from 0: pairs from GetPair, triples
    /// from GetTriple and GetFullHouse, quads from GetFourTaowo, straight flushes from GetSFlush.
    /// </summary>
    Dictionary<int, List<int>> lastCardType = new Dictionary<int, List<int>>();// 上一次牌的类型
    /// <summary>
    /// Two uses: GetPairFollow fills it with every pair (keys from 0) for full houses, and
    /// GetFairType fills keys 1..4 with the positions of each suit for flushes.
    /// </summary>
    Dictionary<int, List<int>> fairType = new Dictionary<int, List<int>>();// 对子和三条类型
    /// <summary>
    /// Keys run from 0, or from index + 1 for flushes; Straight, Flush, FullHouse and FourTaowo
    /// step through it with index.
    /// </summary>
    Dictionary<int, List<int>> fiveCardType = new Dictionary<int, List<int>>();// 顺子和同花类型 用于存包含该牌在内，按照顺序组合的所有五张牌  然后根据筛选方法，筛选出相应的牌

    /// <summary>
    /// The previous play, converted and sorted by overridedType; GetNum reads its last or middle
    /// entry.
    /// </summary>
    List<int> acceptCard = new List<int>();// 接收的牌组


    [SerializeField]
    Transform cardNormal;//手中正常的牌
    [SerializeField]
    Transform groupCard;//组合后的牌
    [SerializeField]
    Button groupBtn;//组合按钮
    [SerializeField]
    Sprite[] img;//组合按钮图片  组合 还原

    [SerializeField]
    GameObject[] gruopButton;//其余的牌组按钮

    /// <summary>
    /// Cursor into the current candidate dictionary: -1 means search again from the start, and -2
    /// means the group fallback ran out; the next Get* call turns -2 back into 0, so hints wrap
    /// around.
    /// </summary>
    int index = -1;
    /// <summary>
    /// Next cardGroup key the group fallback offers, or -1 once the last group was offered;
    /// GetLowStraight and GetLowStraight2 also use it as the next rank they look for, and they
    /// leave it at 1.
    /// </summary>
    int start = 1;
    /// <summary>
    /// Length of the run counted by the *Follow scans; each scan expects it to start at 1.
    /// </summary>
    int start2 = 1;
    /// <summary>
    /// Key of the selected group in cardGroup, 0 when none.
    /// </summary>
    int groupIndex;
    /// <summary>
    /// Comparison value from the previous AccCard call; a change forces a fresh search.
    /// </summary>
    int lastNum = -1;
    /// <summary>
    /// Scratch list of positions for the run the straight and flush scans are building;
    /// GetFollowingIndex reads its first four entries.
    /// </summary>
    List<int> copy = new List<int>();
    /// <summary>
    /// True once candidates exist for the current hand and previous play. While it is true, the
    /// Get* methods and TableCardSort keep the cached lists, so repeated hints advance instead of
    /// rebuilding. reSet and GroupBtnClick clear it.
    /// </summary>
    bool screenCard = false;

    [HideInInspector]
    public bool isClickBth = false;//当前是否可以点击按钮

    //---------
    [SerializeField]
    Transform cardNormalS;//手中正常的牌/横屏的
    [SerializeField]
    Transform groupCardS;//组合后的牌/横屏的
    [SerializeField]
    Button groupBtnS;//组合按钮/横屏的
    [SerializeField]
    GameObject[] gruopButtonS;//其余的牌组按钮/横屏的


    [HideInInspector]
    public bool isOutOfLastCard;

    /// <summary>
    /// Decides what the group button does: normal groups the raised hand cards, group returns the
    /// selected group to the hand.
    /// </summary>
    private enum CArtype //点击组合牌后的类型
    {
        normal,
        group
    }
    /// <summary>
    /// Mode read by GroupBtnClick; the hand selectors, listChange and GroupCardClick set it.
    /// </summary>
    CArtype type;
    /// <summary>
    /// Previous play type seen by AccCard; a change forces reSet.
    /// </summary>
    cardType pType;
    [HideInInspector]
    public cardType handCType;//自己手牌的类型
    [HideInInspector]
    public bool MThanL;//true我的牌大 false上家牌大

    /// <summary>
    /// Card value that PointedCard1 is showing, 0 when none; a second PointedCard1 call clears the
    /// display instead.
    /// </summary>
    int mustHCard;//定位时必须出的牌

    private void Awake()
    {
        // Instance() returns null until this has run.
        _instence = this;
        // Both layouts' buttons share one handler, so they always act in the same mode.
        groupBtn.onClick.AddListener(GroupBtnClick);
        groupBtnS.onClick.AddListener(GroupBtnClick);
    }
    static CardDataManager _instence;
    public static CardDataManager Instance()
    {
        return _instence;
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 手中牌的数量
    /// </summary>
    public int CardCount
    {
        get { return originalCard.Count; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void reSet()
    {

        reSetScreen();
        // Forces the next Get* call and TableCardSort to rebuild instead of reusing cached
        // results.
        screenCard = false;
        // Emptying these is needed before any rebuild, because the searches fill them with
        // Dictionary.Add, which throws on a key that is already present.
        fairType.Clear();
        lastCardType.Clear();
        fiveCardType.Clear();
        copy.Clear();

    }

    /// <summary>
    /// 重置数据
    /// </summary>
    public void reSetScreen()
    {
        // Puts the hint cursors back: no candidate chosen, group fallback from key 1, run length
        // 1.
        index = -1;
        start = 1;
        start2 = 1;
    }
    /// <summary>
    /// 重新排序手中的牌
    /// </summary>
    public void ListSort()
    {
        // overridedType with zero sorts by rank, then by suit digit. A five-card hand first has
        // its aces turned into 14, and the loop below undoes that, so the result is ascending with
        // aces and twos first, e.g. 101, 202, 303.
        originalCard = overridedType(originalCard, cardType.zero);
        for (int i = 0; i < originalCard.Count; i++)
        {
            if (originalCard[i] % 100 == 14)
            {
                originalCard[i] -= 13;
            }
        }
        // Moves the aces, then the twos, to the end, giving display order 3..K, A, 2 with suits
        // still ascending; reSetCard(1) has to run before reSetCard(2) so the twos end up after
        // the aces.
        reSetCard(1);
        reSetCard(2);
        // Redraws the slots and, through TableCardSort, rebuilds originalCopy.
        reSetCardPos(originalCard);
    }

    /// <summary>
    /// 从10跳到J
    /// </summary>
    /// <param name="num"></param>
    void reSetCard(int num)
    {
        // Moves every card of rank num to the end and keeps the others in order: a match shifts
        // the later cards left one place and goes last. The outer pass repeats the sweep, so a
        // card that shifted into an already-checked place is reached later. E.g. [101, 201, 305]
        // with num 1 ends as [305, 101, 201].
        for (int i = 0; i < originalCard.Count - 1; i++)
        {
            for (int j = 0; j < originalCard.Count - 1 - i; j++)
            {
                if ((originalCard[j] % 100 == num) && (originalCard[j] / 10 % 10 == 0))
                {
                    int temp = originalCard[j]; ;
                    for (int z = j; z < originalCard.Count - 1; z++)
                    {
                        originalCard[z] = originalCard[z + 1];
                    }
                    originalCard[originalCard.Count - 1] = temp;
                }

            }
        }
    }
    /// <summary>
    /// 更换初始牌组
    /// </summary>
    /// <param name="ori_List"></param>
    public void reSetCardPos(List<int> ori_List)
    {
        // null redraws the current hand.
        if (ori_List == null)
        {
            ori_List = originalCard;
        }
        // Six group slots: hide the 'back' overlay on each of their cards.
        for (int i = 0; i < 6; i++)
        {
            WitchMat(groupCard.Find((i + 1).ToString()).gameObject, false);
            WitchMat(groupCardS.Find((i + 1).ToString()).gameObject, false);
        }

        // Thirteen hand slots in both layouts. Slots past the hand size are hidden and the rest
        // get their card's sprite; this does not re-activate slots, ShowGroup does that.
        for (int i = 0; i < 13; i++)
        {
            cardNormal.Find((i + 1).ToString() + "/back").gameObject.SetActive(false);
            cardNormalS.Find((i + 1).ToString() + "/back").gameObject.SetActive(false);
            if (i >= ori_List.Count)
            {
                cardNormal.Find((i + 1).ToString()).gameObject.SetActive(false);
                cardNormalS.Find((i + 1).ToString()).gameObject.SetActive(false);
            }
            else
            {
                // The hundreds digit picks the suit, and the sprite index is the rank plus a fixed
                // offset for that suit; e.g. 305 asks GetLargerSprite for 5 + 16 = 21.
                switch (ori_List[i] / 100)
                {
                    case 1:
                        cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100);
                        cardNormalS.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100);
                        break;
                    case 2:
                        cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 32);
                        cardNormalS.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 32);
                        break;
                    case 3:
                        cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 16);
                        cardNormalS.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 16);
                        break;
                    case 4:
                        cardNormal.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 48);
                        cardNormalS.Find((i + 1).ToString()).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(ori_List[i] % 100 + 48);
                        break;
                }
            }
        }
        //刷新牌桌上的牌
        TableCardSort();
    }

    /// <summary>
    // 因为接收到的数是0x\1x\2x\3x
    /// 将接收到的牌进行转换用于后续比大小
    /// </summary>
    /// <param name="god_HandCard"></param>
    /// <returns></returns>
    public int SwitchReceiveData(int god_HandCard)
    {
        int a = 0;
        // Server values come in blocks of 16, with ranks 1..13 at offsets 1..13 of each block, and
        // the block picks the suit digit: 1..13 gives 1xx, 17..29 gives 3xx, 33..45 gives 2xx,
        // 49..61 gives 4xx. E.g. 20 gives 300 + 4 = 304, and 33 gives 201.
        if (god_HandCard >= 1 && god_HandCard <= 13)
        {
            a = god_HandCard;
            return a + 100;
        }
        else if (god_HandCard >= 17 && god_HandCard <= 29)
        {
            a = god_HandCard - 16;
            return a + 300;
        }
        else if (god_HandCard >= 33 && god_HandCard <= 45)
        {
            a = god_HandCard - 32;
            return a + 200;
        }
        else if (god_HandCard >= 49 && god_HandCard <= 61)
        {
            a = god_HandCard - 48;
            return a + 400;
        }
        // Anything else (0, 14..16, 30..32 and so on) is logged and returns -1, which the callers
        // add to their lists as it is.
        Debug.LogError("服务器发送下来的数字为++++++++++++++++++++ " + god_HandCard);
        return -1;
    }
    /// <summary>
    /// 接收卡牌
    /// </summary>
    /// <param name="original"></param>
    public void ReceiveCard(List<int> original)
    {
        // Replaces the hand and all hint and group state. It neither sorts nor draws, so ListSort
        // or reSetCardPos has to follow before originalCopy and the slots match the new hand.
        originalCard.Clear();
        // Clears screenCard, so the TableCardSort that follows the redraw rebuilds originalCopy.
        reSet();
        cardGroup.Clear();
        cardIndex.Clear();
        groupIndex = 0;
        for (int i = 0; i < original.Count; i++)
        {
            originalCard.Add(SwitchReceiveData(original[i]));
        }
    }

    /// <summary>
    /// 比对牌型
    /// </summary>
    /// <param name="type"></param>
    /// <param name="receive"></param>
    /// <param name="ZHType"></param>
    /// <param name="isGetMt"></param>
    public void AccCard(cardType type, List<int> receive, cardType ZHType = cardType.zero, bool isGetMt = false)
    {
        // Ends as the previous play's comparison value, or 0 when receive is empty.
        int num = 0;//接收的牌最大值
        acceptCard.Clear();

        //找出上家的最大牌
        if (receive.Count != 0)
        {
            for (int i = 0; i < receive.Count; i++)
            {
                // receive holds server values; they are converted before overridedType sorts them.
                acceptCard.Add(SwitchReceiveData(receive[i]));
            }
            acceptCard = overridedType(acceptCard, type);
            Debug.Log("当前上家出的牌最大的数为.." + acceptCard[acceptCard.Count - 1]);
            if (acceptCard.Count == 5)
            {
                Debug.Log("修改后上家的牌为：" + acceptCard[0] + acceptCard[1] + acceptCard[2] + acceptCard[3] + acceptCard[4]);
            }

            GetNum(type, receive, ref num);

            Debug.Log("当前上家最大的数为.." + num);
        }

        //收起点击起来的牌
        if (!isGetMt)
        {
            // Lowers any raised cards visually so the new hint starts from a clean display; a
            // check with isGetMt leaves the display alone.
            reSetCard();
        }

        //如果当前出牌方式与之前不同  进行状态重置
        if (screenCard == false || pType != type || lastNum != num)
        {
            Debug.Log("进入状态重置");
            reSet();
            pType = type;
        }
        lastNum = num;

        //获取当前牌组
        Debug.Log("当前牌组类型为  " + type + "   当前getMt为" + isGetMt);
        // No previous play to beat, so any hand wins.
        if (type == cardType.zero)
        {
            MThanL = true;
            return;
        }
        // Each case first builds or advances the candidates with a Get* method, then raises the
        // chosen one or falls back to cardGroup.
        switch (type)
        {
            case cardType.single:
                GetSingle(num);
                Single(isGetMt);
                break;
            case cardType.pair:
                GetPair(num);
                Pair(num, isGetMt);
                break;
            case cardType.triple:
                GetTriple(num);
                Triple(num, isGetMt);
                break;
            case cardType.fullHouse:
                // The comparison follows the declaration order of cardType. When ZHType ranks
                // below the type searched, any hand of that type wins, so the value to beat drops
                // to 0.
                if (ZHType < cardType.fullHouse)
                {
                    num = 0;
                }
                GetFullHouse(num);
                FullHouse(num, isGetMt, ZHType);
                break;
            case cardType.fourKind:
                if (ZHType < cardType.fourKind)
                {
                    num = 0;
                }

                GetFourTaowo(num);
                FourTaowo(num, isGetMt, ZHType);
                break;
            // Straight keeps num whatever ZHType is.
            case cardType.straight:

                GetStraight(num);
                Straight(num, isGetMt, ZHType);
                break;
            case cardType.flush:
                if (ZHType < cardType.flush)
                {
                    num = 0;
                }
                GetFlush(num);
                Flush(num, isGetMt, ZHType);
                break;
            case cardType.SFlush:
                if (ZHType < cardType.SFlush)
                {
                    num = 0;
                }
                GetSFlush(num);
                SFlush(num, isGetMt, ZHType);
                break;
        }

        // Marks the cached candidates as valid for the next call with the same type and value.
        screenCard = true;
    }


    /// <summary>
    /// 根据上家出的牌 获取合适的最大值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="other"></param>
    void GetNum(cardType type, List<int> other, ref int num)
    {
        // num is 0 on entry from both callers, so this returns only for an empty previous play.
        if (num == 0 && other.Count == 0)
        {
            return;
        }

        // Fewer than five cards: the last card after sorting, the highest rank and suit, decides.
        if (other.Count < 5)
        {
            num = acceptCard[acceptCard.Count - 1];
        }
        else
        {
            // Full house and four-plus-one: after sorting, index 2 always falls inside the three
            // or four of a kind; e.g. [5,5,9,9,9] and [5,5,5,9,9] give a card of the three.
            if (type == cardType.fullHouse || type == cardType.fourKind)
            {
                //找中间的数字
                num = acceptCard[2];
            }
            else
            {
                //找最后一个
                num = acceptCard[4];
            }
        }
        // Raises aces and twos to 14 and 15 to match originalCopy; e.g. a single 402 becomes 415.
        // Aces in five-card plays are already 14 from overridedType.
        if (num % 100 == 1 || num % 100 == 2)
        {
            num = num + 13;
        }
    }

    /// <summary>
    /// 判断自己选出的牌是否能大过上家
    /// </summary>
    /// <param name="type">上家牌型</param>
    /// <param name="other">上家出的牌</param>
    /// <param name="mustCard">必须包含的牌</param>
    public void CheckOutCard(cardType type, List<int> other, int mustCard = 0)
    {
        int num = 0;
        acceptCard.Clear();
        isOutOfLastCard = false;
        List<int> myCard = new List<int>();
        // Raised hand cards take priority over a selected group.
        if (cardIndex.Count > 0)
        {
            for (int i = 0; i < cardIndex.Count; i++)
            {
                myCard.Add(originalCard[cardIndex[i]]);
            }
        }
        else if (groupIndex != 0)
        {
            // This is the stored group list itself, so the overridedType and Sort calls below
            // reorder the group in place.
            myCard = cardGroup[groupIndex];
        }
        if (myCard.Count == 0)
        {
            return;
        }

        //检查是否包含必须出的牌
        if (mustCard > 0)
        {
            for (int i = 0; i < myCard.Count; i++)
            {
                if (mustCard == myCard[i])
                {
                    isOutOfLastCard = true;
                    break;
                }
                if (i == myCard.Count - 1)
                {
                    Debug.Log("当前必须包含" + mustCard);
                    return;
                }
            }
        }

        if (other.Count > 0)
        {
            for (int i = 0; i < other.Count; i++)
            {
                acceptCard.Add(SwitchReceiveData(other[i]));
            }
            acceptCard = overridedType(acceptCard, type);
            Debug.Log("当前上家出的牌最大1的数为" + acceptCard[acceptCard.Count - 1]);
            GetNum(type, other, ref num);
            Debug.Log("当前上家出的牌最大2的数为" + num);
        }

        // handCType comes from ShowGruopButton, and zero means the selection forms no hand. With a
        // must-card it is treated as a single, but the method still returns without comparing.
        if (handCType == cardType.zero)
        {
            if (mustCard > 0)
            {
                handCType = cardType.single;
            }
            return;
        }

        // Five-card previous play: the same type compares by value, and a type that is higher in
        // cardType order wins outright.
        if (other.Count == 5)
        {
            myCard = overridedType(myCard, handCType);
            myCard.Sort(Comparison);
            if (handCType == type)
            {
                switch (type)
                {
                    case cardType.fullHouse:
                    case cardType.fourKind:
                        // Index 2 is inside the three or four after sorting; twos and aces map to
                        // 15 and 14 as in GetNum.
                        int middle = myCard[2] % 100 == 2 ? 15 : myCard[2] % 100 == 1 ? 14 : myCard[2] % 100;
                        if (num % 100 < middle)
                        {
                            isOutOfLastCard = true;
                        }
                        break;
                    case cardType.straight:
                    case cardType.flush:
                    case cardType.SFlush:
                        Debug.Log("当前我的最大值为：" + myCard[0]);
                        // After the descending sort, myCard[0] is the top card, and a tie in rank
                        // goes to the higher suit digit; e.g. a previous top of 409 against my top
                        // of 410 passes, while 409 against 309 does not.
                        if (num % 100 < myCard[0] % 100)
                        {
                            isOutOfLastCard = true;
                        }
                        else if (num % 100 == myCard[0] % 100 && num / 100 < myCard[0] / 100)
                        {
                            isOutOfLastCard = true;
                        }
                        break;
                }
            }
            else if (handCType > type)
            {
                isOutOfLastCard = true;
            }
        }
        else if (handCType == type)
        {
            int value = myCard[0] % 100 == 2 ? 15 : myCard[0] % 100 == 1 ? 14 : myCard[0] % 100;
            if (num % 100 < value)
            {
                isOutOfLastCard = true;
            }
            else if (num % 100 == value && num / 100 < myCard[0] / 100)
            {
                isOutOfLastCard = true;
            }
        }
        else if (type == cardType.zero && handCType != cardType.zero)
        {
            isOutOfLastCard = true;
        }
    }

    /// <summary>
    /// 判断是否有大过上家的牌
    /// true  没有大过的 false  有大过的
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool GetMt(int type)
    {
        // reSet clears screenCard, so the Get* call below always rebuilds candidates from the
        // current originalCopy with 0 as the value to beat.
        reSet();
        // Codes 4..8 pick straight, flush, full house, four-plus-one and straight flush. Other
        // codes build nothing and fall through to the fiveCardType test on the store reSet has
        // just emptied.
        switch (type)
        {
            case 4:
                GetStraight(0);
                break;
            case 5:
                GetFlush(0);
                break;
            case 6:
                GetFullHouse(0);
                break;
            case 7:
                GetFourTaowo(0);
                break;
            case 8:
                Debug.Log("进入同花顺判断");
                GetSFlush(0);
                Debug.Log("当前有多少个同花顺" + lastCardType.Count);
                // Straight flushes are filtered into lastCardType, so that store decides this
                // case.
                if (lastCardType.Count > 0)
                {
                    return true;
                }
                return false;
        }

        // True when the hand holds at least one candidate of the requested kind; the groups in
        // cardGroup are not searched.
        if (fiveCardType.Count > 0)
        {
            Debug.Log("Type为" + type);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 在同花顺中判断同花
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    /// <param name="ZHType"></param>
    void SFlush(int num1, bool isGetMt, cardType ZHType)
    {
        // Only the first call after a rebuild (index -1) searches; later calls use the entry that
        // GetSFlush advanced index to.
        if (index == -1)
        {
            for (int i = 0; i < lastCardType.Count; i++)
            {
                int num = 0;
                //不算 A  将1换成14
                List<int> testList = new List<int>();
                for (int j = 0; j < 5; j++)
                {
                    // originalCopy values above 13 go back to 1 and 2 so that overridedType can
                    // place them. Under the SFlush rule an ace stays low when a 3 is present, and
                    // a two stays 2, so A2345 tops at 5 and 10JQKA tops at the ace as 14.
                    testList.Add(originalCopy[lastCardType[i][j]] % 100 > 13 ? (originalCopy[lastCardType[i][j]] - 13) : originalCopy[lastCardType[i][j]]);
                }
                num = overridedType(testList, cardType.SFlush)[4];
                // Beats with a higher top rank, or with an equal rank and a larger value, which
                // for an equal rank means a higher suit digit.
                if (num % 100 > num1 % 100)
                {
                    index = i;
                    break;
                }
                else if (num % 100 == num1 % 100 && num > num1)
                {
                    index = i;
                    break;
                }
            }
        }
        // A hand candidate exists: raise its five cards in both layouts and evaluate them, so that
        // the group button reflects them.
        if (lastCardType.Count > 0 && index > -1 && index < lastCardType.Count)
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }
            for (int i = 0; i < 5; i++)
            {
                cardIndex.Add(lastCardType[index][i]);
                cardNormal.GetChild(lastCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(lastCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(lastCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(lastCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                if (isGetMt)
                {
                    // With isGetMt, a saved straight flush decides by type order alone when ZHType
                    // differs from SFlush: above, it returns without setting MThanL; below, it
                    // sets MThanL.
                    if (Flush(cardGroup[i]) && Straight(cardGroup[i]))
                    {
                        if (ZHType > cardType.SFlush)
                        {
                            Debug.Log("我有同花顺   上家的牌型也不能大于同花");
                            return;
                        }
                        else if (ZHType < cardType.SFlush)
                        {
                            MThanL = true;
                            Debug.Log("我有同花顺   上家的牌型小于同花顺");
                            return;
                        }
                        else
                        {
                            Debug.Log("组合牌组  上家的牌型等于同花顺");
                        }
                    }
                }
                if (Flush(cardGroup[i]) && Straight(cardGroup[i]))
                {
                    // Top card of the group, its last entry, with a rank-1 ace counted as 14; e.g.
                    // a last entry of 101 gives (101 + 13) % 100 = 14.
                    int num = cardGroup[i][cardGroup[i].Count - 1] % 100 == 1 ? (cardGroup[i][cardGroup[i].Count - 1] + 13) % 100 : cardGroup[i][cardGroup[i].Count - 1] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            MThanL = true;
                            return;
                        }
                        // PointedGruopCard has to run before GroupCardClick, since it reads
                        // groupIndex to choose between raising and lowering.
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        // -1 after the last group: the next call skips the group fallback and
                        // hides the button.
                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                if (Flush(cardGroup[i]) && Straight(cardGroup[i]) && ((cardGroup[i][cardGroup[i].Count - 1] % 100) == (num1 % 100)) && cardGroup[i][cardGroup[i].Count - 1] > num1)
                {
                    if (isGetMt)
                    {
                        MThanL = true;
                        return;
                    }
                    PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                    GroupCardClick(i);

                    start = i + 1;

                    if (start > cardGroup.Count)
                    {
                        start = -1;
                    }
                    break;
                }
                // Reached the last group without a match: hide the button and rewind, so the next
                // hint starts again from the hand candidates.
                if (i >= cardGroup.Count)
                {
                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    isClickBth = true;
                    start = 1;
                    index = -1;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);
            isClickBth = true;
            start = 1;
            index = -1;
            groupIndex = 0;
        }
        Debug.Log(isClickBth);
    }


    /// <summary>
    /// 单张
    /// </summary>
    /// <param name="num"></param>
    void GetSingle(int num)
    {
        // Later calls resume one past the last offered card. Running off the end sets -1, which
        // Single ignores, and the call after that scans from 0 again.
        if (index != -1)
        {
            index++;
            if (index >= originalCopy.Count)
            {
                index = -1;
                return;
            }
        }
        // originalCopy is in ascending rank and suit order, so the first hit is the smallest card
        // that beats num. E.g. num 405 against [303, 305, 406]: 303 is lower, 305 ties on rank but
        // suit 3 is not above 4, so 406 is chosen.
        for (int i = index == -1 ? 0 : index; i < originalCopy.Count; i++)
        {
            if (originalCopy[i] % 100 == num % 100)
            {
                if (originalCopy[i] / 100 > num / 100)
                {
                    index = i;
                    return;
                }
            }
            else if (originalCopy[i] % 100 > num % 100)
            {
                index = i;
                return;
            }

        }
    }
    /// <summary>
    ///获取“单张”可以点击的牌的索引
    /// </summary>
    /// <param name="isGetMt"></param>
    void Single(bool isGetMt)
    {
        // Raises the card, hides the group button and sets handCType to single directly, without
        // going through ShowGruopButton.
        if (index != -1)
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }
            //显示牌组按钮
            cardIndex.Add(index);
            cardNormal.GetChild(index).localPosition = new Vector3(cardNormal.GetChild(index).localPosition.x, 34, 0);
            groupBtn.gameObject.SetActive(false);
            cardNormalS.GetChild(index).localPosition = new Vector3(cardNormalS.GetChild(index).localPosition.x, 34, 0);
            groupBtnS.gameObject.SetActive(false);
            handCType = cardType.single;

        }
    }
    /// <summary>
    /// 获得对子可以点击牌的索引
    /// </summary>
    void GetPair(int num)
    {
        // Advances to the next cached pair; past the end, index -1 sends Pair to the group
        // fallback.
        if (index > -1)
        {
            index++;
            if (index >= lastCardType.Count)
            {
                index = -1;
                return;
            }
        }
        Debug.Log("index" + index);
        // Cached pairs are reused, and -2 (groups exhausted) wraps back to the first pair.
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            if (index == -2)
            {
                index = 0;
            }
            return;
        }
        // Two-pointer scan with i and j normally adjacent. A pair is recorded when both cards
        // share a rank that beats num, either num's rank with j's suit digit above num's or a
        // higher rank.
        int j = 1;

        for (int i = 0; i < originalCopy.Count - 1; i++)
        {
            // Keeps j inside the list near its end.
            if (j >= originalCopy.Count)
            {
                j = originalCopy.Count - 1;
            }
            if (originalCopy[i] % 100 == originalCopy[j] % 100 && originalCopy[j] % 100 == (num % 100))
            {
                if (originalCopy[j] / 100 > num / 100)
                {
                    List<int> tt1 = new List<int>();
                    index++;
                    lastCardType.Add(index, tt1);
                    lastCardType[index].Add(i);
                    lastCardType[index].Add(j);
                }
            }
            else if (originalCopy[i] % 100 == originalCopy[j] % 100 && originalCopy[j] % 100 > (num % 100))
            {
                List<int> tt1 = new List<int>();
                index++;
                lastCardType.Add(index, tt1);
                lastCardType[index].Add(i);
                lastCardType[index].Add(j);

                // When a third card of the same rank follows, i stays put so it pairs with that
                // card as well; otherwise i jumps to j. E.g. three 7s at positions 0..2 give pairs
                // (0,1) and (0,2), not (1,2).
                if (j + 1 >= originalCopy.Count)
                {
                    break;
                }
                if (originalCopy[i] % 100 == originalCopy[j + 1] % 100)
                {
                    i--;
                }
                else
                {
                    i = j - 1;
                }
            }
            j++;
        }
        // Offer the first pair first; Pair falls back to the groups when none was found.
        index = 0;
        Debug.Log(lastCardType.Count);
    }
    /// <summary>
    /// 获取“对子可以点击的牌
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    void Pair(int num1, bool isGetMt)
    {
        // A hand pair exists: raise both cards and evaluate them through ShowGruopButton.
        if (lastCardType.Count > 0 && index != -1)
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }

            cardNormal.GetChild(lastCardType[index][0]).localPosition = new Vector3(cardNormal.GetChild(lastCardType[index][0]).localPosition.x, 34, 0);
            cardNormal.GetChild(lastCardType[index][1]).localPosition = new Vector3(cardNormal.GetChild(lastCardType[index][1]).localPosition.x, 34, 0);
            cardNormalS.GetChild(lastCardType[index][0]).localPosition = new Vector3(cardNormalS.GetChild(lastCardType[index][0]).localPosition.x, 34, 0);
            cardNormalS.GetChild(lastCardType[index][1]).localPosition = new Vector3(cardNormalS.GetChild(lastCardType[index][1]).localPosition.x, 34, 0);

            cardIndex.Add(lastCardType[index][0]);
            cardIndex.Add(lastCardType[index][1]);
            type = CArtype.normal;
            Debug.Log("点击对子++++++++++++");
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)
        {
            int num = 0;
            for (int j = start; j <= cardGroup.Count; j++)
            {
                // First test: a saved pair of num1's rank whose first card has a higher suit
                // digit.
                if (cardGroup[j].Count == 2 && (cardGroup[j][0] % 100 == num1 % 100) && cardGroup[j][0] / 100 > num1 / 100)
                {
                    if (isGetMt)
                    {
                        MThanL = true;
                        return;
                    }
                    PointedGruopCard(groupCard.Find(j.ToString()).gameObject);
                    GroupCardClick(j);

                    start = j + 1;

                    if (start > cardGroup.Count)
                    {
                        start = -1;
                    }
                    break;
                }
                else if (cardGroup[j].Count == 2)
                {
                    // Otherwise compare ranks with aces and twos raised; e.g. a group starting
                    // with 202 gives (202 + 13) % 100 = 15.
                    int hh = (cardGroup[j][0] % 100 == 1 || cardGroup[j][0] % 100 == 2) ? (cardGroup[j][0] + 13) % 100 : cardGroup[j][0] % 100;
                    num = hh;
                    if (hh > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            MThanL = true;
                            return;
                        }
                        PointedGruopCard(groupCard.Find(j.ToString()).gameObject);
                        GroupCardClick(j);

                        start = j + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                if (j >= cardGroup.Count)
                {
                    //没有找到，屏蔽组合按钮
                    Debug.Log("进入pair隐藏组合按钮了");
                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    start = 1;
                    // -2 lets the next GetPair call wrap to the first hand pair.
                    index = -2;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            //没有找到，屏蔽组合按钮
            Debug.Log("进入pair隐藏组合按钮了");
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);
            start = 1;
            index = -2;
            groupIndex = 0;
        }

        Debug.Log("index++++++++++" + index + start);
    }
    /// <summary>
    /// 三张
    /// </summary>
    /// <param name="num"></param>
    void GetTriple(int num)
    {
        if (index > -1)
        {
            index++;
            if (index >= lastCardType.Count)
            {
                index = -1;
                return;
            }
        }
        Debug.Log("index" + index);
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            if (index == -2)
            {
                index = 0;
            }
            return;
        }
        // Collects every three-card set above num into lastCardType; GetTripleFollow leaves index
        // at -1, so it is set to 0 to offer the first set.
        GetTripleFollow(0, 1, num);
        index = 0;
        Debug.Log(lastCardType.Count);
    }

    /// <summary>
    /// 获取“三张”可以点击的牌的索引
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    void Triple(int num1, bool isGetMt)
    {
        if (lastCardType.Count > 0 && index != -1)
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }
            for (int i = 0; i < 3; i++)
            {
                cardIndex.Add(lastCardType[index][i]);
                cardNormal.GetChild(lastCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(lastCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(lastCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(lastCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                if (cardGroup[i].Count == 3)
                {
                    // Group rank with aces and twos raised, as in Pair.
                    int num = (cardGroup[i][0] % 100 == 1 || cardGroup[i][0] % 100 == 2) ? (cardGroup[i][0] + 13) % 100 : cardGroup[i][0] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            MThanL = true;
                            return;
                        }
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                if (i >= cardGroup.Count)
                {

                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    start = 1;
                    index = -2;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);
            start = 1;
            index = -2;
            groupIndex = 0;
        }

        Debug.Log("index++++++++++" + index + start);
    }

    /// <summary>
    /// 四带一
    /// </summary>
    /// <param name="num"></param>
    void GetFourTaowo(int num)
    {
        // Bounded by fiveCardType, where the finished five-card candidates are kept.
        if (index > -1)
        {
            index++;
            if (index >= fiveCardType.Count)
            {
                index = -1;
                return;
            }
        }
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            if (index == -2)
            {
                index = 0;
            }
            return;
        }
        // Finds every four of a kind above num, then pairs each with every card of another rank as
        // the fifth; one quad in a 13-card hand gives 9 candidates.
        GetFourFollow(0, 1, num);
        for (int i = 0; i < lastCardType.Count; i++)
        {
            for (int j = 0; j < originalCopy.Count; j++)
            {
                if (originalCopy[lastCardType[i][0]] % 100 != originalCopy[j] % 100)
                {
                    List<int> tt1 = new List<int>();
                    index++;
                    fiveCardType.Add(index, tt1);
                    fiveCardType[index].Add(lastCardType[i][0]);
                    fiveCardType[index].Add(lastCardType[i][1]);
                    fiveCardType[index].Add(lastCardType[i][2]);
                    fiveCardType[index].Add(lastCardType[i][3]);
                    fiveCardType[index].Add(j);
                }
            }
        }
        index = 0;
    }

    /// <summary>
    /// 找出A2345的顺子
    /// </summary>
    void GetLowStraight()
    {
        // Looks for A-2-3-4-5, using start as the rank it wants next (1 after reSetScreen), with
        // aces and twos mapped back to 1 and 2.
        copy.Clear();
        for (int i = 0; i < originalCopy.Count; i++)
        {
            int temp = (originalCopy[i] % 100 == 14 || originalCopy[i] % 100 == 15) ? (originalCopy[i] % 100 - 13) : originalCopy[i] % 100;
            // On each match the scan restarts from position 0 (i = -1, then i++), so the
            // lowest-suit card of each rank is taken. E.g. 114, 415, 303, 104 and 205 in the hand
            // give the run A, 2, 3, 4, 5 in that order.
            if (temp == start)
            {
                start++;
                copy.Add(i);
                if (start == 6)
                {
                    index++;
                    List<int> tt1 = new List<int>();
                    fiveCardType.Add(index, tt1);
                    fiveCardType[index].Add(copy[0]);
                    fiveCardType[index].Add(copy[1]);
                    fiveCardType[index].Add(copy[2]);
                    fiveCardType[index].Add(copy[3]);
                    fiveCardType[index].Add(copy[4]);
                    // Adds variants that replace the 5 with each further 5 right after it.
                    GetFollowingIndex(ref index, ref i);
                    break;
                }
                i = -1;
            }
        }
        // Leaves start at 2 for GetLowStraight2, which has to run right after.
        start = 2;
    }

    /// <summary>
    /// 找出23456的顺子
    /// </summary>
    void GetLowStraight2()
    {
        // Same search for 2-3-4-5-6, ending when start reaches 7.
        copy.Clear();
        for (int i = 0; i < originalCopy.Count; i++)
        {
            int temp = (originalCopy[i] % 100 == 14 || originalCopy[i] % 100 == 15) ? (originalCopy[i] % 100 - 13) : originalCopy[i] % 100;
            if (temp == start)
            {
                start++;
                copy.Add(i);
                if (start == 7)
                {
                    index++;
                    List<int> tt1 = new List<int>();
                    fiveCardType.Add(index, tt1);
                    fiveCardType[index].Add(copy[0]);
                    fiveCardType[index].Add(copy[1]);
                    fiveCardType[index].Add(copy[2]);
                    fiveCardType[index].Add(copy[3]);
                    fiveCardType[index].Add(copy[4]);
                    GetFollowingIndex(ref index, ref i);
                    break;
                }
                i = -1;
            }
        }
        copy.Clear();
        // Returns start to the group cursor's first key.
        start = 1;
    }

    /// <summary>
    /// Recursively adds a candidate for each card right after temp2 with the same rank, keeping
    /// copy[0..3] as the first four cards. temp2 and index are passed by ref so the caller's scan
    /// and key counter continue past them. Relies on originalCopy being sorted, so equal ranks sit
    /// together.
    /// </summary>
    void GetFollowingIndex(ref int index, ref int temp2)
    {
        if (temp2 + 1 >= originalCopy.Count)
        {
            return;
        }
        if (originalCopy[temp2] % 100 == originalCopy[temp2 + 1] % 100)
        {
            temp2 = temp2 + 1;
            index = index + 1;
            List<int> tt1 = new List<int>();
            fiveCardType.Add(index, tt1);
            fiveCardType[index].Add(copy[0]);
            fiveCardType[index].Add(copy[1]);
            fiveCardType[index].Add(copy[2]);
            fiveCardType[index].Add(copy[3]);
            fiveCardType[index].Add(temp2);
            GetFollowingIndex(ref index, ref temp2);
        }
    }

    /// <summary>
    /// 找出四张相同的牌
    /// </summary>
    /// <param name="num">当前作为筛选的牌</param>
    /// <param name="j">与作为筛选的牌作比较的牌</param>
    /// <param name="value">上家的牌</param>
    void GetFourFollow(int num, int j, int value)
    {
        // End of the hand: reset the run length and leave index at -1 for the caller.
        if (j >= originalCopy.Count)
        {
            start2 = 1;
            index = -1;
            return;
        }
        // num anchors the first card of the current rank, and start2 counts the cards of that rank
        // seen so far. At four, positions num, num+1, num+2 and j form the quad, which relies on
        // equal ranks sitting together.
        if (originalCopy[num] % 100 == originalCopy[j] % 100 && originalCopy[j] % 100 > value % 100)
        {
            start2++;
            if (start2 >= 4)
            {
                List<int> tt1 = new List<int>();
                index++;
                lastCardType.Add(index, tt1);
                lastCardType[index].Add(num);
                lastCardType[index].Add(num + 1);
                lastCardType[index].Add(num + 2);
                lastCardType[index].Add(j);
            }
        }
        else
        {
            // A different rank, or one not above value, starts a new anchor.
            start2 = 1;
            num = j;
        }
        GetFourFollow(num, j + 1, value);
    }

    /// <summary>
    /// 找出三张相同的牌
    /// </summary>
    /// <param name="num">当前作为筛选的牌</param>
    /// <param name="j">与作为筛选的牌作比较的牌</param>
    /// <param name="value">上家的牌</param>
    void GetTripleFollow(int num, int j, int value)
    {
        // Same walk as GetFourFollow, stopping at three. E.g. [106, 206, 306, 406] with value 0
        // give (0,1,2) and (0,1,3); keys continue from the caller's index + 1.
        if (j >= originalCopy.Count)
        {
            start2 = 1;
            index = -1;
            return;
        }
        if (originalCopy[num] % 100 == originalCopy[j] % 100 && originalCopy[j] % 100 > value % 100)
        {
            start2++;
            if (start2 >= 3)
            {
                List<int> tt1 = new List<int>();
                index++;
                lastCardType.Add(index, tt1);
                lastCardType[index].Add(num);
                lastCardType[index].Add(num + 1);
                lastCardType[index].Add(j);
            }
        }
        else
        {
            start2 = 1;
            num = j;
        }
        GetTripleFollow(num, j + 1, value);
    }

    /// <summary>
    /// 找出所有对子
    /// </summary>
    /// <param name="num">当前作为筛选的牌</param>
    /// <param name="j">与作为筛选的牌作比较的牌</param>
    void GetPairFollow(int num, int j)
    {
        // Records every pair of each rank with the anchor as its first card, with no rank limit;
        // e.g. three 5s at 0..2 give (0,1) and (0,2). Keys start at index + 1, so the caller has
        // to leave index at -1.
        if (j >= originalCopy.Count)
        {
            index = -1;
            return;
        }
        if (originalCopy[num] % 100 == originalCopy[j] % 100)
        {
            List<int> tt1 = new List<int>();
            index++;
            fairType.Add(index, tt1);
            fairType[index].Add(num);
            fairType[index].Add(j);
        }
        else
        {
            num = j;
        }
        GetPairFollow(num, j + 1);
    }

    /// <summary>
    ///  获取“四带一”可以点击的牌的索引
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    void FourTaowo(int num1, bool isGetMt, cardType ZHType)
    {
        // Uses the candidate at index. Any index other than -1 counts, including -2, which
        // GetFourTaowo normally turns into 0 first.
        if (fiveCardType.Count > 0 && index != -1)//手中正常牌有大过上家的四带一
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }
            for (int i = 0; i < 5; i++)
            {
                //将该五张牌选中
                cardIndex.Add(fiveCardType[index][i]);
                cardNormal.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)//组合牌组是否有能大于上家的四带一
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                // With isGetMt and a saved four-plus-one, a ZHType other than fourKind decides by
                // type order alone.
                if (isGetMt && FourTaowo(cardGroup[i]))
                {
                    if (ZHType > cardType.fourKind)
                    {
                        Debug.Log("我有四带一  上家的牌型大于四带一");
                        return;
                    }
                    else if (ZHType < cardType.fourKind)
                    {
                        MThanL = true;
                        Debug.Log("我有四带一  上家的牌型小于四带一");
                        return;
                    }
                }
                if (FourTaowo(cardGroup[i]))
                {
                    // Index 2 of a saved five falls inside the four, because GroupCard stores
                    // five-card groups sorted by rank.
                    int num = cardGroup[i][2] % 100 == 1 || cardGroup[i][2] % 100 == 2 ? (cardGroup[i][2] + 13) % 100 : cardGroup[i][2] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            MThanL = true;
                            return;
                        }
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                if (i >= cardGroup.Count)
                {
                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    isClickBth = true;
                    start = 1;
                    index = -2;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);

            isClickBth = true;
            start = 1;
            index = -2;
            groupIndex = 0;
        }

        Debug.Log("index++++++++++" + index + start);
    }
    /// <summary>
    ///同花顺
    /// </summary>
    /// <param name="num"></param>
    void GetSFlush(int num)
    {
        // Advances to the next cached straight flush; SFlush checks the upper bound.
        if (index > -1)
        {
            index++;
        }
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            return;
        }
        // Builds every straight into fiveCardType, then keeps the single-suit ones in lastCardType
        // under keys 0, 1, 2 and so on; the kept lists are the same objects as in fiveCardType.
        GetStraightT();
        List<int> tt = new List<int>();
        for (int i = 0; i < fiveCardType.Count; i++)
        {
            for (int j = 0; j < fiveCardType[i].Count; j++)
            {
                tt.Add(originalCopy[fiveCardType[i][j]]);
            }

            if (Flush(tt))
            {
                if (index == -1)
                {
                    index++;
                }
                lastCardType.Add(index, fiveCardType[i]);
                index++;
            }
            tt.Clear();
        }
        // -1 makes SFlush search for the first straight flush that beats the previous play.
        index = -1;
    }
    /// <summary>
    /// 重置手中牌的 点击和组合状态
    /// </summary>
    public void reSetCard()
    {
        // Visuals only: lowers every group and hand slot and hides their overlays, while cardIndex
        // and groupIndex keep their values.
        for (int i = 1; i <= 6; i++)
        {
            groupCard.Find(i.ToString()).localPosition = new Vector3(groupCard.Find(i.ToString()).localPosition.x, 0, 0);
            WitchMat(groupCard.Find(i.ToString()).gameObject, false);
            groupCardS.Find(i.ToString()).localPosition = new Vector3(groupCardS.Find(i.ToString()).localPosition.x, 0, 0);
            WitchMat(groupCardS.Find(i.ToString()).gameObject, false);
        }


        for (int i = 1; i <= 13; i++)
        {
            cardNormal.Find(i.ToString()).localPosition = new Vector3(cardNormal.Find(i.ToString()).localPosition.x, 0, 0);
            cardNormal.Find(i.ToString() + "/back").gameObject.SetActive(false);
            cardNormalS.Find(i.ToString()).localPosition = new Vector3(cardNormalS.Find(i.ToString()).localPosition.x, 0, 0);
            cardNormalS.Find(i.ToString() + "/back").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 放下当前抬起的组合牌组
    /// </summary>
    public void GroupCardDown()
    {
        if (groupIndex != 0)
        {
            groupCard.Find(groupIndex.ToString()).localPosition = new Vector3(groupCard.Find(groupIndex.ToString()).localPosition.x, 0, 0);
            WitchMat(groupCard.Find(groupIndex.ToString()).gameObject, false);
            groupCardS.Find(groupIndex.ToString()).localPosition = new Vector3(groupCardS.Find(groupIndex.ToString()).localPosition.x, 0, 0);
            WitchMat(groupCardS.Find(groupIndex.ToString()).gameObject, false);
        }
        groupIndex = 0;
    }


    /// <summary>
    /// 将大于13的点数还原
    /// </summary>
    /// <param name="testList"></param>
    void RestoreCard(List<int> testList)
    {
        // Undoes the ace and two raise on the first five entries; the list needs at least five.
        for (int i = 0; i < 5; i++)
        {
            if (testList[i] % 100 > 13)
            {
                testList[i] -= 13;
            }
        }
    }

    /// <summary>
    /// 重置牌
    /// </summary>
    public void reSetCard1()
    {
        cardIndex.Clear();
        groupIndex = 0;
    }
    /// <summary>
    /// 还原组合牌组
    /// </summary>
    void CardGroupBack()
    {
        Debug.Log("当前要移除的组合数组为 " + groupIndex);
        // Returns the group's cards to the hand with 14 and 15 mapped back to 1 and 2; groupIndex
        // has to be an existing key.
        for (int i = 0; i < cardGroup[groupIndex].Count; i++)
        {
            if (cardGroup[groupIndex][i] % 100 == 14 || cardGroup[groupIndex][i] % 100 == 15)
            {
                cardGroup[groupIndex][i] = cardGroup[groupIndex][i] - 13;
            }
            originalCard.Add(cardGroup[groupIndex][i]);
        }


        // 删除
        if (groupIndex == cardGroup.Count)
        {
            cardGroup.Remove(groupIndex);
        }
        else
        {
            for (int i = groupIndex; i < cardGroup.Count; i++)
            {
                cardGroup[i] = cardGroup[i + 1];
            }
            cardGroup.Remove(cardGroup.Count);
        }
        //排序 每个牌的类型 
        ListSort();

        // Re-activates hand slots up to the new hand size.
        ShowGroup(cardNormal);
        // The group slot is not named CardNormal, so this hides the now spare slot Count + 1 and
        // lays out the remaining groups.
        HideShowGroup(groupCard.Find(groupIndex.ToString()).gameObject, null);
        groupIndex = 0;
    }

    /// <summary>
    /// 组合牌
    /// </summary>
    void GroupCard(List<int> list)
    {
        // list holds hand positions; their card values are copied out before the hand changes.
        List<int> temp2 = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            temp2.Add(originalCard[list[i]]);
        }
        // Five-card groups are stored highest rank first, and the group selectors read index 2 as
        // the three or four.
        if (temp2.Count == 5)
        {
            for (int i = 0; i < temp2.Count - 1; i++)
            {
                for (int j = 0; j < temp2.Count - 1 - i; j++)
                {
                    if (temp2[j] % 100 < temp2[j + 1] % 100)
                    {
                        int temp1 = temp2[j];
                        temp2[j] = temp2[j + 1];
                        temp2[j + 1] = temp1;
                    }
                }
            }
            for (int j = 0; j < temp2.Count; j++)
            {
                Debug.Log("当前存入的组合卡组为" + temp2[j]);
            }
        }

        // First free key in 1..6, which is Count + 1 while the keys stay contiguous. When all six
        // are taken nothing is stored, yet the cards are still removed from the hand below.
        for (int i = 1; i <= 6; i++)
        {
            if (!cardGroup.ContainsKey(i))
            {
                cardGroup.Add(i, temp2);
                cardIndex.Clear();
                break;
            }
        }
        // List.Remove drops the first equal value.
        for (int i = 0; i < temp2.Count; i++)
        {
            originalCard.Remove(temp2[i]);
        }
        //重排
        reSetCardPos(originalCard);
    }

    /// <summary>
    /// 点击组合按钮  组合或还原
    /// </summary>
    public void GroupBtnClick()
    {
        // The hand or the groups change, so the next hint has to rebuild.
        screenCard = false;
        groupBtn.gameObject.SetActive(false);
        groupBtnS.gameObject.SetActive(false);
        // Lowers the cards visually but keeps cardIndex, which the grouping below still needs.
        reSetCard();
        // type was set by the last selection: normal groups the raised hand cards, group returns
        // the group at groupIndex to the hand.
        switch (type)
        {
            case CArtype.normal:
                HideShowGroup(cardNormal.gameObject, cardIndex);
                ShowGroup(groupCard);
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_Group);
                break;
            case CArtype.group:
                CardGroupBack();
                LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(AudioLangKey.BigTwo_UnGroup);
                break;
        }
    }


    /// <summary>
    /// 复制手牌用于牌型比对
    /// </summary>
    public void TableCardSort()
    {
        // Clears the hand selection even when the copy is kept.
        cardIndex.Clear();
        // Cached candidates hold positions into originalCopy, so it is left alone while they are
        // valid.
        if (screenCard)
        {
            return;
        }
        originalCopy.Clear();
        for (int i = 0; i < originalCard.Count; i++)
        {
            originalCopy.Add(originalCard[i]);
        }
        for (int i = 0; i < originalCopy.Count; i++)
        {
            // Aces and twos become 14 and 15; e.g. 301 becomes 314.
            if ((originalCopy[i] % 100) <= 2)
            {
                originalCopy[i] += 13;
            }
        }
    }
    /// <summary>
    /// 从手牌中移除打出的牌
    /// </summary>
    /// <param name="card"></param>
    void GroupCardChange(List<int> card)
    {
        // Rebuilds originalCopy whatever screenCard is, since the played cards shift every
        // position after them.
        for (int i = 0; i < card.Count; i++)
        {
            originalCard.Remove(card[i]);
        }
        originalCopy.Clear();
        for (int i = 0; i < originalCard.Count; i++)
        {
            originalCopy.Add(originalCard[i]);
        }
        for (int i = 0; i < originalCopy.Count; i++)
        {
            if (originalCopy[i] % 100 <= 2)
            {
                originalCopy[i] += 13;
            }
        }
        cardIndex.Clear();
        reSetCardPos(originalCard);
    }

    /// <summary>
    /// 出牌  将打出的牌从手牌和组合牌组中移除
    /// </summary>
    /// <param name="cards"></param>
    public void OutCard(int[] cards)
    {
        bool isFind = false;
        List<int> outList = new List<int>();
        // cards are server values, converted like a received hand.
        for (int i = 0; i < cards.Length; i++)
        {
            outList.Add(SwitchReceiveData(cards[i]));
        }
        // A group holding a played card is first dissolved back into the hand, so that
        // GroupCardChange can find the played cards in originalCard; keys are 1-based, hence i +
        // 1.
        if (cardGroup.Count > 0)
        {
            for (int i = 0; i < cardGroup.Count; i++)
            {
                for (int j = 0; j < cardGroup[i + 1].Count; j++)
                {
                    for (int k = 0; k < cards.Length; k++)
                    {
                        if (outList[k] == cardGroup[i + 1][j])
                        {
                            groupIndex = i + 1;
                            CardGroupBack();
                            isFind = true;
                            break;
                        }
                    }
                    if (isFind)
                    {
                        break;
                    }
                }
            }
        }
        // Lowers everything, then drops the played cards and redraws.
        reSetCard();
        GroupCardChange(outList);
    }

    /// <summary>
    /// 获取当前选中的牌
    /// </summary>
    /// <returns></returns>
    public List<int> GetSelectCard()
    {
        // Returns card values, not positions: the raised hand cards first, otherwise a copy of the
        // selected group, and null when nothing is selected.
        List<int> list = new List<int>();
        if (cardIndex.Count != 0)
        {
            foreach (int val in cardIndex)
            {
                list.Add(originalCard[val]);
            }
            return list;
        }
        if (groupIndex == 0)
        {
            return null;
        }
        for (int i = 0; i < cardGroup[groupIndex].Count; i++)
        {
            list.Add(cardGroup[groupIndex][i]);
        }
        if (list.Count == 0)
        {
            return null;
        }
        return list;
    }

    /// <summary>
    /// 核心的顺子筛选 
    /// </summary>
    void GetStraightT()
    {
        // The low-straight scans use start and have to run first; copy is then seeded with
        // position 0 as the first anchor of the general scan.
        GetLowStraight();
        GetLowStraight2();
        copy.Add(0);
        GetStraightFollow(0, 1);
        // -1 tells Straight and SFlush to search for the first candidate that beats the previous
        // play.
        index = -1;
    }
    /// <summary>
    /// 核心的顺子筛选
    /// </summary>
    /// <param name="num">当前作为筛选的牌</param>
    /// <param name="j">与作为筛选的牌作比较的牌</param>
    void GetStraightFollow(int num, int j)
    {
        // End of the hand: reset the run.
        if (j >= originalCopy.Count)
        {
            start2 = 1;
            index = -1;
            return;
        }

        // num is the run's first position and start2 its length; j extends the run when its rank
        // is exactly the next one. Twos (15) never join a run, so the straights found here run
        // from 3 up to an ace at 14.
        if ((originalCopy[num] % 100 + start2 == originalCopy[j] % 100) && originalCopy[j] % 100 < 15)
        {
            start2++;
            copy.Add(j);
            // Five in a row: record copy[0..3] plus j and add variants for later cards of j's
            // rank. Then restart with the next rank after num as the anchor, so overlapping
            // straights are found; e.g. ranks 3,4,5,6,7,8 give 3-7 and then 4-8.
            if (start2 >= 5)
            {
                List<int> tt1 = new List<int>();
                index++;
                Debug.Log("当前五连的idenx为" + index);
                fiveCardType.Add(index, tt1);
                fiveCardType[index].Add(copy[0]);
                fiveCardType[index].Add(copy[1]);
                fiveCardType[index].Add(copy[2]);
                fiveCardType[index].Add(copy[3]);
                fiveCardType[index].Add(j);
                start2 = 1;

                GetFollowingIndex(ref index, ref j);
                for (int i = num + 1; i < originalCopy.Count; i++)
                {
                    if (originalCopy[i] % 100 != originalCopy[num] % 100)
                    {
                        num = i;
                        copy.Clear();
                        copy.Add(num);
                        GetStraightFollow(num, num + 1);
                        return;
                    }
                }
            }
            GetStraightFollow(num, j + 1);
        }
        else if ((originalCopy[num] % 100 + start2 > originalCopy[j] % 100) && originalCopy[j] % 100 < 15)
        {
            GetStraightFollow(num, j + 1);

        }
        else if (originalCopy[j] % 100 < 15)
        {
            start2 = 1;
            num = j;
            copy.Clear();
            copy.Add(num);
            Debug.Log("此时既不相等也不相连");
            GetStraightFollow(num, j + 1);

        }
    }

    /// <summary>
    /// 比对牌型是否正确
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    List<int> overridedType(List<int> list, cardType type)
    {
        // Sorts list in place and returns it, ascending by rank and then by suit digit. A
        // five-card list first has its aces turned into 14; for straight or SFlush with a 3
        // present, one ace goes back to 1 so A-2-3-4-5 sorts low. E.g. [205, 101, 303, 104, 402]
        // as a straight gives [101, 402, 303, 104, 205].
        bool temp = false;
        if (list.Count == 5)
        {
            for (int i = 0; i < 5; i++)
            {
                if (list[i] % 100 == 3)
                {
                    temp = true;
                    break;
                }
            }


            for (int i = 0; i < 5; i++)
            {
                if (list[i] % 100 == 1)
                {
                    list[i] = list[i] + 13;
                }
            }
        }
        if (temp && (type == cardType.straight || type == cardType.SFlush))
        {
            for (int i = 0; i < 5; i++)
            {
                if (list[i] % 100 == 14)
                {
                    list[i] = list[i] - 13;
                    break;
                }
            }
        }

        //数字按从小到大
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j] % 100 > list[j + 1] % 100)
                {
                    int temp1 = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp1;
                }
            }
        }
        //牌的大小按从小到大
        for (int i = 0; i < list.Count - 1; i++)
        {
            for (int j = 0; j < list.Count - 1 - i; j++)
            {
                if (list[j] % 100 == list[j + 1] % 100 && list[j] / 100 > list[j + 1] / 100)
                {
                    int temp1 = list[j];
                    list[j] = list[j + 1];
                    list[j + 1] = temp1;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 是否存在对子
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    bool Pair(List<int> list)
    {
        // Sets handCType as a side effect when the list matches.
        if (list.Count == 2)
        {
            if (list[0] % 100 == list[1] % 100)
            {
                handCType = cardType.pair;
                Debug.Log("是对子");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 是否存在三张
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    bool Triple(List<int> list)
    {
        if (list.Count == 3)
        {
            if (list[0] % 100 == list[1] % 100 && list[2] % 100 == list[1] % 100)
            {
                handCType = cardType.triple;
                Debug.Log("是三条");
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 是否存在顺子
    /// </summary>
    /// <param name="testList"></param>
    /// <returns></returns>
    bool Straight(List<int> testList)
    {
        //如果数量不足五张
        if (testList.Count != 5)
        {
            // Anything other than five cards fails before the list is touched.
            return false;
        }
        //从小到大排列一下
        testList.Sort(Comparison1);

        Debug.Log("排序后的数组为 ：" + testList[0] + testList[1] + testList[2] + testList[3] + testList[4]);

        // An ace with a king moves to the end as 14, e.g. [101,110,111,112,113] becomes
        // [110,111,112,113,114].
        if (testList[0] % 100 == 1 && testList[4] % 100 == 13)
        {
            int temp = testList[0] + 13;
            for (int i = 0; i < 4; i++)
            {
                testList[i] = testList[i + 1];
            }
            testList[4] = temp;
        }

        Debug.Log("如果是10JQKA ：" + testList[0] + testList[1] + testList[2] + testList[3] + testList[4]);

        // The list is ascending, so all gaps being 1 means five consecutive ranks; A-2-3-4-5
        // passes as 1..5.
        if ((Math.Abs(testList[4] % 100 - testList[3] % 100) == Math.Abs(testList[3] % 100 - testList[2] % 100)) && (Math.Abs(testList[3] % 100 - testList[2] % 100) == Math.Abs(testList[2] % 100 - testList[1] % 100)) && (Math.Abs(testList[2] % 100 - testList[1] % 100) == Math.Abs(testList[1] % 100 - testList[0] % 100)) && (Math.Abs(testList[1] % 100 - testList[0] % 100) == 1))
        {
            // RestoreCard turns a moved ace back to 1 and leaves it last.
            RestoreCard(testList);
            return true;
        }
        RestoreCard(testList);

        return false;
    }
    /// <summary>
    /// 是否存在同花
    /// </summary>
    /// <param name="testList"></param>
    /// <returns></returns>
    bool Flush(List<int> testList)
    {
        // True only for five cards that all share one hundreds digit.
        bool temp = false;
        if (testList.Count == 5)
        {
            for (int i = 0; i < 4; i++)
            {
                if (testList[i] / 100 == testList[i + 1] / 100)
                {
                    temp = true;
                }
                else
                {
                    temp = false;
                    break;
                }
            }
        }
        return temp;
    }
    /// <summary>
    /// 是否存在四带一
    /// </summary>
    /// <param name="testList"></param>
    /// <returns></returns>
    bool FourTaowo(List<int> testList)
    {
        // Expects the list ordered by rank in either direction, with the four at the front or the
        // back; e.g. [6,6,6,6,9] and [4,9,9,9,9] pass.
        if (testList.Count != 5)
        {
            return false;
        }
        if (testList[0] % 100 == testList[2] % 100)
        {
            if (testList[0] % 100 == testList[1] % 100 && testList[2] % 100 == testList[3] % 100)
            {
                Debug.Log("四带一");
                return true;
            }
        }
        else if (testList[4] % 100 == testList[2] % 100 && testList[4] % 100 == testList[3] % 100 && testList[1] % 100 == testList[2] % 100)
        {
            Debug.Log("四带一");
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否存在三代二  三带一对
    /// </summary>
    /// <param name="tempList"></param>
    /// <returns></returns>
    bool FullHouse(List<int> tempList)
    {
        // Same ordering rule: three then two, or two then three; e.g. [5,5,5,9,9] and [5,5,9,9,9]
        // pass.
        if (tempList.Count != 5)
        {
            return false;
        }
        Debug.Log("当前是否是三代二 ：" + tempList[0] + tempList[1] + tempList[2] + tempList[3] + tempList[4]);
        if (tempList[2] % 100 == tempList[0] % 100)
        {
            if (tempList[2] % 100 == tempList[1] % 100 && tempList[3] % 100 == tempList[4] % 100)
            {
                Debug.Log("是三代二");
                return true;
            }
        }
        else if (tempList[2] % 100 == tempList[4] % 100 && tempList[2] % 100 == tempList[3] % 100 && tempList[1] % 100 == tempList[0] % 100)
        {
            Debug.Log("是三代二");
            return true;
        }
        return false;
    }
    /// <summary>
    /// 查找牌的索引值
    /// 可以点击的牌的筛查
    /// </summary>
    /// <param name="num"></param>
    void GetStraight(int num)
    {
        // Advances to the next cached straight; Straight checks the upper bound.
        if (index > -1)
        {
            index++;
        }
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            return;
        }
        GetStraightT();
    }
    /// <summary>
    /// 顺子能够点击的牌的筛选
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    /// <param name="ZHType"></param>
    void Straight(int num1, bool isGetMt, cardType ZHType)
    {
        Debug.Log("当前原始手牌是否有能大于上家的五连" + fiveCardType.Count);
        // Only the first call after a rebuild searches for a beating straight; later calls take
        // the entry that GetStraight advanced index to.
        if (index == -1)
        {
            for (int i = 0; i < fiveCardType.Count; i++)
            {
                //不算 A  将1换成14
                List<int> testList = new List<int>();
                for (int j = 0; j < 5; j++)
                {
                    // Same top-card rule as SFlush: A-2-3-4-5 tops at 5, and a straight ending in
                    // an ace tops at 14.
                    testList.Add(originalCopy[fiveCardType[i][j]] % 100 > 13 ? (originalCopy[fiveCardType[i][j]] - 13) : originalCopy[fiveCardType[i][j]]);
                }

                int num = overridedType(testList, cardType.SFlush)[4];

                //五连的最后一位
                if (num % 100 > num1 % 100)
                {
                    index = i;
                    break;
                }
                else if (num % 100 == num1 % 100)
                {
                    if (num > num1)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }
        if (fiveCardType.Count > 0 && index > -1 && index < fiveCardType.Count)
        {
            if (isGetMt)
            {
                Debug.Log("手牌五连能大于上家");
                MThanL = true;
                return;
            }
            for (int i = 0; i < 5; i++)
            {
                cardIndex.Add(fiveCardType[index][i]);
                cardNormal.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                if (Straight(cardGroup[i]))
                {
                    Debug.Log("如果我有五连  那么数组中第一个数为" + cardGroup[i][0] + "最后一个数为" + cardGroup[i][cardGroup[i].Count - 1]);
                }
                // With isGetMt, a saved straight decides by type order alone when ZHType is not
                // straight.
                if (isGetMt)
                {
                    if (Straight(cardGroup[i]))
                    {
                        if (ZHType > cardType.straight)
                        {
                            Debug.Log("我有五连   上家的牌型大于五连");
                            return;
                        }
                        else if (ZHType < cardType.straight)
                        {
                            MThanL = true;
                            Debug.Log("我有五连   上家的牌型也不会小于五连");
                            return;
                        }
                        else
                        {
                            Debug.Log("组合牌组  上家的牌型等于五连");
                        }
                    }
                }
                if (Straight(cardGroup[i]))
                {
                    // Top card of the group, its last entry, with an ace counted as 14.
                    int num = cardGroup[i][cardGroup[i].Count - 1] % 100 == 1 ? (cardGroup[i][cardGroup[i].Count - 1] + 13) % 100 : cardGroup[i][cardGroup[i].Count - 1] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            Debug.Log("组合牌组五连能大于上家  数字大于上家");
                            MThanL = true;
                            return;
                        }
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                // Same top rank: the raw value, hundreds digit first, breaks the tie.
                if (Straight(cardGroup[i]) && ((cardGroup[i][cardGroup[i].Count - 1] % 100) == (num1 % 100)) && cardGroup[i][cardGroup[i].Count - 1] > num1)
                {
                    if (isGetMt)
                    {
                        Debug.Log("组合牌组五连能大于上家  花色大于上家");
                        MThanL = true;
                        return;
                    }
                    PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                    GroupCardClick(i);

                    start = i + 1;

                    if (start > cardGroup.Count)
                    {
                        start = -1;
                    }
                    break;
                }
                if (i >= cardGroup.Count)
                {
                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    isClickBth = true;
                    start = 1;
                    index = -1;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            groupBtnS.gameObject.SetActive(false);
            groupBtn.gameObject.SetActive(false);
            isClickBth = true;
            start = 1;
            index = -1;
            groupIndex = 0;
        }
    }

    /// <summary>
    /// 查找可点击牌的索引
    /// </summary>
    /// <param name="num"></param>
    void GetFlush(int num)
    {
        if (index > -1)
        {
            index++;
        }
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            return;
        }
        // Builds flush candidates per suit; Flush compares them with the previous play.
        GetFairType();
    }

    /// <summary>
    /// 同花可以点击的牌
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    void Flush(int num1, bool isGetMt, cardType ZHType)
    {
        Debug.Log("在同花顺中判断同花的 index为:" + index + " 当前的typelast" + ZHType);
        if (index == -1)
        {
            for (int i = 0; i < fiveCardType.Count; i++)
            {
                // A candidate's last entry is its highest position and so its top card; a tie on
                // rank goes to the higher suit digit.
                if (originalCopy[fiveCardType[i][4]] % 100 > num1 % 100)
                {
                    index = i;
                    break;
                }
                else if (originalCopy[fiveCardType[i][4]] % 100 == num1 % 100)
                {
                    if (originalCopy[fiveCardType[i][4]] / 100 > num1 / 100)
                    {
                        index = i;
                        break;
                    }
                }
            }
        }

        if (fiveCardType.Count > 0 && index > -1 && index < fiveCardType.Count)
        {
            if (isGetMt)
            {
                Debug.Log("手牌同花能大于上家");
                MThanL = true;
                return;
            }
            for (int i = 0; i < 5; i++)
            {
                cardIndex.Add(fiveCardType[index][i]);
                cardNormal.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                if (isGetMt && Flush(cardGroup[i]))
                {
                    if (ZHType > cardType.flush)
                    {
                        Debug.Log("我有同花   上家的牌型大于同花");
                        return;
                    }
                    else if (ZHType < cardType.flush)
                    {
                        MThanL = true;
                        Debug.Log("我有同花   上家的牌型小于同花");
                        return;
                    }
                    else
                    {
                        Debug.Log("组合牌组  上家的牌型等于同花");
                    }
                }

                if (Flush(cardGroup[i]))
                {
                    int num = cardGroup[i][cardGroup[i].Count - 1] % 100 == 1 ? (cardGroup[i][cardGroup[i].Count - 1] + 13) % 100 : cardGroup[i][cardGroup[i].Count - 1] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            Debug.Log("组合卡组 同花 中  数字大于上家");
                            MThanL = true;
                            return;
                        }
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                if (Flush(cardGroup[i]) && ((cardGroup[i][cardGroup[i].Count - 1] % 100) == (num1 % 100)) && cardGroup[i][cardGroup[i].Count - 1] > num1)
                {
                    if (isGetMt)
                    {
                        Debug.Log("组合卡组 同花 中  花色大于上家");
                        MThanL = true;
                        return;
                    }
                    PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                    GroupCardClick(i);
                    start = i + 1;

                    if (start > cardGroup.Count)
                    {
                        start = -1;
                    }
                    break;
                }
                if (i >= cardGroup.Count)
                {
                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    isClickBth = true;
                    start = 1;
                    index = -1;
                    groupIndex = 0;
                }
            }
        }
        else
        {
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);
            isClickBth = true;
            start = 1;
            index = -1;
            groupIndex = 0;
        }
    }
    /// <summary>
    /// 用于检查手中牌可以组成的  组合牌组
    /// </summary>
    /// <returns></returns>
    public List<int> CheckHand()
    {
        // This local int hides the CArtype field and holds a code per match. One five-card group
        // can add several codes: a straight flush adds 4, 0 and 1.
        int type = -1;
        List<int> ts = new List<int>();

        if (cardGroup.Count > 0)
        {
            for (int i = 1; i <= cardGroup.Count; i++)
            {
                if (cardGroup[i].Count == 5)
                {
                    // Straight sorts the stored group in place.
                    if (Straight(cardGroup[i]) && Flush(cardGroup[i]))
                    {
                        type = 4;
                        ts.Add(type);
                    }
                    if (Straight(cardGroup[i]))
                    {
                        type = 0;
                        ts.Add(type);
                    }
                    if (Flush(cardGroup[i]))
                    {
                        type = 1;
                        ts.Add(type);
                    }
                    if (FullHouse(cardGroup[i]))
                    {
                        type = 2;
                        ts.Add(type);
                    }

                    if (FourTaowo(cardGroup[i]))
                    {
                        type = 3;
                        ts.Add(type);
                    }
                }
            }
        }
        return ts;
    }
    /// <summary>
    /// 点数大的排在前面
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <returns></returns>
    static int Comparison(int x, int y)
    {
        // Returns -1 when x has the higher rank and 0 otherwise; CheckOutCard uses it to bring
        // higher ranks forward.
        if (x % 100 > y % 100)
        {
            return -1;
        }
        return 0;
    }
    static int Comparison1(int x, int y)
    {
        // Ascending by rank only; suits are not compared.
        if (x % 100 > y % 100)
        {
            return 1;
        }
        else if (x % 100 == y % 100)
        {
            return 0;
        }
        else
        {
            return -1;
        }
    }
    static int Comparison2(int x, int y)
    {
        // Descending by raw value; on cardIndex this puts the higher hand positions, which hold
        // the higher cards, first.
        if (x > y)
        {
            return -1;
        }
        else if (x < y)
        {
            return 1;
        }
        return 0;
    }

    /// <summary>
    /// 用于定位牌的位置
    /// </summary>
    /// <param name="vs"></param>
    public void listChange(List<int> vs)
    {
        // Selects the given hand positions and evaluates them for the group button, without
        // raising any card slot.
        cardIndex.Clear();
        type = CArtype.normal;
        for (int i = 0; i < vs.Count; i++)
        {
            cardIndex.Add(vs[i]);
        }
        ShowGruopButton(type);
    }

    void GetFullHouse(int num)
    {
        if (index > -1)
        {
            index++;
            if (index >= fiveCardType.Count)
            {
                index = -1;
                return;
            }
        }
        if (screenCard)
        {
            Debug.Log("手牌没有发生变化 不需要从新筛选");
            if (index == -2)
            {
                index = 0;
            }
            return;
        }

        // Triples above num go into lastCardType and every pair into fairType. GetTripleFollow
        // leaves index at -1, which GetPairFollow's keys and then fiveCardType's keys depend on.
        GetTripleFollow(0, 1, num);
        GetPairFollow(0, 1);

        for (int i = 0; i < lastCardType.Count; i++)
        {
            for (int j = 0; j < fairType.Count; j++)
            {
                // Both scans use the first position of a rank as their first entry, so equal first
                // entries mean the same rank and that combination is skipped. E.g. a triple
                // (0,1,2) of 5s and a pair (3,4) of 9s give one candidate.
                if (lastCardType[i][0] != fairType[j][0])
                {
                    List<int> tt1 = new List<int>();
                    index++;
                    fiveCardType.Add(index, tt1);
                    fiveCardType[index].Add(lastCardType[i][0]);
                    fiveCardType[index].Add(lastCardType[i][1]);
                    fiveCardType[index].Add(lastCardType[i][2]);
                    fiveCardType[index].Add(fairType[j][0]);
                    fiveCardType[index].Add(fairType[j][1]);
                }
            }

        }

        index = 0;
    }

    /// <summary>
    /// 三代二 可以点击牌的索引
    /// </summary>
    /// <param name="num1"></param>
    /// <param name="isGetMt"></param>
    void FullHouse(int num1, bool isGetMt, cardType ZHType)
    {
        if (fiveCardType.Count > 0 && index != -1)//手中正常牌有大过上家的三代二
        {
            if (isGetMt)
            {
                MThanL = true;
                return;
            }
            for (int i = 0; i < 5; i++)
            {
                //将该五张牌选中
                cardIndex.Add(fiveCardType[index][i]);
                cardNormal.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormal.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
                cardNormalS.GetChild(fiveCardType[index][i]).localPosition = new Vector3(cardNormalS.GetChild(fiveCardType[index][i]).localPosition.x, 34, 0);
            }
            type = CArtype.normal;
            ShowGruopButton(type);
        }
        else if (start > -1 && cardGroup.Count > 0)//组合牌组是否有能大于上家的三代二
        {
            for (int i = start; i <= cardGroup.Count; i++)
            {
                if (isGetMt && FullHouse(cardGroup[i]))
                {
                    if (ZHType > cardType.fullHouse)
                    {
                        Debug.Log("上家的牌型 大于 三代二");
                        return;
                    }
                    else if (ZHType < cardType.fullHouse)
                    {
                        MThanL = true;
                        Debug.Log("上家的牌型 小于 三代二");
                        return;
                    }
                }
                if (FullHouse(cardGroup[i]))
                {
                    // Index 2 of a saved five falls inside the three; aces and twos are raised as
                    // in Pair.
                    int num = cardGroup[i][2] % 100 == 1 || cardGroup[i][2] % 100 == 2 ? (cardGroup[i][2] + 13) % 100 : cardGroup[i][2] % 100;

                    if (num > (num1 % 100))
                    {
                        if (isGetMt)
                        {
                            MThanL = true;
                            Debug.Log("组合卡组 三代二 能大于上家");
                            return;
                        }
                        PointedGruopCard(groupCard.Find(i.ToString()).gameObject);
                        GroupCardClick(i);

                        start = i + 1;

                        if (start > cardGroup.Count)
                        {
                            start = -1;
                        }
                        break;
                    }
                }
                // This branch leaves groupIndex as it is.
                if (i >= cardGroup.Count)
                {

                    groupBtn.gameObject.SetActive(false);
                    groupBtnS.gameObject.SetActive(false);
                    isClickBth = true;
                    start = 1;
                    index = -2;
                }
            }
        }
        else
        {
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);
            isClickBth = true;
            start = 1;
            index = -2;
            groupIndex = 0;
        }

        Debug.Log("index++++++++++" + index + start);
    }

    /// <summary>
    /// 将组合按钮隐藏或显示
    /// </summary>
    void ShowGruopButton(CArtype type, string temp = null)
    {
        // Hides both buttons first, so they only show again when a test below matches.
        List<int> tempList = new List<int>();
        groupBtn.gameObject.SetActive(false);
        groupBtnS.gameObject.SetActive(false);

        if (type == CArtype.normal)
        {
            groupBtn.transform.Find("Image").GetComponent<Image>().sprite = img[0];
            groupBtn.transform.Find("Text").GetComponent<Text>().text = "GROUP";
            groupBtnS.transform.Find("Image").GetComponent<Image>().sprite = img[0];
            groupBtnS.transform.Find("Text").GetComponent<Text>().text = "GROUP";
            // Descending positions, so tempList runs from the highest card down.
            if (cardIndex.Count >= 2)
            {
                cardIndex.Sort(Comparison2);
            }
            for (int i = 0; i < cardIndex.Count; i++)
            {
                Debug.Log("当前点击起来的数为" + cardIndex[i] + "转换后为" + originalCard[cardIndex[i]]);
                tempList.Add(originalCard[cardIndex[i]]);
            }

        }
        else
        {
            groupBtn.transform.Find("Image").GetComponent<Image>().sprite = img[1];
            groupBtn.transform.Find("Text").GetComponent<Text>().text = "UNGROUP";
            groupBtnS.transform.Find("Image").GetComponent<Image>().sprite = img[1];
            groupBtnS.transform.Find("Text").GetComponent<Text>().text = "UNGROUP";
            // temp is the group key as text and only its last character is read, so keys have to
            // be single digits, as the keys 1..6 are.
            int num1 = int.Parse(temp.Substring(temp.Length - 1, 1));
            for (int i = 0; i < cardGroup[num1].Count; i++)
            {
                tempList.Add(cardGroup[num1][i]);
            }
        }

        bool isF = false;
        bool isS = false;
        // Reset, then each matching test below overwrites it. The last match wins, so
        // four-plus-one and full house replace an earlier straight or flush result.
        handCType = cardType.zero;
        if (tempList.Count >= 2)
        {
            if (Pair(tempList))
            {
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                Debug.Log("是对子");
            }
            if (Triple(tempList))
            {
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                Debug.Log("是三条");
            }
            // Straight sorts tempList by rank, which FourTaowo and FullHouse below depend on.
            if (Straight(tempList))
            {
                handCType = cardType.straight;
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                isS = true;
                Debug.Log("是顺子");
            }
            if (Flush(tempList))
            {
                handCType = cardType.flush;
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                isF = true;
                Debug.Log("是同花");
            }
            if (isS && isF)
            {
                handCType = cardType.SFlush;
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                Debug.Log("是同花顺");
            }

            if (FourTaowo(tempList))
            {
                handCType = cardType.fourKind;
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                Debug.Log("是四带一");
            }
            if (FullHouse(tempList))
            {
                handCType = cardType.fullHouse;
                groupBtn.gameObject.SetActive(true);
                groupBtnS.gameObject.SetActive(true);
                Debug.Log("是三代二");
            }
        }
        else if (tempList.Count == 1)
        {

            // A single card counts as a single but shows no group button.
            handCType = cardType.single;
        }
        else
        {
            Debug.Log("什么牌型都不是");
            handCType = cardType.zero;
        }


    }

    /// <summary>
    ///将原始牌组件隐藏或显示
    /// </summary>
    /// <param name="go"></param>
    /// <param name="isActive"></param>
    void WitchMat(GameObject go, bool isActive)
    {
        // Toggles the 'back' overlay on the first five children; go needs at least five.
        for (int i = 0; i < 5; i++)
        {
            go.transform.GetChild(i).Find("back").gameObject.SetActive(isActive);
        }
    }

    /// <summary>
    /// 点击牌的效果（原始牌）
    /// </summary>
    public void PointedCard(GameObject go)
    {
        Debug.Log("点击原始卡组  要把组合卡组归零");

        // Slots are named 1..13, so name - 1 is the hand position. Only the visuals change;
        // cardIndex is left for the caller to update.
        if (!cardIndex.Contains(int.Parse(go.name) - 1))
        {
            Debug.Log("原始卡组抬起++++++++");
            go.transform.Find("back").gameObject.SetActive(true);
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, 34, 0);
        }
        else
        {
            Debug.Log("原始卡组放下++++++++++++");
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, 0, 0);
            go.transform.Find("back").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 牌的定位
    /// </summary>
    /// <param name="ho"></param>
    public void PointedCard1(int ho)
    {
        // A second call undoes the first: it lowers everything and clears the selection.
        if (mustHCard != 0)
        {
            reSetCard();
            GroupCardDown();
            mustHCard = 0;
            groupIndex = 0;
            cardIndex.Clear();
            return;
        }
        mustHCard = ho;
        // Groups are searched first, and a card inside a group selects the whole group.
        for (int i = 1; i < cardGroup.Count + 1; i++)
        {
            for (int j = 0; j < cardGroup[i].Count; j++)
            {
                if (ho == cardGroup[i][j])
                {
                    groupIndex = i;
                    groupCard.Find(i.ToString()).localPosition = new Vector3(groupCard.Find(i.ToString()).localPosition.x, 34, 0);
                    groupCardS.Find(i.ToString()).localPosition = new Vector3(groupCardS.Find(i.ToString()).localPosition.x, 34, 0);
                    for (int k = 0; k < cardGroup[i].Count; k++)
                    {
                        groupCard.Find(i.ToString()).GetChild(k).Find("back").gameObject.SetActive(true);
                        groupCardS.Find(i.ToString()).GetChild(k).Find("back").gameObject.SetActive(true);
                    }
                    return;
                }
            }
        }
        // Otherwise the hand card with that value is raised and selected.
        for (int i = 0; i < originalCard.Count; i++)
        {
            if (ho == originalCard[i])
            {
                cardIndex.Add(i);
                cardNormal.GetChild(i).localPosition = new Vector3(cardNormal.GetChild(i).localPosition.x, 34, 0);
                cardNormalS.GetChild(i).localPosition = new Vector3(cardNormalS.GetChild(i).localPosition.x, 34, 0);
                cardNormal.GetChild(i).Find("back").gameObject.SetActive(true);
                cardNormalS.GetChild(i).Find("back").gameObject.SetActive(true);
                return;
            }
        }

    }
    /// <summary>
    /// 获得花色
    /// </summary>
    void GetFairType()
    {
        List<int> t1 = new List<int>();
        List<int> t2 = new List<int>();
        List<int> t3 = new List<int>();
        List<int> t4 = new List<int>();

        // Keys 1..4 are added fresh, so fairType has to be empty, which reSet ensures.
        fairType.Add(1, t1);
        fairType.Add(2, t2);
        fairType.Add(3, t3);
        fairType.Add(4, t4);

        // Positions are added in hand order, so each suit list is ascending by rank.
        for (int i = 0; i < originalCard.Count; i++)
        {
            switch (originalCard[i] / 100)//获得花色
            {
                case 1:
                    fairType[1].Add(i);
                    break;
                case 2:
                    fairType[2].Add(i);
                    break;
                case 3:
                    fairType[3].Add(i);
                    break;
                case 4:
                    fairType[4].Add(i);
                    break;
            }
        }

        //按花色来找明牌             
        GetFairCopy(1, index + 1);
    }

    /// <summary>
    /// 显示手中的牌或组合牌组
    /// </summary>
    /// <param name="go"></param>
    void ShowGroup(Transform go)
    {
        // Re-activates hand slots 1..Count.
        if (go.name == "CardNormal")
        {
            for (int i = 1; i <= originalCard.Count; i++)
            {
                if (!cardNormal.Find(i.ToString()).gameObject.activeSelf)
                {
                    cardNormal.Find(i.ToString()).gameObject.SetActive(true);
                    cardNormalS.Find(i.ToString()).gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (cardGroup.Count == 0)
            {
                return;
            }
            foreach (var val in cardGroup.Keys)
            {
                GameObject go1 = groupCard.Find(val.ToString()).gameObject;
                if (!go1.activeSelf)
                {
                    go1.SetActive(true);
                    if (val > 1)
                    {
                        // Each group slot sits to the left of the previous one by an amount set by
                        // that group's card count: count*21 + 70 - 10 in portrait, e.g. 165 after
                        // a five-card group, and count*27 + 113 in landscape, e.g. 248.
                        go1.transform.localPosition = new Vector3(groupCard.Find((val - 1).ToString()).localPosition.x - (cardGroup[val - 1].Count * 21 + 70) + 10, 0, 0);
                    }
                    switchCard(go1.transform, cardGroup[val]);
                }
                GameObject go2 = groupCardS.Find(val.ToString()).gameObject;
                if (!go2.activeSelf)
                {
                    go2.SetActive(true);
                    if (val > 1)
                    {
                        go2.transform.localPosition = new Vector3(groupCardS.Find((val - 1).ToString()).localPosition.x - (cardGroup[val - 1].Count * 27 + 113), 0, 0);
                    }
                    switchCard(go2.transform, cardGroup[val]);
                }

            }

        }
    }

    /// <summary>
    /// 组合手中的牌  或重新排列组合牌组
    /// </summary>
    /// <param name="go"></param>
    /// <param name="list"></param>
    void HideShowGroup(GameObject go, List<int> list)
    {
        if (go.name == "CardNormal")
        {
            GroupCard(list);
        }
        else
        {
            // After a group was removed, slot Count + 1 is the spare one and is hidden.
            groupCard.Find((cardGroup.Count + 1).ToString()).gameObject.SetActive(false);
            groupCardS.Find((cardGroup.Count + 1).ToString()).gameObject.SetActive(false);
            foreach (var val in cardGroup.Keys)
            {
                GameObject go1 = groupCard.Find(val.ToString()).gameObject;
                go1.SetActive(true);
                if (val > 1)
                {
                    go1.transform.localPosition = new Vector3(groupCard.Find((val - 1).ToString()).localPosition.x - (cardGroup[val - 1].Count * 21 + 70) + 10, 0, 0);
                }
                switchCard(go1.transform, cardGroup[val]);
                GameObject go2 = groupCardS.Find(val.ToString()).gameObject;
                go2.SetActive(true);
                if (val > 1)
                {
                    // The landscape offset here is (count - 2)*30 + 140, e.g. 230 after a
                    // five-card group.
                    go2.transform.localPosition = new Vector3(groupCardS.Find((val - 1).ToString()).localPosition.x - ((cardGroup[val - 1].Count - 2) * 30 + 140), 0, 0);
                }
                switchCard(go2.transform, cardGroup[val]);
            }
        }
    }

    /// <summary>
    /// 切换牌
    /// </summary>
    void switchCard(Transform father, List<int> list)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i >= list.Count)
            {
                father.Find("Image" + (i + 1)).gameObject.SetActive(false);

            }
            else
            {
                father.Find("Image" + (i + 1)).gameObject.SetActive(true);
                // Maps 14 and 15 back to 1 and 2 in the passed list itself before choosing the
                // sprite.
                if (list[i] % 100 == 14 || list[i] % 100 == 15)
                {
                    list[i] -= 13;
                }
                switch (list[i] / 100)
                {
                    case 1:
                        father.Find("Image" + (i + 1)).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(list[i] % 100);
                        break;
                    case 2:
                        father.Find("Image" + (i + 1)).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(list[i] % 100 + 32);
                        break;
                    case 3:
                        father.Find("Image" + (i + 1)).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(list[i] % 100 + 16);
                        break;
                    case 4:
                        father.Find("Image" + (i + 1)).gameObject.GetComponent<Image>().sprite = UIGame14Root.GetInstance().GetLargerSprite(list[i] % 100 + 48);
                        break;
                }
            }

        }

    }

    /// <summary>
    /// 按花色找可以出的牌
    /// </summary>
    /// <param name="num"></param>
    /// <param name="num1"></param>
    void GetFairCopy(int num, int num1)
    {
        // For a suit with five or more cards, builds candidates that keep the first four positions
        // and take each later one as the fifth; e.g. positions [0,2,4,6,8,10] give (0,2,4,6,8) and
        // (0,2,4,6,10).
        if (fairType.ContainsKey(num) && fairType[num].Count >= 5)
        {
            Length = fairType[num].Count;
            // With six or more, a two (15) in the suit shortens the list by one, which drops its
            // last entry, since twos sort last.
            if (fairType[num].Count >= 6)
            {
                for (int i = 0; i < fairType[num].Count; i++)
                {
                    if (originalCopy[fairType[num][i]] % 100 == 15)
                    {
                        Length = fairType[num].Count - 1;
                        break;
                    }
                }
            }
            copy.Clear();
            for (int i = 0; i < Length; i++)
            {
                copy.Add(fairType[num][i]);

                if (copy.Count == 5)
                {
                    List<int> tt1 = new List<int>();
                    fiveCardType.Add(num1, tt1);
                    fiveCardType[num1].Add(copy[0]);
                    fiveCardType[num1].Add(copy[1]);
                    fiveCardType[num1].Add(copy[2]);
                    fiveCardType[num1].Add(copy[3]);
                    fiveCardType[num1].Add(copy[4]);
                    num1++;
                    copy.RemoveAt(4);
                }
            }
        }
        // Recurses through suits 1..4; key 5 is absent, and the recursion stops there.
        if (num > 4)
        {
            return;
        }
        GetFairCopy(num = num + 1, num1);
    }
    int Length;
    /// <summary>
    /// 确定选取
    /// </summary>
    public void GroupCardClick(int i)
    {
        // Selecting a group clears the hand selection, and clicking the selected group again
        // deselects it. ShowGruopButton evaluates the group before groupIndex changes.
        type = CArtype.group;
        cardIndex.Clear();
        if (groupIndex == 0 || groupIndex != i)
        {
            ShowGruopButton(type, i.ToString());
            groupIndex = i;
        }
        else
        {
            groupIndex = 0;
        }
    }


    /// <summary>
    /// 定位组合卡组的点击位置
    /// </summary>
    /// <param name="lk"></param>
    public void PointedGruopCard(GameObject lk)
    {
        // Group slots are named by their key.
        int num = int.Parse(lk.name);
        Debug.Log("当前组合卡组为:" + num + "当前的groupIndex" + groupIndex);
        // Reads groupIndex before GroupCardClick updates it, so the two have to be called in this
        // order.
        if (groupIndex == 0 || groupIndex != num)
        {
            Debug.Log("组合卡组抬起");
            groupCard.Find(num.ToString()).localPosition = new Vector3(groupCard.Find(num.ToString()).localPosition.x, 34, 0);
            groupCardS.Find(num.ToString()).localPosition = new Vector3(groupCardS.Find(num.ToString()).localPosition.x, 34, 0);
            //抬起来颜色暗处
            WitchMat(groupCard.Find(num.ToString()).gameObject, true);
            WitchMat(groupCardS.Find(num.ToString()).gameObject, true);
        }
        else if (groupIndex == num)
        {
            Debug.Log("组合卡组放下");
            groupCard.Find(num.ToString()).localPosition = new Vector3(groupCard.Find(num.ToString()).localPosition.x, 0, 0);
            groupCardS.Find(num.ToString()).localPosition = new Vector3(groupCardS.Find(num.ToString()).localPosition.x, 0, 0);

            WitchMat(groupCard.Find(num.ToString()).gameObject, false);
            WitchMat(groupCardS.Find(num.ToString()).gameObject, false);
            groupBtn.gameObject.SetActive(false);
            groupBtnS.gameObject.SetActive(false);

        }
    }
}
