/// <summary>
/// Called once a closed popup window has left the stage.
/// </summary>
public delegate void OnRemovedFromStageEvent();
