// The DataType namespace imported by UIRoomSlotMachineItem; none of its types is used.
namespace DataType {
}
