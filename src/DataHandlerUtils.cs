/// <summary>
/// Holds a global prefix string, empty until something assigns it.
/// </summary>
public static class DataHandlerUtils
{
    public static string ExtraPrefix = string.Empty;
}
