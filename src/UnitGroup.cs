using System.Collections.Generic;

public static class UnitGroup
{
    public const int Space = 0;
    public const int Disaster = 1;
    public const int Human = 2;
    public const int House = 3;
    public const int Coin = 4;
    /// <summary>
    /// Max is one past the highest group id and is not const, unlike the ids.
    /// </summary>
    public static int Max = 5;

    public static Dictionary<int, string> ClassNames = new Dictionary<int, string> { { Space, "Space" }, { Human, "Human"}, { Disaster, "Disaster" }, { House, "House" }, {Coin, "Coin"}};
    
}
