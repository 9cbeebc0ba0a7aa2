/// <summary>
/// Result codes. The notice for a code shows the text of the key "ServerErrorKey" + its number.
/// </summary>
public enum ServerErrorCode
{
    NO_ERROR,
    GOLD_NOT_ENOUGH,
    OBJECT_NOT_ENOUGH,
    ILLEGAL_NAME,
    ADS_NOT_PLAY,
}
