/// <summary>
/// Base for disaster behaviours: startWithUnit casts the unit to Disaster and caches its data, node
/// object, node and config, so subclasses must call it before touching those properties; isDone
/// always returns false.
/// </summary>
public class DisasterBase : SkillInterval
{
    protected Disaster disaster { get; private set; }
    protected DisasterData disasterData { get; private set; }
    protected DisasterNodeObject disasterNodeObject { get; private set; }
    protected EducationUI.DisasterNode disasterNode { get; private set; }
    protected DisasterConfig disasterConfig { get; private set; }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);
        disaster = (Disaster)this.unit;
        disasterData = disaster.disasterData;
        disasterNodeObject = disaster.nodeObject;
        disasterNode = (EducationUI.DisasterNode)this.unit.node;
        disasterConfig = disasterData.config;
    }

    public override void stop()
    {
        base.stop();
    }

    public override bool isDone()
    {
        return false;
    }

    /// <summary>
    /// 开始移动
    /// </summary>
    protected void startMoveRate()
    {
        // Reapplies the disaster's current heading through updateVelocity; stopMoveRate makes the
        // same call.
        disaster.updateVelocity(disaster.moveSpeedRadian);
    }

    /// <summary>
    /// 结束移动
    /// </summary>
    protected void stopMoveRate()
    {
        disaster.updateVelocity(disaster.moveSpeedRadian);
    }
}
