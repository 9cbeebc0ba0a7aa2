/*
 * Adds no behaviour of its own: each override only forwards to HouseBase.
 */
using UnityEngine;

public class HouseLocus : HouseBase
{
    public override void initialize(System.Collections.Generic.Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
    }
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
    }
    public override void update(float dt)
    {
        base.update(dt);

    }
    public override void stop()
    {
        base.stop();
    }
}
