/*
 * Keeps one button per room index, cloning the template under content until that index exists and
 * reusing it on later calls. Each click plays a sound, hides this list and passes the room type to
 * UIGame40Root.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 进入 4D 房间后的玩法列表：每个房间类型一个按钮，点击打开该玩法（UIGame40Root.SetCurrentID）
/// </summary>
public class UILotteryGamePage : MonoBehaviour
{
    //按钮模板，按玩法顺序复制
    [SerializeField]
    private Button roomItem;

    [SerializeField]
    private Transform content;

    private List<Button> rooms = new List<Button>();

    //index 第几个房间，roomType 房间类型，oneAndTwo 是否同时有 4D/3D/2D 与 2D 组合
    public void InitSmallRooms(int index, int roomType, bool oneAndTwo)
    {
        // Calling with index 3 on an empty list creates four buttons. No button is removed here,
        // so GetRoomCount counts every button made so far.
        while (rooms.Count <= index)
        {
            Button item = Instantiate(roomItem.gameObject, content).GetComponent<Button>();
            item.gameObject.SetActive(true);
            rooms.Add(item);
        }
        Button btn = rooms[index];
        btn.transform.Find("Text").GetComponent<Text>().text = GetRoomName(roomType, oneAndTwo);
        // Clearing first stops a reused button from also opening its old room type.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() => OnClickRoom(roomType));
    }

    public int GetRoomCount()
    {
        return rooms.Count;
    }

    private void OnClickRoom(int roomType)
    {
        LMMonoSingleton<SoundManager>.GetInstance().PlayEffect(SoundKey.Lottery_CLICK);
        gameObject.SetActive(false);
        UIGame40Root.GetInstance().SetCurrentID(roomType);
    }

    private string GetRoomName(int roomType, bool oneAndTwo)
    {
        switch (roomType)
        {
            // Types 1 and 2 share one label. Type 0 and any unlisted type fall through to QUICK
            // BET.
            case 1:
            case 2:
                return oneAndTwo ? "4D/3D/2D KOMBINASI" : "4D/3D/2D";
            case 3: return "COLOK JITU";
            case 4: return "COLOK BEBAS";
            case 5: return "COLOK BEBAS 2D";
            case 6: return "COLOK NAGA";
            case 7: return "SHIO";
            case 8: return "TENGAH TEPI";
            case 9: return "DASAR";
            case 10: return "50-50";
            case 11: return "SILANG HOMO";
            case 12: return "KEMBANG KEMPIS";
            case 13: return "KOMBINASI";
        }
        return "QUICK BET";
    }
}
