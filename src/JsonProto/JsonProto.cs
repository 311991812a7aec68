// JSON protocol namespace imported by the game 40 lottery page (UILotteryPage); none of its types is used yet.
namespace JsonProto {
}

// The live-video plugin's namespace, imported by the same page; the page plays the draw through UILotteryLiveStream.
namespace LiveEmbed {
}
