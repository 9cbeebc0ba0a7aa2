/// <summary>
/// Animations queued on the popup manager.
/// </summary>
public enum AnimationOption
{
    GuideUnlockSystem,
}
