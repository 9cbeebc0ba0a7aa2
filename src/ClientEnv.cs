/// <summary>
/// Server environment a user record belongs to; the name is what GameBaseUserData stores.
/// </summary>
public enum ClientEnv
{
    Pord,
}
