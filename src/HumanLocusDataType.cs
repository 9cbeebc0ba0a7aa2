/// <summary>
/// How a person's walk target is given: a position or a heading.
/// </summary>
public enum HumanLocusDataType
{
    Postion,
    Radian,
}
