// Login protocol namespace imported by the game 40 root (UIGame40RootV); none of its types is used yet.
namespace LoginProto {
}
