/// <summary>
/// Phases of a skeleton collider group (SkeletonPartGroup). Values start at 1, so a new object's
/// zero value is no phase and its first assignment runs the setter.
/// </summary>
public enum SkeletonPartGroupStatus
{
    Prepare = 1,
    Stay,
    Over,
}
