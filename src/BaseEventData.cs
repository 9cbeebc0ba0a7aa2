/// <summary>
/// Shared parts of a world's data; EventData.status holds one of the EventStatus values.
/// </summary>
public class BaseEventData
{
    public static class EventStatus
    {
        public const int EVENT_UNLOCK = global::EventStatus.Unlock;
    }
}
