/// <summary>
/// Phases of an ad prop offer (AdConsume). Values start at 1, so a new object's zero value is no
/// phase and its first assignment runs the setter.
/// </summary>
public enum AdPropUIStatus
{
    Check = 1,
    Prepare,
    StayPrepare,
    Stay,
    Over,
}
