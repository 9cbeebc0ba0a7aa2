/// <summary>
/// Root of the game's units and value configs.
/// </summary>
public class NSObject
{
    public const int GenderMan = Gender.Male;
}
