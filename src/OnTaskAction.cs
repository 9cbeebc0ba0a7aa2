/// <summary>
/// Raised when an event task starts, stops or completes.
/// </summary>
public delegate void OnTaskAction(EventTaskData data);
