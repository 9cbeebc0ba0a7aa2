/// <summary>
/// Phases of DisasterSkill4. Values start at 1, so a new object's zero value is no phase and its
/// first assignment runs the setter.
/// </summary>
public enum DisasterSkill4Status
{
    Prepare = 1,
    Stay,
    Over,
}
