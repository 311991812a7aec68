// The GameCommon namespace imported by UIGame6ResultControl; none of its types is used.
namespace GameCommon {
}
