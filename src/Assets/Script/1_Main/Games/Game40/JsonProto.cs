// JSON protocol namespace imported by the game 40 lottery page (UILotteryPage); none of its types is used yet.
namespace JsonProto {
}
