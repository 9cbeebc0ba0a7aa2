/// <summary>
/// Steps of the network time manager.
/// </summary>
public enum NTPMangerStep
{
    StepCheckTime,
}
