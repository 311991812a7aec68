// Text keys of game 40 (4D lottery): each the mID of a row of Resources/Language.txt (LocManager.GetText(KeyName)).
public enum KeyName
{
    KEY_SENDBETTITLE_ = 4000,
    KEY_GAMETYPE_2DFRONT = 4001,
    KEY_GAMETYPE_2DMIDDLE = 4002,
    KEY_GAMETYPE_2DREAR = 4003,
    KEY_GAMETYPE_Big = 4004,
    KEY_GAMETYPE_Small = 4005,
    KEY_GAMETYPE_ODD = 4006,
    KEY_GAMETYPE_Even = 4007,
    KEY_GAMETYPE_GUESS = 4008,
    KEY_GAMETYPE_KEPALA = 4009,
    KEY_GAMETYPE_EKOR = 4010,
    KEY_GAMETYPE_AS = 4009,
    KEY_SHIO_1 = 4020,
    KEY_CNTYPETYPEB = 4040,
}
