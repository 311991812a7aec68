namespace Game7
{
    // The three roulette tables; the same numbers as the room types (RouletteProto.enRoomType).
    public enum enTableType
    {
        T24 = 0,
        T36 = 1,
        T50 = 2,
    }

    // How the table is laid out: [0] landscape, [1] portrait (the order of TFData.hengShuTf).
    public enum enSceneStatus
    {
        HorizontalScreen = 0,
        VerticalScreen = 1,
    }

    // The bet index of each outside spot (60-80, as the server's betLists place them); the number spots are 0-59.
    public enum enExternalType
    {
        Begin = 59,
        Red = 60,
        Black = 61,
        Small = 62,
        Big = 63,
        Even = 64,
        Odd = 65,
        TwoToOne1 = 66,
        TwoToOne2 = 67,
        TwoToOne3 = 68,
        BigEven = 69,
        BigOdd = 70,
        SmallEven = 71,
        SmallOdd = 72,
        Head0 = 73,
        Head1 = 74,
        Head2 = 75,
        Head3 = 76,
        Head4 = 77,
        FirstTwelve = 78,
        SecondTwelve = 79,
        ThirdTwelve = 80,
        End = 81,
    }

    // The roulette sounds (SoundManager plays them by name); the ball calls are 11 + (ball - 1).
    public enum LocalSound
    {
        ROULETTE_BG = 0,
        ROULETTE_CLICK2 = 1,
        ROULETTE_TICK = 2,
        ROULETTE_CHIPADDON = 3,
        ROULETTE_BETCONFIRM = 4,
        ROULETTE_PLACEYOURBETS = 5,
        ROULETTE_NOMOREBET = 6,
        ROULETTE_STARTDEALING = 7,
        ROULETTE_LUCKYWIN = 8,
        ROULETTE_BETWIN = 9,
        ROULETTE_BALL_1 = 11, ROULETTE_BALL_2, ROULETTE_BALL_3, ROULETTE_BALL_4, ROULETTE_BALL_5,
        ROULETTE_BALL_6, ROULETTE_BALL_7, ROULETTE_BALL_8, ROULETTE_BALL_9, ROULETTE_BALL_10,
        ROULETTE_BALL_11, ROULETTE_BALL_12, ROULETTE_BALL_13, ROULETTE_BALL_14, ROULETTE_BALL_15,
        ROULETTE_BALL_16, ROULETTE_BALL_17, ROULETTE_BALL_18, ROULETTE_BALL_19, ROULETTE_BALL_20,
        ROULETTE_BALL_21, ROULETTE_BALL_22, ROULETTE_BALL_23, ROULETTE_BALL_24, ROULETTE_BALL_25,
        ROULETTE_BALL_26, ROULETTE_BALL_27, ROULETTE_BALL_28, ROULETTE_BALL_29, ROULETTE_BALL_30,
        ROULETTE_BALL_31, ROULETTE_BALL_32, ROULETTE_BALL_33, ROULETTE_BALL_34, ROULETTE_BALL_35,
        ROULETTE_BALL_36, ROULETTE_BALL_37, ROULETTE_BALL_38, ROULETTE_BALL_39, ROULETTE_BALL_40,
        ROULETTE_BALL_41, ROULETTE_BALL_42, ROULETTE_BALL_43, ROULETTE_BALL_44, ROULETTE_BALL_45,
        ROULETTE_BALL_46, ROULETTE_BALL_47, ROULETTE_BALL_48, ROULETTE_BALL_49, ROULETTE_BALL_50,
    }
}
