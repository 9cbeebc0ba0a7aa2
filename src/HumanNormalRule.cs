/*
 * Every _delay seconds spawns _count humans at normal speed. Each walks from a random point in one
 * edge strip to a random point in a different strip.
 */
using System.Collections.Generic;
using UnityEngine;

public class HumanNormalRule : HumanRule
{
    private float _currentDelay;
    private float _delay;
    private int _count;
    
    public HumanNormalRule(Dictionary<string, object> parameters) : base(parameters)
    {
    }
    
    protected override void updateHuman(float dt)
    {
        _currentDelay += dt;    
        if (_currentDelay < _delay) return;
        // The timer resets to zero rather than subtracting _delay, so any overshoot past the delay
        // is dropped.
        _currentDelay = 0;

        for (var i = 0; i < _count; i++)
        {
            var sp = Vector2.zero;
            var tp = Vector2.zero;
            
            getStartAndTargetXY(out sp, out tp);
            
            var locusData = mainData.popHumanLocusData();
            locusData.type = HumanLocusDataType.Postion;
            locusData.prepare = false;
            locusData.pos = tp;
            locusData.speedRate = 1;

            unitMgr.createHuman(sp, locusData);
        }
    }
    
    protected override void onUpgradeHumanSpeedEvent()
    {
        _delay = 0.5f;
        // Called once from startGame and again on each speed upgrade; a speed of 2.3 gives 3
        // humans every half second.
        _count = Mathf.CeilToInt((float)mainData.humanData.speed);
    }
}
