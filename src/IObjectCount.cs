/// <summary>
/// Marks a data class that holds a count of some object (ResourceData).
/// </summary>
public interface IObjectCount
{
}
