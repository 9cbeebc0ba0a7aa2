/*
 * Owns every unit of the education scene, kept in one list per group, and drives them. preloadUnit
 * builds the space unit, disasters, houses and the human grid from mainNode, so mainNode must be
 * set first. update runs every unit, then deletes the ones flagged deleteLater. Humans and coins
 * are reused from stacks when available. Input rectangles and contact checks are forwarded to each
 * unit's skillManager.
 */
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;

public class UnitManager
{
    /// <summary>
    /// Indexed by UnitGroup constants; the constructor fills every slot, so no entry is null.
    /// </summary>
    private ExtendList<Unit>[] _units;

    public ExtendList<Unit>[] units
    {
        get
        {
            return _units;
        }
    }

    /// <summary>
    /// Pool of humans waiting for reuse; createHuman resumes the top one instead of building a new
    /// unit.
    /// </summary>
    public Stack<Human> humanStack { get; private set; }

    public Stack<Coin> coinStack { get; private set; }

    /// <summary>
    /// Cells of a 100-unit grid over the world node, keyed i*1000+j, so column 3, row 7 is key
    /// 3007. Counts are rounded up, so a 1050-wide world gives 11 columns.
    /// </summary>
    public Dictionary<int, List<Unit>> humanAreas;

    public EducationUI.EducationNode mainNode;

    /// <summary>
    /// Raised by every createHuman call; the position overload stops creating once it exceeds
    /// Human.MaxProduceCount.
    /// </summary>
    public int activeHumanCount;

    public UnitManager()
    {
        _units = new ExtendList<Unit>[UnitGroup.Max];
        for (int i = 0; i < UnitGroup.Max; i++)
        {
            _units[i] = new ExtendList<Unit>();
        }
        humanStack = new Stack<Human>();
        coinStack = new Stack<Coin>();
        humanAreas = new Dictionary<int, List<Unit>>();
    }

    public void preloadUnit()
    {
        // Space is created first, so it sits at index 0 of its group, which the space property
        // reads.
        createUnit(UnitGroup.SpaceIndex);

        preloadDisaster();
        preloadHouse();
        preloadHuman();
    }

    private void preloadDisaster()
    {
        var currentDatas = mainNode.mainData.disasterDatas;
        foreach (DisasterData item in currentDatas)
        {
            // The number of copies is the "count" entry's effect value truncated to int, so 2.7
            // gives 2.
            int count = (int)item.values["count"].effect;
            for (int i = 0; i < count; i++)
            {
                createDisaster(item);
            }
        }
    }

    private void preloadHouse()
    {
        // Looks up the event node by the current event id (id 2 gives "eventNode2"), then each
        // house inside it as "houseNode" plus its id.
        GComponent eventNode = (GComponent)mainNode.worldNode.GetChild("eventNode" + mainNode.mainData.currentEventData.id);
        foreach (HouseData item in mainNode.mainData.houseDatas)
        {
            GObject node = eventNode.GetChild("houseNode" + item.id);
            createUnit(UnitGroup.HouseIndex, new Dictionary<string, object>
            {
                { "node", node },
                { "data", item }
            });
        }
    }

    private void preloadHuman()
    {
        preloadHumen();


        float cellSize = 100;
        int cellCountW = Mathf.CeilToInt(mainNode.worldNode.width / cellSize);
        int cellCountH = Mathf.CeilToInt(mainNode.worldNode.height / cellSize);
        for (int i = 0; i < cellCountW; i++)
        {
            for (int j = 0; j < cellCountH; j++)
            {
                humanAreas[i * 1000 + j] = new List<Unit>();
            }
        }
    }

