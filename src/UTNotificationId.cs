/// <summary>
/// Holds notification id constants; Login is 1.
/// </summary>
public class UTNotificationId
{
	public const int Login = 1;
}
