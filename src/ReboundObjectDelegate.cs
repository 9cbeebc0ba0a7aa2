/// <summary>
/// What a ReboundObject asks of the unit it bounces: its current heading, and a call once the
/// reflected heading is ready.
/// </summary>
public interface ReboundObjectDelegate
{
    void reboundSucc();
    float reboundRadian();
}