    private void preloadHumen()
    {
        // A stored flag makes this run only while the flag is unset, not on every preload.
        if (Common.BoolFromUserDefaults("preloadHumen"))
        {
            return;
        }
        Common.SetBoolToUserDefaults(true, "preloadHumen");
        int minHumanCount = 30;
        int maxHumanCount = 30;
        int humanCount = IntConvert.toCCRandomIndex(maxHumanCount - minHumanCount) + minHumanCount;

        Vector2 worldNodeSize = mainNode.worldNode.size;

        float preloadHumanBorderWidth = 100;
        // Four strips, each 100 wide, along the top, left, bottom and right of the world, each
        // stored as x, y, width, height in a Vector4.
        Dictionary<int, Vector4> borders = new Dictionary<int, Vector4>();
        {
            float borderLeft = mainNode.x - preloadHumanBorderWidth;
            float borderTop = mainNode.y - preloadHumanBorderWidth;
            float borderRight = mainNode.x + preloadHumanBorderWidth + mainNode.worldNode.width;
            float borderBottom = mainNode.y + preloadHumanBorderWidth + mainNode.worldNode.height;

            borders = new Dictionary<int, Vector4>();
            borders[0] = new Vector4(borderLeft, borderTop, borderRight - borderLeft, preloadHumanBorderWidth);
            borders[1] = new Vector4(borderLeft, borderTop, preloadHumanBorderWidth, borderBottom - borderTop);
            borders[2] = new Vector4(borderLeft, mainNode.worldNode.height, borderRight - borderLeft, preloadHumanBorderWidth);
            borders[3] = new Vector4(mainNode.worldNode.width, borderTop, preloadHumanBorderWidth, borderBottom - borderTop);
        }
        for (int i = 0; i < humanCount; i++)
        {
            // locationPos is a random point inside the world. pos is taken from a randomly chosen
            // border strip and stored in the locus data.
            Vector2 locationPos = new Vector2(FloatConvert.toCCRandom01(worldNodeSize.x), FloatConvert.toCCRandom01(worldNodeSize.y));

            int borderIndex = IntConvert.toCCRandomIndex(borders.Count);
            Vector4 border = borders[borderIndex];
            float x = border.x + FloatConvert.toCCRandom01(border.z);
            float y = border.y + FloatConvert.toCCRandom01(border.w);
            Vector2 pos = new Vector2(x, y);
            HumanLocusData humanLocusData = mainNode.mainData.popHumanLocusData();
            humanLocusData.type = HumanLocusDataType.Postion;
            humanLocusData.prepare = true;
            humanLocusData.pos = pos;
            humanLocusData.speedRate = 1f;
            createHuman(locationPos, humanLocusData);
        }
    }

    public void stop()
    {
        // After stop, mainNode is null, and it must be set again before preloadUnit or
        // createHuman, both of which read it.
        humanStack.Clear();
        coinStack.Clear();

        deleteAllUnits();
        mainNode = null;
    }

    public Unit space { get { return _units[UnitGroup.SpaceIndex][0]; } }
    public Unit[] humen { get { return _units[UnitGroup.HumanIndex].ToArray; } }
    public Unit[] disasters { get { return _units[UnitGroup.DisasterIndex].ToArray; } }
    public Unit[] houses { get { return _units[UnitGroup.HouseIndex].ToArray; } }

    public void update(float dt)
    {
        foreach (ExtendList<Unit> items in _units)
        {
            foreach (Unit item in items.ToArray)
            {
                item.update(dt);
            }
        }
        // Deletion is a second pass after all updates, so a unit flagged during this frame's
        // updates is removed in the same call.
        foreach (ExtendList<Unit> items in _units)
        {
            // Each flagged unit gets deleteNow before RemoveAll drops it; the flag skips RemoveAll
            // when nothing in the group was flagged.
            bool deleteNow = false;
            foreach (Unit item in items.ToArray)
            {
                if (item.deleteLater)
                {
                    item.deleteNow();
                    deleteNow = true;
                }
            }
            if (deleteNow)
            {
                items.RemoveAll(x => x.deleteLater);
            }
        }
    }

    public void deleteAllUnits()
    {
        // Walks groups from the last index to the first, deleting every unit whether flagged or
        // not, then empties the list.
        for (int i = _units.Length - 1; i >= 0; i--)
        {
            ExtendList<Unit> items = _units[i];
            foreach (Unit item in items.ToArray)
            {
                item.deleteNow();
            }
            items.Clear();
        }
    }

    public Unit createUnit(int group, Dictionary<string, object> parameters = null, string className = null)
    {
        // className, when given, overrides the group's default from UnitGroup.ClassNames; the unit
        // is tagged with its group and appended to that group's list.
        Unit unit = Unit.getUnit(mainNode, className ?? UnitGroup.ClassNames[group], parameters);
        unit.group = group;
        _units[group].Add(unit);
        return unit;
    }
    public void createDisaster(DisasterData item)
    {
        createUnit(UnitGroup.DisasterIndex, new Dictionary<string, object>
        {
            { "data", item }
        });
    }
    public void createDisasterByPosition(DisasterData item, Vector2 pos)
    {

        // Counts the existing disasters built from this same data and returns without creating
        // once item.count is reached, so a count of 3 with 3 present adds nothing.
        int count = 0;
        foreach (Unit unit in disasters)
        {
            if (((Disaster)unit).disasterData == item)
            {
                count += 1;
            }
        }
        if (count >= item.count)
        {
            return;
        }
        createUnit(UnitGroup.DisasterIndex, new Dictionary<string, object>
        {
            { "data", item },
            { "pos", pos }
        });
    }

