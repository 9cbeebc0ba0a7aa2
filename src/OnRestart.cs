/// <summary>
/// Restarts the game after a server error the player confirmed.
/// </summary>
public delegate void OnRestart(ServerErrorCode errorCode);
