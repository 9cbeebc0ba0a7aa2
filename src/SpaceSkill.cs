using UnityEngine;

/// <summary>
/// Base of the space unit's ad skills (SpaceSkill1-4). While it runs it listens to the education
/// data's space-skill events: a trigger starts the attack for the bought duration and a stop ends
/// it. Taps during the attack set _center; the attack then lands around it.
/// </summary>
public class SpaceSkill : SkillInterval
{
    /// <summary>
    /// Where the player last tapped during the attack; zero when no tap has aimed it yet.
    /// </summary>
    protected Vector2 _center;

    /// <summary>
    /// How long the current attack lasts, taken from the trigger.
    /// </summary>
    protected float _duration;

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        mainData.triggerSpaceSkillEvent += triggerSpaceSkillEvent;
        mainData.stopSpaceSkillEvent += stopSpaceSkillEvent;
    }

    public override void stop()
    {
        mainData.triggerSpaceSkillEvent -= triggerSpaceSkillEvent;
        mainData.stopSpaceSkillEvent -= stopSpaceSkillEvent;

        base.stop();
    }

    /// <summary>
    /// The attack runs until the space unit is removed.
    /// </summary>
    public override bool isDone()
    {
        return false;
    }

    public virtual void triggerSpaceSkillEvent(float duration)
    {
    }

    public virtual void stopSpaceSkillEvent()
    {
    }

    /// <summary>
    /// Where the next hit lands, in world node coordinates: within the skill's range around the
    /// tapped centre, or anywhere in the world while nothing is aimed.
    /// </summary>
    protected Vector2 getPosition()
    {
        if (_center == Vector2.zero)
        {
            var world = mainNode.worldNode;
            return new Vector2(FloatConvert.toCCRandom01(world.width), FloatConvert.toCCRandom01(world.height));
        }

        float range = ((Space)unit).spaceConfig.skill.range;
        float distance = FloatConvert.toCCRandom01(range);
        return _center + FloatConvert.toV2(FloatConvert.toCCRandom01(Mathf.PI * 2f)) * distance;
    }
}
