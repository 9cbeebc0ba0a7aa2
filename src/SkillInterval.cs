using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every unit skill. A SkillManager creates the skill by class name, calls initialize with
/// the trigger parameters, then startWithUnit, and afterwards forwards the frame update and the
/// player's input to it until the skill is stopped.
/// </summary>
public class SkillInterval
{
    /// <summary>
    /// The unit the skill runs on; set by startWithUnit and cleared by stop.
    /// </summary>
    public Unit unit { get; private set; }

    public UnitManager unitMgr
    {
        get { return unit.unitMgr; }
    }

    public EducationUI.EducationNode mainNode
    {
        get { return unit.mainNode; }
    }

    public EducationData mainData
    {
        get { return unit.mainData; }
    }

    /// <summary>
    /// Runs before startWithUnit, so an override may read parameters but not the unit.
    /// </summary>
    public virtual void initialize(Dictionary<string, object> parameters)
    {
    }

    public virtual void startWithUnit(Unit unit)
    {
        this.unit = unit;
    }

    public virtual void update(float dt)
    {
    }

    public virtual void stop()
    {
        unit = null;
    }

    /// <summary>
    /// A skill that reports done is stopped and dropped by its manager after the frame's update.
    /// </summary>
    public virtual bool isDone()
    {
        return true;
    }

    /// <summary>
    /// Called instead of a restart when the same skill is triggered again with needReset.
    /// </summary>
    public virtual void resetElapsed(Dictionary<string, object> parameters)
    {
    }

    public virtual void clickEnd(Rect box)
    {
    }

    public virtual void swipeBegin(Rect box)
    {
    }

    public virtual void swipeMove(Rect box)
    {
    }

    public virtual void swipeEnd(Rect box)
    {
    }

    public virtual void dragEnd()
    {
    }

    public virtual void onClick()
    {
    }

    public virtual void showTipsStatus()
    {
    }

    public virtual void checkContactHumanByBox(Rect box, Disaster disaster, bool bySkill)
    {
    }

    public virtual void checkContactHumanByRay(Vector2 p, Vector2 direction, Disaster disaster, bool bySkill)
    {
    }
}
