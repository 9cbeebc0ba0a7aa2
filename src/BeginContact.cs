/// <summary>
/// Raised by ContactObject when a target starts to overlap; radian is the heading to take.
/// </summary>
public delegate void BeginContact(float radian);
