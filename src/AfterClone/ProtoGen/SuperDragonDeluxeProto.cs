using System;

namespace SuperDragonDeluxeProto {
[Serializable]
public class GameRecord {
    public int rt;
    public int res;
    public string be;
    public string me;
    public string pe;
    public int gi;
    public int st;
    public long periode;
    public long we;
    public int rn;
    public int tp;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body {
    public int roomId;
    public long periode;
}

[Serializable]
public class CS_SUBS_QUERY_ROOM_HISTROY_DETAIL {
    public int cmd;
    public CS_SUBS_QUERY_ROOM_HISTROY_DETAIL_body body;
}

[Serializable]
public class BaseGameRecord {
    public int st;
    public string[] lb;
    public int bet;
    public int te;
}

}
