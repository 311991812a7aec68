using UnityEngine;

/// <summary>
/// The Bandar Sakong (game 11) room page (UIManager.S_SAKONG_ROOM): the rows are Sakong's; the quick seat button
/// ("TableButton", which the seat page reads for the screen's orientation) opens Sakong's seat page.
/// </summary>
public class UIRoomBanderSaKongPage : UIRoomBanderDaDuPage
{
    protected override void FillRow(GameObject row, ClientProto.FixRoomInfo room, int index)
    {
        row.GetComponent<UIRoomBanderSaKongPageItem>().InitRoom(mGameId, room, index);
    }

    protected override void OnQuickSeatClick()
    {
        SoundManager.GetInstance().PlayEffect(AudioLangKey.BANDERSK_UICLICK);
        UIManager.OpenPage(UIManager.S_SAKONG_SEAT, false).GetComponent<UIBdSKSeatPage>().OpenQuickSeatPage(mGameId);
    }
}
