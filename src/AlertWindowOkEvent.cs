/// <summary>
/// Runs when the player confirms a SimpleAlertWindow.
/// </summary>
public delegate void AlertWindowOkEvent();
