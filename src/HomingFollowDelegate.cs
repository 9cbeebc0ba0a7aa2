/// <summary>
/// What a HomingFollowObject asks of the unit it steers: the chasing unit, its heading, the unit
/// it chases, and a new heading to move along.
/// </summary>
public interface HomingFollowDelegate
{
    Unit homingFollowSourceUnit();
    float homingFollowSourceUnitRadian();
    Unit homingFollowTargetUnit();
    void homingFollowUpdateLinearVelocity(float radian);
}