    public void createHuman(Vector2 pos, HumanLocusData locusData, int gender = Human.GenderMan)
    {
        // The check uses >, so creation stops only after the count passes the maximum: with a
        // maximum of 50, a 51st human is still created.
        if (activeHumanCount > Human.MaxProduceCount)
        {
            return;
        }
        // The human data comes from mainData; the locus data is wrapped in its own dictionary
        // under "locus".
        Dictionary<string, object> parameters = new Dictionary<string, object>
        {
            { "data", mainNode.mainData.humanData },
            { "pos", pos },
            { "gender", gender },
            { "locus", new Dictionary<string, object>
                {
                    { "locusData", locusData }
                }
            }
        };
        createHuman(parameters);
    }
    /// <summary>
    /// This overload skips the limit check but still counts the human.
    /// </summary>
    public void createHuman(Dictionary<string, object> parameters)
    {
        activeHumanCount++;
        // A pooled human is resumed with the new parameters; createUnit is called only when the
        // pool is empty.
        if (humanStack.Count == 0)
        {
            createUnit(UnitGroup.HumanIndex, parameters);
        }
        else
        {
            var unit = humanStack.Pop();
            unit.resume(parameters);
        }
    }

    public void createCoin(Vector2 pos, float radius, int coin, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            // Each of the count coins gets its own random offset from pos, built from radius, so
            // several coins spread around one point.
            createCoin(new Dictionary<string, object>
            {
                { "pos", pos+FloatConvert.toCCRandom01(radius)*FloatConvert.toV2(FloatConvert.toCCRandomMINUS11(Mathf.PI)) },
                { "coin", coin }
            });
        }
    }
    public void createCoin(Dictionary<string, object> parameters)
    {
        if (coinStack.Count == 0)
        {
            createUnit(UnitGroup.CoinIndex, parameters);
        }
        else
        {
            var unit = coinStack.Pop();
            unit.resume(parameters);
        }
    }

    /// <summary>
    /// The four input methods pass the touch rectangle to the skillManager of every unit in every
    /// group, in group index order.
    /// </summary>
    public void swipeBegin(Rect box)
    {
        foreach (ExtendList<Unit> items in _units)
        {
            foreach (Unit item in items.ToArray)
            {
                item.skillManager.swipeBegin(box);
            }
        }
    }
    public void swipeMove(Rect box)
    {
        foreach (ExtendList<Unit> items in _units)
        {
            foreach (Unit item in items.ToArray)
            {
                item.skillManager.swipeMove(box);
            }
        }
    }
    public void swipeEnd(Rect box)
    {
        foreach (ExtendList<Unit> items in _units)
        {
            foreach (Unit item in items.ToArray)
            {
                item.skillManager.swipeEnd(box);
            }
        }
    }
    public void clickEnd(Rect box)
    {
        foreach (ExtendList<Unit> items in _units)
        {
            foreach (Unit item in items.ToArray)
            {
                item.skillManager.clickEnd(box);
            }
        }
    }

    /// <summary>
    /// Contact checks cover humans only. The Skill variants pass a disaster with bySkill set to
    /// true, and the Space variants pass no disaster and false. The ray versions use a point and a
    /// direction instead of a box.
    /// </summary>
    public void checkContactByBoxWithDisasterSkill(Rect box, Disaster disaster)
    {
        checkContactByBoxWithDisaster(box, disaster, true);
    }
    public void checkContactByBoxWithDisaster(Rect box, Disaster disaster, bool bySkill)
    {
        foreach (Unit item in humen)
        {
            item.skillManager.checkContactHumanByBox(box, disaster, bySkill);
        }
    }

    public void checkContactByBoxWithSpaceSkill(Rect box)
    {
        foreach (Unit item in humen)
        {
            item.skillManager.checkContactHumanByBox(box, null, false);
        }
    }

    public void checkContactByRayWithDisasterSkill(Vector2 p, Vector2 direction, Disaster disaster)
    {
        checkContactByRayWithDisaster(p, direction, disaster, true);
    }
    public void checkContactByRayWithDisaster(Vector2 p, Vector2 direction, Disaster disaster, bool bySkill)
    {
        foreach (Unit item in humen)
        {
            item.skillManager.checkContactHumanByRay(p, direction, disaster, bySkill);
        }
    }

    public void checkContactByRayWithSpaceSkill(Vector2 p, Vector2 direction)
    {
        foreach (Unit item in humen)
        {
            item.skillManager.checkContactHumanByRay(p, direction, null, false);
        }
    }
}
