using System.Collections.Generic;

/// <summary>
/// A game-wide rule run by the RuleManager: start/stop when it is added and removed, startGame and
/// stopGame around the playing phases, and progressUpdate every frame of Progress.
/// </summary>
public class Rule
{
    public RuleManager ruleMgr { get; set; }

    /// <summary>
    /// No rule of the game reads its parameters; they are taken for the subclasses' signature.
    /// </summary>
    public Rule(Dictionary<string, object> parameters)
    {
    }

    public EducationUI.EducationNode mainNode
    {
        get { return ruleMgr.mainNode; }
    }

    public EducationData mainData
    {
        get { return mainNode.mainData; }
    }

    public UnitManager unitMgr
    {
        get { return mainNode.unitMgr; }
    }

    public virtual void start()
    {
    }

    public virtual void stop()
    {
    }

    public virtual void startGame()
    {
    }

    public virtual void progressUpdate(float dt)
    {
    }

    public virtual void stopGame()
    {
    }
}
