/*
 * Caches a Human unit's data, node object and node in startWithUnit for subclasses; they are null
 * before that call, and isDone returning false keeps the skill running until stop.
 */
using FairyGUI;
using UnityEngine;

public class HumanBase : SkillInterval
{
    protected Human human { get; private set; }

    protected HumanData humanData { get; private set; }

    protected HumanNodeObject humanNodeObject { get; private set; }

    protected GComponent humanNode { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        human = (Human)this.unit;
        humanData = human.humanData;
        humanNodeObject = human.nodeObject;
        humanNode = this.unit.node;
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
