/*
 * Shows the history of winning lottery numbers five per page, mirrored across a landscape set and
 * a portrait set (the S-suffixed fields) of controls. A request carrying a country type is sent to
 * the network, and the reply arrives through event 43 in OnSc. OnSc stores the reply, reverses it
 * into dataReverse and draws the first page through UpDatecell. The paging buttons move curTable
 * within 1..allTable and redraw. BindCase fills cnType and both dropdowns, and Update then watches
 * the active dropdown each frame and sends a new query when the chosen country type changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGame40LotteryNumber : MonoBehaviour {
    [SerializeField] Button nextBtn;
    [SerializeField] Button lastBtn;
    [SerializeField] Button cloaseBtn;
    [SerializeField] Text tableTxt;
    [SerializeField] GameObject[] obj;
    [SerializeField] Dropdown dropdown;

    [SerializeField] Button nextBtnS;
    [SerializeField] Button lastBtnS;
    [SerializeField] Button cloaseBtnS;
    [SerializeField] Text tableTxtS;
    [SerializeField] GameObject[] objS;
    [SerializeField] Dropdown dropdownS;

    /// <summary>
    /// Holds the last reply. Its lists length sets the page and row counts, while the rows
    /// themselves read from dataReverse.
    /// </summary>
    ClientProto.SC_WIN_NUMBER_LOTTERY his = new ClientProto.SC_WIN_NUMBER_LOTTERY();
    /// <summary>
    /// curTable counts from 1, and allTable is the number of pages at five entries per page.
    /// </summary>
    int curTable = 1, allTable = 1;

    private int curCountr;
    /// <summary>
    /// Country type keys in the same order as the dropdown options, so a dropdown index picks its
    /// key.
    /// </summary>
    private List<int> cnType = new List<int>();

    bool sendGameInfo;
    List<ClientProto.winNumber_Lottery> dataReverse = new List<ClientProto.winNumber_Lottery>();

    void Start() {
        showIt(false);
    }

    /// <summary>
    /// Resets both page labels and hides the rows before asking for data, so old rows stay hidden
    /// if the reply is empty. With needSend true, both dropdowns are hidden and num is sent as the
    /// country type; otherwise the current selection curCountr is sent.
    /// </summary>
    public void SendGameData(int num = 0, bool needSend = false) {
        Debug.Log("查询中奖号码 信息");
        tableTxt.text = "1/1";
        tableTxtS.text = "1/1";
        showIt(false);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        ClientProto.CS_WIN_NUMBER_LOTTERY ls = new ClientProto.CS_WIN_NUMBER_LOTTERY();
        ls.cmd = (int)S2C_MSG_CMD.CMD_WIN_NUMBER_LOTTERY;
        if (needSend) {
            dropdown.gameObject.SetActive(false);
            dropdownS.gameObject.SetActive(false);
            ls.countryType = num;
        }
        else {
            ls.countryType = curCountr;
        }
        string data = JsonUtility.ToJson(ls);
        Network.SendDataToNetwork(data, false);
        // Removing OnSc before adding it keeps repeated requests from registering the handler more
        // than once.
        GlobalEventNotify.GetInstance().RemoveEventListener(43, OnSc);
        GlobalEventNotify.GetInstance().AddEventListener(43, OnSc);
    }

    /// <summary>
    /// Builds and sends the same request as SendGameData, with the same handling of num and
    /// needSend.
    /// </summary>
    public void SendGameInfoData(int num = 0, bool needSend = false) {
        Debug.Log("查询中奖号码 信息");
        tableTxt.text = "1/1";
        tableTxtS.text = "1/1";
        showIt(false);
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        ClientProto.CS_WIN_NUMBER_LOTTERY ls = new ClientProto.CS_WIN_NUMBER_LOTTERY();
        ls.cmd = (int)S2C_MSG_CMD.CMD_WIN_NUMBER_LOTTERY;
        if (needSend) {
            dropdown.gameObject.SetActive(false);
            dropdownS.gameObject.SetActive(false);
            ls.countryType = num;
        }
        else {
            ls.countryType = curCountr;
        }
        string data = JsonUtility.ToJson(ls);
        Network.SendDataToNetwork(data, false);
        GlobalEventNotify.GetInstance().RemoveEventListener(43, OnSc);
        GlobalEventNotify.GetInstance().AddEventListener(43, OnSc);
    }

    void OnSc(int index, System.Object data) {
        his = (ClientProto.SC_WIN_NUMBER_LOTTERY)data;
        // An empty reply leaves the rows hidden and both labels at 1/1, as SendGameData set them.
        if (his.lists.Length == 0) {
            return;
        }
        // Stores the list back to front, so the last entry of the reply appears first on page 1.
        dataReverse.Clear();
        for (int i = his.lists.Length - 1; i >= 0; i--) {
            dataReverse.Add(his.lists[i]);
        }
        curTable = 1;
        // Rounds up to whole pages: 12 entries give ceil(2.4) = 3 pages.
        allTable = (int)Math.Ceiling(his.lists.Length / 5f);
        tableTxt.text = "1/" + allTable;
        tableTxtS.text = "1/" + allTable;
        UpDatecell();
    }

    private void Update() {
        if (cnType.Count > 0) {
            // A Screen preference of 1 means landscape, so that dropdown is read; any other value
            // reads the portrait one. A request is sent only when the selection maps to a
            // different key, and it uses the updated curCountr.
            if (PlayerPrefs.GetInt("Screen") == 1) {//横屏
                if (curCountr != cnType[dropdown.value]) {
                    curCountr = cnType[dropdown.value];
                    SendGameData(0, false);
                }
            }
            else { //竖屏
                if (curCountr != cnType[dropdownS.value]) {
                    curCountr = cnType[dropdownS.value];
                    SendGameData(0, false);
                }
            }
        }
    }

    private void OnDestroy() {
        GlobalEventNotify.GetInstance().RemoveEventListener(43, OnSc);
    }

    //显示隐藏
    void showIt(bool missIt) {
        // An argument of true shows the rows and false hides them. objS needs at least as many
        // entries as obj.
        for (int i = 0; i < obj.Length; i++) {
            obj[i].gameObject.SetActive(missIt);
            objS[i].gameObject.SetActive(missIt);
        }
    }

    /// <summary>
    /// Listeners are added here and removed in OnDisable, so enabling the page again does not
    /// attach them twice.
    /// </summary>
    void OnEnable() {
        cloaseBtn.onClick.AddListener(CloaseBtn);
        nextBtn.onClick.AddListener(NexPage);
        lastBtn.onClick.AddListener(LastPage);
        //竖版
        cloaseBtnS.onClick.AddListener(CloaseBtn);
        nextBtnS.onClick.AddListener(NexPage);
        lastBtnS.onClick.AddListener(LastPage);
    }
    void OnDisable() {
        cloaseBtn.onClick.RemoveListener(CloaseBtn);
        nextBtn.onClick.RemoveListener(NexPage);
        lastBtn.onClick.RemoveListener(LastPage);

        cloaseBtnS.onClick.RemoveListener(CloaseBtn);
        nextBtnS.onClick.RemoveListener(NexPage);
        lastBtnS.onClick.RemoveListener(LastPage);
    }

    /// <summary>
    /// Stops at page 1, but still relabels and redraws when the page does not change.
    /// </summary>
    void LastPage() {
        if (curTable > 1) {
            curTable--;
        }
        tableTxt.text = curTable + "/" + allTable;
        tableTxtS.text = curTable + "/" + allTable;
        UpDatecell();
    }
    void NexPage() {
        // Stops at the last page, so allTable must already match the stored reply.
        if (curTable < allTable) {
            curTable++;
        }
        tableTxt.text = curTable + "/" + allTable;
        tableTxtS.text = curTable + "/" + allTable;
        UpDatecell();
    }


    void UpDatecell() {
        int i = 0;
        // Rows on this page: five when the page is full, otherwise the remainder. With 12 entries,
        // page 3 gives 15 > 12, so 12 % 5 = 2 rows, dataReverse[10] and [11]. With 10 entries,
        // page 2 is full because 10 <= 10.
        if (curTable * 5 <= his.lists.Length) {
            i = 5;
        }
        else {
            i = his.lists.Length % 5;
        }
        // Always walks five slots, so obj and objS need at least five entries each. Slots past the
        // row count are hidden.
        for (int j = 0; j < 5; j++) {
            if (j >= i) {
                obj[j].SetActive(false);
                objS[j].SetActive(false);
            }
            else {
                obj[j].SetActive(true);
                obj[j].GetComponent<NumberItem>().UpData(dataReverse[(curTable - 1) * 5 + j]);
                objS[j].SetActive(true);
                objS[j].GetComponent<NumberItem>().UpData(dataReverse[(curTable - 1) * 5 + j]);
            }
        }
    }

    void CloaseBtn() {
        UIManager.RemovePageByName(UIManager.s_LOTTERY_NUMBAR_PAGE);
    }

    /// <summary>
    /// Dropdown options come from the dictionary values and cnType from its keys, so index i in
    /// either refers to the same entry. A dictionary that is passed must not be empty. A null
    /// argument changes nothing.
    /// </summary>
    public void BindCase(Dictionary<int, string> dic = null) {
        if (dic != null) {
            List<string> l = new List<string>();
            foreach (var item in dic.Values) {
                l.Add(item);
            }
            foreach (int item in dic.Keys) {
                cnType.Add(item);
            }
            dropdown.ClearOptions();
            dropdown.AddOptions(l);
            dropdownS.ClearOptions();
            dropdownS.AddOptions(l);
            // Setting curCountr to the first key means Update sends a request only once the
            // selected entry maps to a different key.
            curCountr = cnType[0];
        }
    }

    /// <summary>
    /// Binds the dictionary in the same way as BindCase.
    /// </summary>
    public void BindCaseData(Dictionary<int, string> dic = null) {
        if (dic != null) {
            List<string> l = new List<string>();
            foreach (var item in dic.Values) {
                l.Add(item);
            }
            foreach (int item in dic.Keys) {
                cnType.Add(item);
            }
            dropdown.ClearOptions();
            dropdown.AddOptions(l);
            dropdownS.ClearOptions();
            dropdownS.AddOptions(l);
            curCountr = cnType[0];
        }
    }
}
