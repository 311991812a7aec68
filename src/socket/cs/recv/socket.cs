// The socket.cs.recv and socket.cs.send namespaces imported by UIGame6Config (and the game 30 room item); none of
// their types is used.
namespace socket.cs.recv {
}

namespace socket.cs.send {
}
