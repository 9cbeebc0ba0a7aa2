/*
 * Sets up a space unit's bounds and provides positions inside and outside its world. createNode
 * measures the main node and its world node. containsBox pads the node's size by 200 on each side,
 * and three strips of 200 beyond the world's edges are stored for getOutsideXY, which picks a
 * strip at random and then a random point in it. getMoveBox builds and caches, per group, a
 * clamping box that keeps an object of a given size inside the world. createExtraParts starts the
 * configured space skill and stores spaceConfig, which deleteExtraParts clears.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using Spine.Unity;
using Spine;
using DG.Tweening;
using EducationUI;

/// <summary>
/// 空间对象
/// </summary>
public class Space : Unit {
    public SpaceConfig spaceConfig { get; private set; }

    /// <summary>
    /// The node area grown by 2 * 100 on every side; for a node 750 by 1334 it spans x -200 to 950
    /// and y -200 to 1534.
    /// </summary>
    public Rect containsBox;

    /// <summary>
    /// Cached per group by getMoveBox; the first size requested for a group fixes its box.
    /// </summary>
    private Dictionary<int, SpaceMoveBox> _moveBoxes;
    /// <summary>
    /// Strips stored as (x, y, width, height) from which off-world positions are drawn.
    /// </summary>
    private Dictionary<int, Vector4> _outsideBoxes;


    protected override void prepareCreate()
    {
        base.prepareCreate();
        _moveBoxes = new Dictionary<int, SpaceMoveBox>();
        _outsideBoxes = new Dictionary<int, Vector4>();
    }

    protected override void createNode()
    {
        base.createNode();

        node = this.mainNode;
        nodeExist = true;

        Vector2 size = this.mainNode.size;

        float o = 100.0f;
        containsBox = new Rect()
        {
            xMin = 0 - 2.0f * o,
            xMax = size.x + 2.0f * o,
            yMin = 0 - 2.0f * o,
            yMax = size.y + 2.0f * o,
        };

        EducationWorldNode world = this.mainNode.worldNode;
        int gap = 200;

        // The world rectangle widened by gap on each side; a world at (0, 0) sized 1000 by 800
        // gives minX -200, maxX 1200, minY -200 and maxY 1000.
        float minX = world.x - gap;
        float minY = world.y - gap;
        float maxX = world.x + world.actualWidth + gap;
        float maxY = world.y + world.actualHeight + gap;
        // A strip along the minY edge spanning the full widened width. Entries 1 and 2 are
        // full-height strips at the minX and maxX edges, and no strip is made along maxY.
        _outsideBoxes[0] = new Vector4(minX, minY, maxX-minX, gap);
        _outsideBoxes[1] = new Vector4(minX, minY, gap, maxY-minY);
        _outsideBoxes[2] = new Vector4(maxX - gap, minY, gap, maxY-minY);
    }

    protected override void createExtraParts()
    {
        base.createExtraParts();
        // The skill id is read from mainData, and spaceConfig is assigned only after this trigger,
        // so it is still unset while the trigger runs.
        triggerSkillInterval("SpaceSkill"+this.mainData.spaceConfig.skill.id, "Display", false, null, false);
        this.spaceConfig = this.mainData.spaceConfig;
    }

    protected override void deleteExtraParts()
    {
        this.spaceConfig = null;
        base.deleteExtraParts();
    }

    // 获取边缘
    public SpaceMoveBox getMoveBox(int group, Vector2 size)
    {
        SpaceMoveBox box = null;
        // A later call for the same group with a different size returns this cached box unchanged.
        if(_moveBoxes.TryGetValue(group, out box))
        {
            return box;
        }
        box = new SpaceMoveBox();
        // The limits keep the object's centre half its size away from each world edge; a world
        // width of 1000 and size.x of 100 give minX 50 and maxX 950.
        box.minX = size.x * 0.5f;
        box.maxX = this.mainNode.worldNode.width - size.x * 0.5f;
        box.minY = size.y * 0.5f;
        box.maxY = this.mainNode.worldNode.height - size.y * 0.5f;
        box.updateBox();
        _moveBoxes[group] = box;
        return box;
    }

    public Vector2 getOutsideXY()
    {
        // Picks a strip index below the strip count, then offsets into that strip by random
        // amounts drawn from its width and height.
        int index = IntConvert.toCCRandomIndex(_outsideBoxes.Count);
        Vector4 box = _outsideBoxes[index];
        float x = box.x + FloatConvert.toCCRandom01(box.z);
        float y = box.y + FloatConvert.toCCRandom01(box.w);
        return new Vector2(x, y);
    }
}
