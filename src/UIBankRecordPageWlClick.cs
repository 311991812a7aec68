/*
 * Handles a click on a record row's button by reading the sibling "time" text, playing the click
 * sound and asking LobbyManager to show the lobby or number-game detail record, depending on the
 * water type stored earlier.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// H5流水详情 领取流水动分 按钮
/// </summary>
sealed class UIBankRecordPageWlClick : MonoBehaviour, IPointerClickHandler
{
    /// <summary>
    /// Set by SetWaterType or InitWaterType; it stays Lobby, the enum default, until one of them is
    /// called.
    /// </summary>
    private eWaterType waterType;

    internal enum eWaterType
    {
        Lobby,
        NumberGame
    }

    internal void SetWaterType(eWaterType type)
    {
        waterType = type;
    }

    internal void InitWaterType(eWaterType type)
    {
        waterType = type;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.pointerEnter != null)
        {
            // Expects the parent to hold a child named "time" that has a Text component.
            var timeText = this.gameObject.transform.parent.Find("time").GetComponent<Text>().text;
            SoundManager.GetInstance().PlayEffect(SoundId.UI_NORMAL_BTN_CLICK);

            // Keeps only the text before the first space, so "a b" becomes "a"; text with no space
            // is kept whole.
            timeText = timeText.Split(' ')[0];
            switch (waterType)
            {
                case eWaterType.Lobby:
                    // lobby
                    LobbyManager.GetInstance().ShowLobbyActivityDetailRecord(LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA, timeText, 1);
                    break;
                case eWaterType.NumberGame:
                    // ng
                    Debug.Log("cur is number game 。。。。 ");
                    LobbyManager.GetInstance().ShowNumberGameActivityDetailRecord(LobbyManager.eLobbyActionId.REFRESH_WEEK_PAGE_GAME_STATUS_DATA_ng, timeText, 1);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Runs the same handling as a real pointer click, so other callers can trigger it.
    /// </summary>
    public void HandleRecordClick(PointerEventData eventData)
    {
        OnPointerClick(eventData);
    }
}
