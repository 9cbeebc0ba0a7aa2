/*
 * Hooks touchBegin to the FairyGUI stage's touch-begin event in startGame and removes it in
 * stopGame, so the handler only listens while a game runs.
 */
using FairyGUI;
using System.Collections.Generic;

public class TouchRule : Rule
{
    public TouchRule(Dictionary<string, object> parameters) : base(parameters)
    {
    }
    
    public override void startGame()
    {
        base.startGame();
        
        Stage.inst.onTouchBegin.Add(touchBegin);
    }

    void touchBegin()
    {
    }
    
    public override void progressUpdate(float dt)
    {
        base.progressUpdate(dt);

    }
    
    public override void stopGame()
    {
        // Removes the hook before base.stopGame; passing the same method matches the delegate
        // registered in startGame.
        Stage.inst.onTouchBegin.Remove(touchBegin);
        base.stopGame();
    }
}
