/// <summary>
/// Phases of a group spawner (HumanAppearRuleObject). Values start at 1, so a new object's zero
/// value is no phase and its first assignment runs the setter.
/// </summary>
public enum HumanAppearRuleStatus
{
    Prepare = 1,
    PrepareStay,
    Stay,
}
