/*
 * Shows the player's lottery transaction history five entries per page, mirrored across two
 * parallel sets of rows and controls (the fields without and with the S suffix). ShowPanel or
 * ReqHis opens a waiting page, sends a history query as JSON and subscribes to the history
 * notification. OnGetHis stores the reply, computes the page count and fills the rows through
 * UpdateArr. The previous and next buttons move curTab and refill the rows, and every close button
 * removes the page.
 */
using System;
using ClientProto;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LotteryProto;

public class UIGame40HisTrans : MonoBehaviour {

    /// <summary>
    /// Five row objects per set: UpdateArr indexes 0..4 of obj and objS, and each one must carry a
    /// UIGame40HisTransItem.
    /// </summary>
    [SerializeField] private GameObject[] obj;
    [SerializeField] private Text txtTab;
    [SerializeField] private Button lastBtn;
    [SerializeField] private Button nextBtn;
    [SerializeField] private Button closeBtn;
    [SerializeField] private Button close2Btn;
    [SerializeField] private GameObject[] objS;
    [SerializeField] private Text txtTabS;
    [SerializeField] private Button lastBtnS;
    [SerializeField] private Button nextBtnS;
    [SerializeField] private Button closeBtnS;
    [SerializeField] private Button close2BtnS;
    
    public void ShowPanel()
    {
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        string log = JsonUtility.ToJson(new CS_SUBS_QUERY_LOTTERY_HISTORY
        {
            cmd = (int)S2C_MSG_CMD.CS_SUBS_QUERY_LOTTERY_HISTORY,
            countryType = 0,
            isBetList = false,
        });
        Network.SendDataToNetwork(log, false);
        // Removing before adding keeps a single OnGetHis subscription when the request is sent
        // repeatedly.
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
    }

    private void Start() {
        
    }

    /// <summary>
    /// Called from OnEnable and undone by RemoveEvent in OnDisable, so re-enabling the panel
    /// doesn't stack duplicate click handlers.
    /// </summary>
    void InitEvent()
    {
        lastBtn.onClick.AddListener(LastTab);
        nextBtn.onClick.AddListener(NextTab);
        closeBtn.onClick.AddListener(Colse);
        close2Btn.onClick.AddListener(Colse);
        
        lastBtnS.onClick.AddListener(LastTab);
        nextBtnS.onClick.AddListener(NextTab);
        closeBtnS.onClick.AddListener(Colse);
        close2BtnS.onClick.AddListener(Colse);
    }

    void RemoveEvent()
    {
        lastBtn.onClick.RemoveListener(LastTab);
        nextBtn.onClick.RemoveListener(NextTab);
        closeBtn.onClick.RemoveListener(Colse);
        close2Btn.onClick.RemoveListener(Colse);
        
        lastBtnS.onClick.RemoveListener(LastTab);
        nextBtnS.onClick.RemoveListener(NextTab);
        closeBtnS.onClick.RemoveListener(Colse);
        close2BtnS.onClick.RemoveListener(Colse);
    }

    private void OnDisable() {
        RemoveEvent();
    }

    /// <summary>
    /// The history listener survives enable and disable and is dropped for good only here.
    /// </summary>
    private void OnDestroy() {
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
    }

    private void Colse()
    {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        UIManager.RemovePageByName(UIManager.s_LOTTERY_TRANSCTION_PAGE);
    }

    void OnEnable(){
        InitEvent();
    }

    /// <summary>
    /// Holds the last reply from OnGetHis, and UpdateArr pages through its lotteryHistoryItems.
    /// </summary>
    private SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE his = default(SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE);

    /// <summary>
    /// One-based page index, which LastTab and NextTab keep between 1 and allTab.
    /// </summary>
    private int curTab = 1;

    /// <summary>
    /// Page count set by OnGetHis, e.g. 12 items give ceil(2.4) = 3.
    /// </summary>
    private double allTab = 1;
    
    void LastTab()
    {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        // At page 1 the index stays put, but the label and rows are still refreshed.
        if (curTab > 1)
        {
            curTab--;
        }
        txtTab.text = curTab + "/" + allTab;
        txtTabS.text = curTab + "/" + allTab;
        UpdateArr();
    }

    void NextTab()
    {
        SoundManager.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        if (curTab < allTab)
        {
            curTab++;
        }
        txtTab.text = curTab + "/" + allTab;
        txtTabS.text = curTab + "/" + allTab;
        UpdateArr();
    }

    /// <summary>
    /// Shows up to five rows for curTab in both sets and hides the rest. A full page shows 5 rows,
    /// otherwise count % 5: for 12 items on page 3, 15 &gt; 12 so num = 2, filling items 10 and 11.
    /// With no items num is 0 and every row is hidden.
    /// </summary>
    void UpdateArr()
    {
        int num = 0;
        if (curTab * 5 <= his.lotteryHistoryItems.Count)
        {
            num = 5;
        }
        else
        {
            num = his.lotteryHistoryItems.Count % 5;
        }

        for (int i = 0; i < 5; i++)
        {
            if (i >= num)
            {
                obj[i].SetActive(false);
                objS[i].SetActive(false);
            }
            else
            {
                obj[i].SetActive(true);
                // The item index is (curTab - 1) * 5 + i, e.g. page 2, row 3 gives item 8.
                obj[i].GetComponent<UIGame40HisTransItem>().InitData(his.lotteryHistoryItems[((curTab - 1) * 5) + i]);
                objS[i].SetActive(true);
                objS[i].GetComponent<UIGame40HisTransItem>().InitData(his.lotteryHistoryItems[((curTab - 1) * 5) + i]);
            }
        }
    }

    private void Update() {
        
    }

    void OnGetHis(int id, object arg1)
    {
        his = (SC_SUBS_QUERY_LOTTERY_HISTORY_RESPONSE)arg1;
        // Dividing by 5.0f keeps the fraction, so a partial last page counts as a page.
        allTab = Math.Ceiling(his.lotteryHistoryItems.Count / 5.0f);
        txtTab.text = curTab + "/" + allTab;
        txtTabS.text = curTab + "/" + allTab;
        UpdateArr();
    }

    /// <summary>
    /// Same request and listener setup as ShowPanel.
    /// </summary>
    public void ReqHis()
    {
        UIManager.OpenPage(UIManager.S_WAITTIPSPAGE_DUOMINO, false);
        string log = JsonUtility.ToJson(new CS_SUBS_QUERY_LOTTERY_HISTORY
        {
            cmd = (int)S2C_MSG_CMD.CS_SUBS_QUERY_LOTTERY_HISTORY,
            countryType = 0,
            isBetList = false,
        });
        Network.SendDataToNetwork(log, false);
        GlobalEventNotify.GetInstance().RemoveEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
        GlobalEventNotify.GetInstance().AddEventListener((int)GlobalEventNotify.enNotify.enLotteryNotify_History, OnGetHis);
    }
    
    
}
