/// <summary>
/// The build's scenes; each value is the scene's build index. Gold is only TransitionWindow's
/// default target; no scene of this build has its index.
/// </summary>
public enum SceneName
{
    Start,
    Loading,
    Education,
    Transition,
    Gold,
}
