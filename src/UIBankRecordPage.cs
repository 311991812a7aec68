using System;
using ClientProto;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The turnover record page: today's record of the lobby or the number game, a row each (the answer notified under its
/// action id, events 40/41); a row's detail button asks for its day by the same kind; the back button closes the page.
/// </summary>
public class UIBankRecordPage : MonoBehaviour
{
    // a row: the texts time, depositWithdraw, amount and status, and its detail button
    [SerializeField]
    private GameObject mItemTemplate;
    [SerializeField]
    private Transform mItemContent;
    [SerializeField]
    private Button mBackButton;

    private UIBankRecordPageWlClick.eWaterType mWaterType;

    void Awake()
    {
        mBackButton.onClick.AddListener(() => UIManager.RemovePageByName(UIManager.S_BANKRECVORD));
    }

    internal void OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType waterType)
    {
        mWaterType = waterType;
        // Both kinds are subscribed whatever the page shows, because each kind answers under its
        // own action id; the listeners are removed only in OnDestroy.
        GlobalEventNotify.GetInstance().AddEventListener((int)LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA, OnDetailRecord);
        GlobalEventNotify.GetInstance().AddEventListener((int)LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng, OnDetailRecord);
        // The local date as year-month-day, the same form a row's detail button sends after
        // cutting its time text at the first space.
        string today = DateTime.Now.ToString("yyyy-MM-dd");
        if (waterType == UIBankRecordPageWlClick.eWaterType.Lobby)
        {
            LobbyManager.GetInstance().ShowLobbyActivityDetailRecord(LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA, today, 1);
        }
        else
        {
            LobbyManager.GetInstance().ShowNumberGameActivityDetailRecord(LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng, today, 1);
        }
    }

    void OnDetailRecord(int eventId, object data)
    {
        // The cast throws InvalidCastException if either event carries anything but
        // SC_CMD_QUERY_DETAIL_RECORD.
        SC_CMD_QUERY_DETAIL_RECORD record = (SC_CMD_QUERY_DETAIL_RECORD)data;
        // Each answer, including one asked for by a row's detail button, replaces every row shown.
        // Destroy takes effect at the end of the frame.
        for (int i = mItemContent.childCount - 1; i >= 0; i--)
        {
            Destroy(mItemContent.GetChild(i).gameObject);
        }
        foreach (bankTransInfo trans in record.body.trans)
        {
            GameObject row = Instantiate(mItemTemplate, mItemContent);
            // The clone is activated because the template can stay inactive.
            row.SetActive(true);
            row.transform.Find("time").GetComponent<Text>().text = trans.time;
            row.transform.Find("depositWithdraw").GetComponent<Text>().text = trans.ket;
            row.transform.Find("amount").GetComponent<Text>().text = trans.nominal;
            row.transform.Find("status").GetComponent<Text>().text = trans.status;
            // Passing true finds the button even when it is inactive. The row asks with the page's
            // kind, so its answer arrives on an event this page listens to.
            row.GetComponentInChildren<UIBankRecordPageWlClick>(true).InitWaterType(mWaterType);
        }
    }

    void OnDestroy()
    {
        if (GlobalEventNotify.GetInstanceWithoutCreate() != null)
        {
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA, OnDetailRecord);
            GlobalEventNotify.GetInstanceWithoutCreate().RemoveEventListener((int)LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng, OnDetailRecord);
        }
    }
}
