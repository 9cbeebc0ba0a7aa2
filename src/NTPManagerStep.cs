/// <summary>
/// Steps of the network time manager.
/// </summary>
public enum NTPManagerStep
{
    StepCheckTime,
}
