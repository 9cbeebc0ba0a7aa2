/*
 * A skill with no behaviour beyond SkillInterval; it never reports done.
 */
using FairyGUI;
using UnityEngine;

public class Locus : SkillInterval
{
    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
    }

    public override void update(float dt)
    {
        base.update(dt);
    }

    public override bool isDone()
    {
        return false;
    }
}
