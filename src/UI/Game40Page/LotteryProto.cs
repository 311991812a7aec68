// Protocol of game 40 (4D lottery).
using System;

namespace LotteryProto {
/// <summary>
/// CMD_CS and CMD_SC are separate enums, so the value 1 in each is a different code.
/// </summary>
public enum CMD_CS {
    CMD_CS_SENDBET_LOTTERY_REQ = 1,
}

public enum CMD_SC {
    CMD_SC_SENDBET_LOTTERY_ACK = 1,
    CMD_SC_ROOM_BACKLOBBY_ACK = 12,
}

/// <summary>
/// Values 3 to 13 are the same numbers that UILotteryGamePage.GetRoomName labels as room types; for
/// example, 7 is SHIO there.
/// </summary>
public enum BetType {
    addShot = 0,
    subShot = 1,
    typeAuto = 2,
    colokJitu = 3,
    colokBebas = 4,
    colokBebas2D = 5,
    colokNaga = 6,
    shio = 7,
    andatenTengahTepi = 8,
    dasar = 9,
    fifty_fifty = 10,
    silangHomo = 11,
    kembangKempis = 12,
    combination = 13,
    durability = 14,
}

/// <summary>
/// There is no zero member, so a videoStatus left at the default 0 matches neither value.
/// </summary>
public enum VideoShowType {
    haveVideo = 1,
    haveImage = 2,
}

/// <summary>
/// These classes hold only public fields on [Serializable] types, which is what Unity's JsonUtility
/// maps. Properties would be skipped.
/// </summary>
[Serializable]
public class roomDisc {
    public int disc_normal;
    public int disc_4d;
    public int disc_3d;
    public int disc_2d;
}

[Serializable]
public class roomOdds {
    public int betType;
    public int odds;
    public int odds_1;
    public int odds_2;
}

[Serializable]
public class specalNumOdds {
    public string specalNum;
    public int odds;
}

[Serializable]
public class specalNumRoomOdds {
    public int betType;
    public specalNumOdds[] detail;
}

[Serializable]
public class oneRoom {
    public int roomType;
    public int minBet;
    public int maxBet;
    public int multiple;
    public roomDisc disc;
    public roomOdds[] odds;
    public specalNumRoomOdds[] specailOdds;
}

[Serializable]
public class oneBet {
    public int countryType;
    public int roomType;
    public int betType;
    public int betType_2;
    public string betNumber;
    public long betJetton;
    public long betActualJetton;
    public int disc;
    public int odds;
    public int odds_1;
    public int odds_2;
}

/// <summary>
/// A send carries an array of bets, while SC_SUBS_SEND_BET holds one isOk, one error and one
/// totalJetton, so the answer has no result for each bet.
/// </summary>
[Serializable]
public class CS_SUBS_SEND_BET {
    public oneBet[] betLists;
}

/// <summary>
/// UILotteryDetailsPage shows totalJetton as the balance.
/// </summary>
[Serializable]
public class SC_SUBS_SEND_BET {
    public int logicSeq;
    public string playerid;
    public bool isOk;
    public string error;
    public long totalJetton;
}

[Serializable]
public class SC_SUBS_GAME_STATUS {
    public int logicSeq;
    public int countryType;
    public string gameUniqueId;
    public string dateStr;
    public bool isPlayModeA;
    public oneRoom[] roomLists;
}

[Serializable]
public class SC_SUBS_REFRESH_BALANCE {
    public int logicSeq;
    public long allPacketJetton;
}

[Serializable]
public class SC_SUBS_ROOM_BACKLOBBY {
    public bool result;
    public string reason;
    public string levelPlayerId;
    public long jetton;
}

[Serializable]
public class oneVeido {
    public int countryType;
    public string countryName;
    public VideoShowType videoStatus;
    public string timeVedioAddress;
    public string[] timeVedioTime;
}

[Serializable]
public class oneCountry {
    public int countryType;
    public string showName;
    public bool betIsOpen;
    public int openLeftSecond;
    public string openShowStr;
    public string notOpenShowStr;
    public string notOpenShowDate;
    public int[] roomTypeList;
}

/// <summary>
/// haveCountryTypes is a separate array from countryList, so the two need not list the same
/// countries.
/// </summary>
[Serializable]
public class SC_SUBS_QUERY_COUNTRYLIST {
    public bool result;
    public string reason;
    public int[] haveCountryTypes;
    public oneCountry[] countryList;
    public oneVeido[] vidioShow;
}

}
