// Protocol of game 13 (Sic Bo).
using System;

namespace SICBOProto {
[Serializable]
public class historyBall {
    public int ball;
    public int row;
    public int column;
}

}
