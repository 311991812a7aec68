/*
 * Shows the player's undrawn bets for one country, five rows per page, and mirrors every row, page
 * label and dropdown across two widget sets (the plain and the S set). SetGameNumber fills both
 * dropdowns and picks the first country. SwitchBetList hides the rows, sends a query with
 * isBetList true, and registers OnGetHis. OnGetHis keeps the response, returns to page 1 and
 * counts the pages, while LastTab and NextTab step through them. Update polls the dropdown picked
 * by the "Screen" preference and sends a new query when its country differs from curCountry.
 */
using System;
using System.Collections.Generic;
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 投注单：按国家查询玩家未开奖的注单（CS_SUBS_QUERY_LOTTERY_HISTORY，isBetList），每页 5 条
/// </summary>
public class UIGame40HisBetList : MonoBehaviour {
    [SerializeField] private GameObject[] obj;
    [SerializeField] private Text txtTab;
    [SerializeField] private Button lastBtn;
    [SerializeField] private Button nextBtn;
    [SerializeField] private Button closeBtn;
    [SerializeField] private Dropdown dropdown;
    [SerializeField] private GameObject[] objS;
    [SerializeField] private Text txtTabS;
    [SerializeField] private Button lastBtnS;
    [SerializeField] private Button nextBtnS;
    [SerializeField] private Button closeBtnS;
    [SerializeField] private Dropdown dropdownS;

    /// <summary>
    /// The latest bet-list response; UpdateTab and ShowItems read its lotteryHistoryItems for
    /// paging and rows.
    /// </summary>
    private SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE his = new SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE();
    /// <summary>
    /// Country types in dropdown order, so dropdown option i belongs to cnType[i].
    /// </summary>
    private List<int> cnType = new List<int>();
    private int curCountry;
    /// <summary>
    /// curTab is 1-based and allTab is never below 1, so the label reads at least "1/1".
    /// </summary>
    private int curTab = 1;
    private int allTab = 1;

    /// <summary>
    /// Both widget sets share the same handlers; adding them on enable and removing them on disable
    /// keeps repeated enabling from stacking listeners.
    /// </summary>
    void OnEnable() {
        lastBtn.onClick.AddListener(LastTab);
        nextBtn.onClick.AddListener(NextTab);
        closeBtn.onClick.AddListener(Close);
        lastBtnS.onClick.AddListener(LastTab);
        nextBtnS.onClick.AddListener(NextTab);
        closeBtnS.onClick.AddListener(Close);
    }

    void OnDisable() {
        lastBtn.onClick.RemoveListener(LastTab);
        nextBtn.onClick.RemoveListener(NextTab);
        closeBtn.onClick.RemoveListener(Close);
        lastBtnS.onClick.RemoveListener(LastTab);
        nextBtnS.onClick.RemoveListener(NextTab);
        closeBtnS.onClick.RemoveListener(Close);
    }

    void OnDestroy() {
        // The history listener outlives disabling and is dropped only here or just before it is
        // re-added in SwitchBetList.
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
    }

    //国家下拉框：countryType -> 名字
    public void SetGameNumber(Dictionary<int, string> dic) {
        // Keys and names are collected in the same pass, which keeps option index and country type
        // aligned. With an empty dictionary, curCountry keeps its old value.
        cnType.Clear();
        List<string> names = new List<string>();
        foreach (KeyValuePair<int, string> item in dic) {
            cnType.Add(item.Key);
            names.Add(item.Value);
        }
        dropdown.ClearOptions();
        dropdown.AddOptions(names);
        dropdownS.ClearOptions();
        dropdownS.AddOptions(names);
        if (cnType.Count > 0) {
            curCountry = cnType[0];
        }
    }

    //查询注单：needSend 时查 num 国家，否则查下拉框选中的国家
    public void SwitchBetList(int num, bool needSend) {
        // With needSend the caller's country is used and both dropdowns move to it. Otherwise
        // curCountry was already set from the dropdown by Update.
        curCountry = needSend ? num : curCountry;
        int idx = cnType.IndexOf(curCountry);
        if (needSend && idx >= 0) {
            dropdown.value = idx;
            dropdownS.value = idx;
        }
        curTab = 1;
        // Count 0 hides every row while the answer is pending, without reading his.
        ShowItems(0);
        string log = JsonUtility.ToJson(new CS_SUBS_QUERY_LOTTERY_HISTORY {
            cmd = (int)S2C_MSG_CMD.CS_SUBS_QUERY_LOTTERY_HISTORY,
            countryType = curCountry,
            isBetList = true,
        });
        Network.SendDataToNetwork(log, false);
        // Removing before adding leaves exactly one registration, however many queries are sent.
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
    }

    void Update() {
        // Screen preference 1 selects the plain dropdown; any other value selects the S set.
        Dropdown current = PlayerPrefs.GetInt("Screen") == 1 ? dropdown : dropdownS;
        // Setting curCountry before the call is what lets SwitchBetList(0, false) keep the
        // dropdown's country.
        if (cnType.Count > 0 && current.value < cnType.Count && curCountry != cnType[current.value]) {
            curCountry = cnType[current.value];
            SwitchBetList(0, false);
        }
    }

    void OnGetHis(int id, object arg) {
        SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE msg = (SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE)arg;
        // The history event is shared, so responses to queries without isBetList are ignored here.
        if (msg == null || !msg.isBetList) {
            return;
        }
        UIManager.RemovePageByName(UIManager.S_WAITTIPSPAGE_DUOMINO);
        his = msg;
        curTab = 1;
        // For example, 12 items give ceil(2.4) = 3 pages, and 0 items still give 1 page.
        allTab = Math.Max(1, (int)Math.Ceiling(his.lotteryHistoryItems.Count / 5.0f));
        UpdateTab();
    }

    void LastTab() {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (curTab > 1) {
            curTab--;
        }
        UpdateTab();
    }

    void NextTab() {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (curTab < allTab) {
            curTab++;
        }
        UpdateTab();
    }

    void UpdateTab() {
        txtTab.text = curTab + "/" + allTab;
        txtTabS.text = curTab + "/" + allTab;
        // Rows left on the page, capped at 5; with 12 items, page 3 shows min(5, 12 - 10) = 2.
        ShowItems(Math.Min(5, his.lotteryHistoryItems.Count - (curTab - 1) * 5));
    }

    void ShowItems(int num) {
        for (int i = 0; i < obj.Length; i++) {
            // objS is indexed with obj's index, so it must be at least as long as obj.
            bool show = i < num;
            obj[i].SetActive(show);
            objS[i].SetActive(show);
            if (show) {
                // A row maps to its item by (curTab - 1) * 5 + i; for example, page 2, row 0 is
                // item 5.
                lotteryHistoryItem item = his.lotteryHistoryItems[(curTab - 1) * 5 + i];
                obj[i].GetComponent<UIGame40HisTransItem>().InitData(item);
                objS[i].GetComponent<UIGame40HisTransItem>().InitData(item);
            }
        }
    }

    void Close() {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        UIManager.RemovePageByName(UIManager.S_LOTTERY_BETLIST);
    }
}
