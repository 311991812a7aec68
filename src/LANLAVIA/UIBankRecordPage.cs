using System;
using UnityEngine;

/// <summary>
/// The turnover record page: today's record of the lobby or the number game; its rows' detail buttons ask by the same kind.
/// </summary>
public class UIBankRecordPage : MonoBehaviour
{
    internal void OpenBankRecordPage(UIBankRecordPageWlClick.eWaterType waterType)
    {
        foreach (UIBankRecordPageWlClick detail in GetComponentsInChildren<UIBankRecordPageWlClick>(true))
        {
            detail.InitWaterType(waterType);
        }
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
}
