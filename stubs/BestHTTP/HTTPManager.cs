// Stand-in for BestHTTP's HTTPManager logger setting (the game's HTTP goes through its own stand-in; only the level is kept).
namespace BestHTTP
{
    public static class HTTPManager
    {
        public static global::BestHTTP.Logger.DefaultLogger Logger { get; } = new global::BestHTTP.Logger.DefaultLogger();
    }
}

namespace BestHTTP.Logger
{
    public enum Loglevels
    {
        All,
        None
    }

    public class DefaultLogger
    {
        public Loglevels Level { get; set; }
    }
}
