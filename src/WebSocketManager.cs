using System;
using GameHTTP;

/// <summary>
/// The game server's socket connection. There is no server here, so no connection is opened: the
/// events stay registered and never fire, and Clean only drops the pending requests and messages.
/// </summary>
public sealed class WebSocketManager : SingletonData<WebSocketManager>
{
    /// <summary>
    /// Gives the user id the connection identifies itself with.
    /// </summary>
    public event Func<string> GetUserIdEvent;

    public event Action<string, ServerErrorCode, ErrorPopupType, bool, OnRestart> ResponseErrorEvent;

    public event Action ConnectFailEvent;

    protected override void OnInit()
    {
    }

    public void Clean()
    {
        WebSocketRequest.Clear();
        WebSocketMessage.Clear();
    }
}
