// The rooms' stake levels of the room lists (= enumRoomType, iq, GAME_ROOM_TYPE, PointGameRoomType).
public enum RoomType
{
    enRoomType_Smallest = 0,
    enRoomType_Small = 1,
    enRoomType_Medium = 2,
    enRoomType_Large = 3,
    enRoomType_VIP = 4,
}
