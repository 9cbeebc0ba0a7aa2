/// <summary>
/// Phases of DisasterSkill2. Values start at 1, so a new object's zero value is no phase and its
/// first assignment runs the setter.
/// </summary>
public enum DisasterSkill2Status
{
    Prepare = 1,
    Stay,
    Over,
}
