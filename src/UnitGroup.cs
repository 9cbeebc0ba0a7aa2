/*
 * Maps group index constants to group class names; Max equals the number of indexes.
 */
using System.Collections.Generic;

public static class UnitGroup
{
    public const int SpaceIndex = 0;
    public const int DisasterIndex = 1;
    public const int HumanIndex = 2;
    public const int HouseIndex = 3;
    public const int CoinIndex = 4;
    public static int Max = 5;

    public static Dictionary<int, string> ClassNames = new Dictionary<int, string> { { SpaceIndex, "Space" }, { HumanIndex, "Human"}, { DisasterIndex, "Disaster" }, { HouseIndex, "House" }, {CoinIndex, "Coin"}};
    
}
