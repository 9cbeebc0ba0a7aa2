/*
 * Moves a disaster each frame along its velocity and steers it toward humans. Inside the space,
 * and when contact space is not ignored, the next position is clamped by the move box and edge
 * hits go to a ReboundObject. Every 0.5 seconds a grid search picks a target human, which a
 * HomingFollowObject chases through the delegate callbacks below. Outside the space the disaster
 * moves unclamped until its position enters the cached move box. Dragging or guiding pauses all of
 * this, and a speed upgrade for this disaster's data reapplies its heading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DisasterLocus : DisasterBase, HomingFollowDelegate, ReboundObjectDelegate
{
    private HomingFollowObject _homingFollowObject;

    private ReboundObject _reboundObject;

    private float _currentDelay;
    private float _delay;

    private Human _targetHuman;
    private Rect _moveBox;

    public override void initialize(Dictionary<string, object> parameters)
    {
        base.initialize(parameters);

        _delay = 0.5f;
        // Starting the timer full makes the first homing update search for a target at once.
        _currentDelay = _delay;
    }

    public override void startWithUnit(Unit unit)
    {
        base.startWithUnit(unit);

        _reboundObject = new ReboundObject();
        _reboundObject.unit = this.unit;
        _reboundObject.listener = this;
        _reboundObject.start();

        // The first heading points at the world centre shifted by
        // FloatConvert.toCCRandomMINUS11(1f) times 100 on each axis.
        var center = mainNode.worldNode.size * 0.5f + new Vector2(FloatConvert.toCCRandomMINUS11(1f), FloatConvert.toCCRandomMINUS11(1f)) * 100;
        disaster.updateVelocity(Vector2Convert.radian(this.unit.node.xy, center, 0));

        _homingFollowObject = new HomingFollowObject();
        _homingFollowObject.listener = this;
        _homingFollowObject.start(new Dictionary<string, object>()
        {
            { "homingInterval",0.1f },
            { "homingAngle",10f }
        });

        // Rect is a struct, so this is a copy taken once; the re-entry test in updateOutside uses
        // the box as it was at start.
        _moveBox = disaster.moveBox.box;

        // Paired with the removal in stop.
        mainData.upgradeDisasterSpeedEvent += upgradeDisasterSpeedEvent;
    }

    public override void update(float dt)
    {
        base.update(dt);

        if (disaster.dragging)
        {
            return;
        }

        if (disaster.isGuiding)
        {
            return;
        }

        updateRebound(dt);
        if (disaster.outsideSpace)
        {
            updateOutside(dt);
        }
        else
        {
            updateHomingLocus(dt);
        }
    }

    public override void stop()
    {
        mainData.upgradeDisasterSpeedEvent -= upgradeDisasterSpeedEvent;

        _homingFollowObject.listener = null;
        _homingFollowObject.stop();
        _homingFollowObject = null;
        _reboundObject.unit = null;
        _reboundObject.listener = null;

        base.stop();
    }

    private void updateRebound(float dt)
    {
        int hitDirect = 0;
        // Predicted position after this frame; getMoveXY may pull it back into the box and report
        // a nonzero hitDirect, which starts a rebound check.
        var p = unit.node.xy + disaster.moveSpeedVector * dt;
        if (!disaster.outsideSpace && !disaster.ignoreContactSpace)
        {
            disaster.moveBox.getMoveXY(ref p, ref hitDirect);
            if (hitDirect != 0)
            {
                _reboundObject.checkContactSpace(hitDirect);
            }
            _reboundObject.update(dt);
        }
        // Written back even outside the space, where no clamping happened.
        unit.node.xy = p;
    }

    private void updateHomingLocus(float dt)
    {
        if (disaster.ignoreHomingFollow)
        {
            return;
        }

        _currentDelay += dt;
        if (_currentDelay >= _delay)
        {
            _currentDelay = 0f;
            getTargetHuman();
        }

        // A target that became disabled is dropped, so homingFollowTargetUnit returns null until
        // the next search.
        if (_targetHuman != null && !_targetHuman.enable)
        {
            _targetHuman = null;
        }

        _homingFollowObject.update(dt);
    }

    private void updateOutside(float dt)
    {
        if (!disaster.outsideSpace)
        {
            return;
        }

        // Only the flag flips here; homing resumes on the next frame through updateHomingLocus.
        if (_moveBox.Contains(unit.node.xy))
        {
            disaster.outsideSpace = false;
        }
    }

    private void upgradeDisasterSpeedEvent(DisasterData data)
    {
        // Events for other disasters' data are ignored.
        if (disasterData == data)
        {
            disaster.updateVelocity(disaster.moveSpeedRadian);
        }
    }

    public Unit homingFollowSourceUnit()
    {
        return unit;
    }

    public float homingFollowSourceUnitRadian()
    {
        return disaster.moveSpeedRadian;
    }

    public Unit homingFollowTargetUnit()
    {
        return _targetHuman;
    }

    public void homingFollowUpdateLinearVelocity(float radian)
    {
        disaster.updateVelocity(radian);
    }

    /// <summary>
    /// Called by the rebound object; the new heading is its reboundTRadian.
    /// </summary>
    public void reboundSucc()
    {
        disaster.updateVelocity(_reboundObject.reboundTRadian);
    }

    public float reboundRadian()
    {
        return disaster.moveSpeedRadian;
    }

    /// <summary>
    /// Searches 100-unit grid cells in square rings around the unit's cell, ring i spanning i cells
    /// each way. It tests the bottom, top, left and right sides in that order and stops at the
    /// first cell holding an enabled human. range is the largest distance to a grid edge, so the
    /// last ring reaches the far edge. Example: a 1000 by 600 world gives 10 by 6 cells. A unit at
    /// (250,130) sits in cell (2,1), k is max(8,3)=8 and k1 is max(5,2)=5, so up to 8 rings are
    /// tried. Corner cells are tested twice.
    /// </summary>
    private void getTargetHuman()
    {
        _targetHuman = null;

        var size = 100f;

        var areaCountX = Mathf.CeilToInt(mainNode.worldNode.width / size);
        var areaCountY = Mathf.CeilToInt(mainNode.worldNode.height / size);

        var csx = Mathf.FloorToInt(unit.node.x / size);
        var csxr = areaCountX - csx;
        var csy = Mathf.FloorToInt(unit.node.y / size);
        var csyr = areaCountY - csy;
        var k = Mathf.Max(csxr, csx + 1);
        var k1 = Mathf.Max(csyr, csy + 1);
        var range = Mathf.Max(k, k1);

        for (int i = 0; i < range; i++)
        {
            var sx = csx - i;
            var ex = csx + i;
            var sy = csy - i;
            var ey = csy + i;

            //下边
            if (sy >= 0)
            {
                // Rows outside the grid are skipped, but x values along a row are not
                // range-checked; each is simply looked up.
                for (int a = sx; a <= ex; a++)
                {
                    if (getTargetHuman(a, sy))
                    {
                        return;
                    }
                }
            }
            //上边
            if (ey < areaCountY)
            {
                for (int a = sx; a <= ex; a++)
                {
                    if (getTargetHuman(a, ey))
                    {
                        return;
                    }
                }
            }
            //左边
            if (sx >= 0)
            {
                for (int a = sy; a <= ey; a++)
                {
                    if (getTargetHuman(sx, a))
                    {
                        return;
                    }
                }
            }
            //右边
            if (ex < areaCountX)
            {
                for (int a = sy; a <= ey; a++)
                {
                    if (getTargetHuman(ex, a))
                    {
                        return;
                    }
                }
            }
        }
    }

    private bool getTargetHuman(int x, int y)
    {
        // Cell (2,1) gives key 2001; a cell is found only if humanAreas is keyed in this same
        // form.
        var key = x * 1000 + y;

        //非空
        List<Unit> area;
        if (!unitMgr.humanAreas.TryGetValue(key, out area))
        {
            return false;
        }

        //没有物体
        if (area.Count == 0)
        {
            return false;
        }

        var all = area.FindAll(u => ((Human)u).enable);
        if (all.Count == 0)
        {
            return false;
        }

        // One enabled human in the cell is chosen by IntConvert.toCCRandomIndex.
        _targetHuman = (Human)all[IntConvert.toCCRandomIndex(all.Count)];

        return true;
    }
}
