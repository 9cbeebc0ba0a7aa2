// Stand-in for the maker's game-server WebSocket request/message caches (GameHTTP): nothing is ever sent, so nothing is cached.
namespace GameHTTP
{
    public class WebSocketRequest
    {
        public static void Clear()
        {
        }
    }

    public class WebSocketMessage
    {
        public static void Clear()
        {
        }
    }
}
