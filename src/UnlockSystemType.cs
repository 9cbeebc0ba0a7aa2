/// <summary>
/// An unlock system entry is either a system (it has an unlockId) or a parent of systems.
/// </summary>
public enum UnlockSystemType
{
    System,
    Parent,
}
