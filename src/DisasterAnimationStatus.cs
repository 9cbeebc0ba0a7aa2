/// <summary>
/// Phases of a disaster's hold animation (DisasterAnime). Values start at 1, so a new object's zero
/// value is no phase and its first assignment runs the setter.
/// </summary>
public enum DisasterAnimationStatus
{
    Prepare = 1,
    Stay,
    Over,
}
