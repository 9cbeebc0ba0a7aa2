/*
 * Runs the disaster's contact checks each frame unless it is being dragged. Humans are checked
 * through unitMgr with the disaster's contact box. Houses are checked through a ContactObject over
 * the house group, whose begin events turn the disaster onto the reported radian. House checks are
 * skipped while the disaster is outside the space, while it ignores contact space, or when its
 * config disables house contact.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisasterContact : DisasterBase
{
    private ContactObject _contactHouseObject;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        _contactHouseObject = new ContactObject();
        // Passing false means no target is skipped for being the disaster itself.
        _contactHouseObject.start(unitMgr.units[UnitGroup.HouseIndex], this.unit, false);
        _contactHouseObject.beginContact += beginContactWithHouse;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (disaster.dragging)
        {
            return;
        }

        updateContactWithHuman(dt);
        updateContactWithHouse(dt);
    }

    private void updateContactWithHuman(float dt)
    {
        unitMgr.checkContactByBoxWithDisaster(disaster.contactBox, disaster, disaster.isSkill);
    }

    private void updateContactWithHouse(float dt)
    {
        //与房子碰撞
        if (disaster.outsideSpace ||
            disaster.ignoreContactSpace ||
            !disasterConfig.contactHouse)
        {
            return;
        }

        _contactHouseObject.update(dt);
    }

    public override void stop()
    {
        // Drops the contact object's set, references and callback.
        _contactHouseObject.stop();
        base.stop();
    }

    private void beginContactWithHouse(float radian)
    {
        disaster.updateVelocity(radian);
    }
}
