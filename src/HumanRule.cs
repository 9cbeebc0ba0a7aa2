/*
 * Base for rules that spawn humans around the main node. startGame builds four strips just outside
 * the node and runs both upgrade hooks once, so subclasses have their values before the first
 * tick. It keeps the speed hook subscribed until stopGame. Each progressUpdate forwards to
 * updateHuman, and subclasses use getStartAndTargetXY and getXY to pick walk endpoints inside the
 * strips.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;

public class HumanRule : Rule
{
    /// <summary>
    /// Strips as (x, y, width, height), keyed 0 to 3. startGame fills it, so getXY needs startGame
    /// to have run.
    /// </summary>
    protected Dictionary<int, Vector4> _boxes;
    protected virtual float space
    {
        get { return 50; }
    }

    public HumanRule(Dictionary<string, object> parameters) : base(parameters)
    {
    }
    
    public override void startGame()
    {
        base.startGame();

        var left = mainNode.x - space;
        var top = mainNode.y - space;
        var right = mainNode.x + mainNode.actualWidth + space;
        var bottom = mainNode.y + mainNode.actualHeight + space;;
        
        // Each strip is space deep and runs the full padded length, so neighbouring strips overlap
        // at the corners.
        _boxes = new Dictionary<int, Vector4>();
        
        // Boxes 0 to 3 lie just outside the top, left, bottom and right edges.
        _boxes[0] = new Vector4(left, top, right - left, space);
        _boxes[1] = new Vector4(left, top, space, bottom - top);
        _boxes[2] = new Vector4(left, bottom - space, right - left, space);
        _boxes[3] = new Vector4(right - space, top, space, bottom - top);

        onUpgradeHumanSpeedEvent();
        onUpgradeHumanAppearLevelEvent();
        // Only the speed hook is subscribed; the appear-level hook runs just the once above.
        mainData.upgradeHumanSpeedEvent += onUpgradeHumanSpeedEvent;
    }

    public override void progressUpdate(float dt)
    {
        base.progressUpdate(dt);

        updateHuman(dt);
    }

    public override void stopGame()
    {
        mainData.upgradeHumanSpeedEvent -= onUpgradeHumanSpeedEvent;
        base.stopGame();
    }

    protected virtual void updateHuman(float dt)
    {
        
    }

    public virtual void getStartAndTargetXY(out Vector2 sp, out Vector2 tp)
    {
        int startIndex = IntConvert.toCCRandomIndex(4);
        // The target is drawn among the other three strips by skipping over start: with start 2, a
        // draw of 2 gives 3 and a draw of 1 stays 1. After the shift the target can never equal
        // start.
        int targetIndex = IntConvert.toCCRandomIndex(3);
        if (targetIndex >= startIndex)
        {
            targetIndex++;
        }

        sp = getXY(startIndex);
        tp = getXY(targetIndex);
    }
    
    protected Vector2 getXY(int id)
    {
        var v = _boxes[id];
        // A random point inside the strip, offset from its corner by up to its width and height.
        var x = FloatConvert.toCCRandom01(v.z) + v.x;
        var y = FloatConvert.toCCRandom01(v.w) + v.y;
        
        return new Vector2(x, y);
    }
    
    protected virtual void onUpgradeHumanSpeedEvent()
    {
        
    }

    protected virtual void onUpgradeHumanAppearLevelEvent()
    {
        
    }
}
