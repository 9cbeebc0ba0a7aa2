/*
 * Caches the House unit, its data, node object and node when a behaviour starts, so subclasses can
 * use them. isDone returns false, so this base never reports itself finished.
 */
using UnityEngine;
using EducationUI;
public class HouseBase : SkillInterval
{
    protected House house
    {
        get;
        private set;
    }
    protected HouseData houseData
    {
        get;
        private set;
    }
    protected HouseNodeObject houseNodeObject
    {
        get;
        private set;
    }
    protected HouseNode houseNode
    {
        get;
        private set;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        house = (House)this.unit;
        houseData = house.houseData;
        houseNodeObject = house.nodeObject;
        houseNode = (HouseNode)(this.unit.node);
    }
    public override void stop()
    {
        base.stop();
    }
    public override bool isDone()
    {
        return false;
    }
}
