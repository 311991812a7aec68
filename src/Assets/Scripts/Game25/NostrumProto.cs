// Protocol of game 25 (Nostrum slots).
using System;

namespace NostrumProto {
[Serializable]
public class GameOddsUnit {
    public int type;
    public int odds;
}

}
