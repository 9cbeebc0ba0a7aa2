/*
 * Tests the core play through the game's own spawn, create and contact calls, with real touches
 * sent through Stage and simulated frames stepped by GameRun and GameHost. Start boots the game,
 * finishes the guides, closes every window and spends all the gold. Helpers place people, create
 * disasters from this world's data or another world's JSON, and read animation names and hit
 * tests. Steering is a fake listener that records what HomingFollowObject and ReboundObject ask
 * and tell. Tests that add disasters, move the main node or change DisasterSkill1's statics undo
 * this in finally blocks, so later tests in the process start from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EducationUI;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// J5-J8, the core play: houses make people on a tap and on their timer, disasters hunt them for
/// gold and experience, disasters fire their skills on a tap and on their interval, and a swipe
/// across the world reaches the people and the swipe hint.
/// </summary>
public class CorePlayTests
{
    /// <summary>
    /// Both properties are read again on every use, so they follow the current boot.
    /// </summary>
    static EducationNode Main { get { return EducationNode.Instance; } }
    static UnitManager Units { get { return EducationNode.Instance.unitMgr; } }

    /// <summary>
    /// The booted game with no guide running, a level-up window that the earnings brought up
    /// closed by its own button and any other window left open closed, so no guide mask or window
    /// takes the touches; the balance is spent, so the few gold of a kill show in it.
    /// </summary>
    static void Start()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        // The click's result is not asserted, so Start also works when no level-up window is open.
        GameHost.Click("LevelUpRewardMainNode/adapterNode/closeButton1");
        GameRun.Seconds(0.5f);
        // ToArray takes a copy first, so hiding a window, which may change GRoot's children, does
        // not alter the list being walked.
        foreach (Window window in GRoot.inst.GetChildren().OfType<Window>().ToArray())
            window.Hide();
        GameRun.Seconds(0.5f);
        // Spends the whole balance, leaving 0, so even a kill's few gold raise it.
        Main.mainData.costGold(Main.mainData.getRealGold);
    }

    static void Touch(Vector2 p)
    {
        // A tap is a begin and an end at the same point, with no frame stepped between them.
        Stage.inst.TouchBegin(p.x, p.y);
        Stage.inst.TouchEnd(p.x, p.y);
    }

    /// <summary>A person made at a world point by the game's own spawn call; speedRate 0 keeps them standing there.</summary>
    static Human Place(Vector2 pos, bool prepare = false, float speedRate = 0)
    {
        // popHumanLocusData gives the game's own path data, which is then set to Radian with the
        // given prepare and speed.
        HumanLocusData locus = Main.mainData.popHumanLocusData();
        locus.type = HumanLocusDataType.Radian;
        locus.prepare = prepare;
        locus.speedRate = speedRate;
        // People come from a reuse pool, so the new one is found as the first enabled person
        // missing from this snapshot. First throws if createHuman enabled nobody.
        List<Unit> before = Units.humen.Where(h => ((Human)h).enable).ToList();
        Units.createHuman(pos, locus);
        return (Human)Units.humen.First(h => ((Human)h).enable && !before.Contains(h));
    }

    /// <summary>A person still waiting to walk: only a new one starts so, so the reuse pool is emptied first.</summary>
    static Human PlaceWaiting(Vector2 pos)
    {
        // Each walker placed at (540, 960) is expected to take one person from humanStack. When
        // the stack is empty, the next Place makes a new person.
        while (Units.humanStack.Count > 0)
            Place(new Vector2(540, 960), false, 1);
        return Place(pos, true);
    }

    static string Clip(Human h)
    {
        // The name of aniStatus's current page, for example one ending in "hold", "run" or "dead".
        return h.node.GetController("aniStatus").selectedPage;
    }

    static Disaster FirstDisaster(int id = 1)
    {
        // Throws if no disaster has that id.
        return (Disaster)Units.disasters.First(d => ((Disaster)d).disasterData.id == id);
    }

    /// <summary>The disaster node is anchored at its pivot, its centre.</summary>
    static Vector2 Centre(Disaster d)
    {
        return d.node.LocalToGlobal(Vector2.zero);
    }

    /// <summary>True when a touch at the disaster's centre lands on it rather than on the UI over it.</summary>
    static bool TouchReaches(Disaster d)
    {
        Vector2 c = Centre(d);
        // Walks up from whatever the touch would hit. For example, an image inside the disaster
        // climbs to its node and gives true, while a UI button over it climbs past the root to
        // null and gives false.
        GObject hit = Stage.inst.HitTest(c.x, c.y);
        while (hit != null && hit != d.node)
            hit = hit.parent;
        return hit != null;
    }

    static Vector2 Mid(Rect r)
    {
        // For example, a rect at (10, 20) of size 100×40 gives (60, 40).
        return r.position + r.size / 2;
    }

    static double Heading(Vector2 v)
    {
        // Radians from -π to π.
        return Math.Atan2(v.y, v.x);
    }

    static string Animation(Disaster d)
    {
        // Null when track 0 has no current entry.
        return d.sa.AnimationState.GetCurrent(0)?.Animation.Name;
    }

    /// <summary>A disaster of any world, made by the game's own create call at a world point.</summary>
    static Disaster Create(DisasterData data, Vector2 at)
    {
        // createUnit takes the data and position as "data" and "pos" entries.
        return (Disaster)Units.createUnit(UnitGroup.DisasterIndex, new Dictionary<string, object> { { "data", data }, { "pos", at } });
    }

    /// <summary>Fresh data of a disaster from another world's config, as that world's handler makes it.</summary>
    static DisasterData WorldDisaster(string world, int id)
    {
        // Reads that world's disaster.json and configures new data from the "property" entry whose
        // id matches; First throws if none does.
        var root = JsonParse.DeserializeObject<Dictionary<string, object>>(FileUtils.Instance.LoadFromFile<TextAsset>(world + "/disaster.json").text);
        var config = new DisasterConfig();
        config.initialize(root.listValue("property").Select(p => p.toDictionary()).First(p => p["id"].toInt() == id));
        var data = new DisasterData();
        data.reloadDataByConfig(config);
        return data;
    }

    static void Remove(Disaster disaster)
    {
        // The flag marks the disaster for removal, and one frame lets the unit manager act on it.
        disaster.deleteLater = true;
        GameHost.Step(GameRun.Dt);
    }

    /// <summary>
    /// heading answers both the source radian and the rebound radian. turnedTo keeps the last
    /// radian the homing sets, and rebounds counts successful rebounds.
    /// </summary>
    class Steering : HomingFollowDelegate, ReboundObjectDelegate
    {
        public Unit source, target;
        public float heading, turnedTo;
        public int rebounds;
        public Unit homingFollowSourceUnit() { return source; }
        public float homingFollowSourceUnitRadian() { return heading; }
        public Unit homingFollowTargetUnit() { return target; }
        public void homingFollowUpdateLinearVelocity(float radian) { turnedTo = radian; }
        public void reboundSucc() { rebounds++; }
        public float reboundRadian() { return heading; }
    }

    [Fact]
    public void J5_TapOnAHouseSpawnsItsPeopleAndUnlockedHousesAlsoProduceOnTheirTimer()
    {
        Start();
        House house = (House)Units.houses.First(h => ((House)h).houseData.status == 3);
        HouseNode node = (HouseNode)house.node;
        // The hole's point converted into humanNode's coordinates, so it can be compared exactly
        // with people's xy.
        Vector2 hole = node.topHoleNode.parent.TransformPoint(node.topHoleNode.xy, Main.worldNode.humanNode);
        Func<int> atHole = () => Units.humen.Count(h => ((Human)h).enable && h.node.xy == hole);
        GameRun.Seconds(0.3f);

        // A tap on the house's centre puts at least produce.count people at the hole in that same
        // frame and hides the tap hint.
        Touch(node.LocalToGlobal(node.size / 2));
        Assert.True(atHole() >= house.houseData.config.produce.count);
        Assert.False(Main.worldNode.tapTipsNode.visible);

        // Over 6 s without a touch, at least one frame has someone at the hole; the house's timer
        // made them.
        int spawnFrames = 0;
        for (float t = 0; t < 6; t += GameRun.Dt)
        {
            GameHost.Step(GameRun.Dt);
            if (atHole() > 0)
                spawnFrames++;
        }
        Assert.True(spawnFrames >= 1);
        // The tap hint is back only while userLevel is 5 or less.
        Assert.Equal(Main.mainData.userData.userLevel <= 5, Main.worldNode.tapTipsNode.visible);
    }

    [Fact]
    public void J6_DisastersHuntPeopleForGoldAndExperienceThatTheTopBarCountsUp()
    {
        Start();
        EducationData data = Main.mainData;
        GTextField label = (GTextField)GRoot.inst.FindByPath("EducationAdapterNode/mainNode/topNode/goldNode/countLabel");
        double gold = data.getRealGold;
        double exp = data.userData.exp;
        int level = data.userData.userLevel;

        // Allows up to 300 s of game time for a kill to raise the gold.
        Assert.True(GameRun.Until(() => data.getRealGold > gold, 300));
        double earned = data.getRealGold;
        string shown = label.text;
        Assert.True(data.userData.exp > exp || data.userData.userLevel > level);
        // A GoldDropNode appears under the top node within 2 s.
        Assert.True(GameRun.Until(() => Main.topNode.GetChildren().Any(c => c is GoldDropNode), 2));
        // Within 3 s the total reaches the new balance and the label's text changes.
        Assert.True(GameRun.Until(() => data.getTotalGold >= earned && label.text != shown, 3));
    }

    [Theory]
    [InlineData(0f, false, true)]
    [InlineData(1f, false, false)]
    [InlineData(0f, true, false)]
    public void ABoxKillsAWalkingPersonItOverlapsButNotOneItOnlyTouchesNorOneStillWaiting(float shift, bool waiting, bool killed)
    {
        Start();
        // Each case gets its own y: -500 for shift 0 and -510 for shift 1.
        Vector2 outside = new Vector2(-500, -500 - 10 * shift);
        Human person = waiting ? PlaceWaiting(outside) : Place(outside);
        Rect box = person.contactBox;
        // A shift of 1 moves the box right by its own width, so it only shares an edge with the
        // person. For example, x 0 with width 40 becomes x 40.
        box.x += shift * box.width;

        // false means the contact is not by skill.
        Units.checkContactByBoxWithDisaster(box, FirstDisaster(), false);
        Assert.Equal(killed, Clip(person).EndsWith("dead"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AKillPaysHumanOutputTimesTheMultipliersAndTheDisastersOutputWhenBySkill(bool bySkill)
    {
        Start();
        EducationData data = Main.mainData;
        Disaster disaster = FirstDisaster();
        // Both outputs are raised one step, so the formula is checked beyond their base values;
        // the finally block takes each step back.
        data.upgradeHumanOutput();
        data.upgradeDisasterOutput(disaster.disasterData);
        try
        {
            Human person = Place(new Vector2(-500, -700));
            // For example, output 2, multipleOutput 1, disasterOutputAddition 1.5 and disaster
            // output 3 give 9 by skill and 3 otherwise.
            double expected = data.humanData.output * data.multipleOutput * data.disasterOutputAddition
                * (bySkill ? disaster.disasterData.output : 1);
            double exp = 0;
            // Sums every experience change the kill reports.
            OnExpChange onExp = added => exp += added;
            data.expChangeEvent += onExp;
            double gold = data.getRealGold;

            Units.checkContactByBoxWithDisaster(person.contactBox, disaster, bySkill);
            data.expChangeEvent -= onExp;

            // Compared to 4 decimal places.
            Assert.Equal(expected, data.getRealGold - gold, 4);
            Assert.Equal(data.getGoldExp(expected), exp, 4);
            // The death clip shows how the person was killed.
            Assert.EndsWith(bySkill ? "skilldead" : "maledead", Clip(person));
        }
        finally
        {
            data.customUpgradeHumanOutput(-1);
            data.upgradeDisasterOutput(disaster.disasterData, -1);
        }
    }

    [Fact]
    public void J7_TapOnADisasterFiresItsSkillAndTheSkillAlsoFiresOnItsInterval()
    {
        Start();
        Disaster disaster = FirstDisaster();
        // Waits up to 30 s for a moment when the disaster is idle and a touch at its centre would
        // reach it.
        Assert.True(GameRun.Until(() => !disaster.isSkill && TouchReaches(disaster), 30));

        // The touch starts the skill at once, with no frame stepped.
        Touch(Centre(disaster));
        Assert.True(disaster.isSkill);

        Assert.True(GameRun.Until(() => !disaster.isSkill, 10));
        // Without a touch, the skill fires again within its interval plus 1 s.
        Assert.True(GameRun.Until(() => disaster.isSkill, disaster.disasterData.skillTriggerInterval + 1));
    }

    [Fact]
    public void Skill1StandsStillToAppearThenChargesTheNearestHouseForItsDurationKillingBySkillThenHoldsAgain()
    {
        Start();
        Disaster disaster = FirstDisaster();
        Dictionary<string, string> names = DisasterNodeObject.SaAnimationKeys[1];
        // onClick below starts the skill directly, so the check begins from the plain hold
        // animation.
        Assert.True(GameRun.Until(() => !disaster.isSkill && Animation(disaster) == names["hold"], 15));

        disaster.skillManager.onClick();
        Assert.Equal(names["appearSkill"], Animation(disaster));
        // One frame after the person is placed at the box's centre, the disaster has not moved,
        // yet the person is dead by skill.
        Human person = Place(Mid(disaster.contactBox));
        GameHost.Step(GameRun.Dt);
        Assert.Equal(Vector2.zero, disaster.moveSpeedVector);
        Assert.EndsWith("skilldead", Clip(person));

        // The appear animation lasts less than 2 s and gives way to holdSkill.
        Assert.True(GameRun.Until(() => Animation(disaster) != names["appearSkill"], 2));
        Assert.Equal(names["holdSkill"], Animation(disaster));
        // The nearest house with status 3, whose hole the charge must aim at.
        HouseNode house = (HouseNode)Units.houses.Cast<House>().Where(h => h.houseData.status == 3)
            .OrderBy(h => Vector2.Distance(disaster.node.xy, h.node.xy)).First().node;
        Vector2 hole = house.topHoleNode.parent.TransformPoint(house.topHoleNode.xy, disaster.node.parent);
        // IEEERemainder folds the difference of the headings into -π..π, so 3.14 against -3.14
        // gives about -0.003, within 0.01.
        Assert.InRange(Math.IEEERemainder(Heading(disaster.moveSpeedVector) - Heading(hole - disaster.node.xy), 2 * Math.PI), -0.01, 0.01);

        // Counts the time spent in the skill, up to 10 s; it must match the configured duration
        // within 0.1 s.
        float stay = 0;
        while (disaster.isSkill && stay < 10)
        {
            GameHost.Step(GameRun.Dt);
            stay += GameRun.Dt;
        }
        Assert.InRange(stay, disaster.disasterData.skillConfig.duration - 0.1f, disaster.disasterData.skillConfig.duration + 0.1f);
        Assert.Equal(names["hold"], Animation(disaster));
        // Once the skill ends, homing follow is no longer ignored.
        Assert.False(disaster.ignoreHomingFollow);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    public void TheOtherMainWorldSkillsRunToTheirEndKillingPeopleTheyTouchAndThenFireAgain(int id)
    {
        Start();
        Disaster disaster = Create(Main.mainData.disasterDatas.First(d => d.id == id), new Vector2(440, 900));
        string hold = DisasterNodeObject.SaAnimationKeys[id]["hold"];
        // The disaster node's children minus the disasters are the extra nodes the skill puts
        // there; for id 2, the skill runs while any exist.
        Func<int> copies = () => Main.worldNode.disasterNode.numChildren - Units.disasters.Length;
        Func<bool> running = () => id == 2 ? copies() > 0 : disaster.isSkill || Animation(disaster) != hold;
        try
        {
            // Waits for an idle start, then onClick plus one frame must set the skill running.
            Assert.True(GameRun.Until(() => !running(), 15));
            disaster.skillManager.onClick();
            GameHost.Step(GameRun.Dt);
            Assert.True(running());

            Vector2 centre = Mid(disaster.contactBox);
            if (id == 2)
            {
                // The copy is the first child that is no disaster's node; its centre is its
                // top-left plus half its size.
                GObject copy = Main.worldNode.disasterNode.GetChildren().First(c => !Units.disasters.Any(d => d.node == c));
                centre = copy.xy + copy.size / 2;
            }
            // One person at the centre and 12 more on a circle of radius 250, one every 30°; for
            // example, i = 3 lands at centre + (0, 250).
            List<Human> people = new List<Human> { Place(centre) };
            for (int i = 0; i < 12; i++)
                people.Add(Place(centre + 250 * new Vector2(Mathf.Cos(i * Mathf.PI / 6), Mathf.Sin(i * Mathf.PI / 6))));

            bool killedBySkill = false;
            Assert.True(GameRun.Until(() =>
            {
                // The |= keeps the flag true once any person died by skill.
                killedBySkill |= people.Any(p => Clip(p).EndsWith("skilldead"));
                return !running();
            }, 10));
            Assert.True(killedBySkill);

            // Clicks every frame until the skill runs again, within 3 s.
            Assert.True(GameRun.Until(() => { disaster.skillManager.onClick(); return running(); }, 3));
            Assert.True(GameRun.Until(() => !running(), 10));
        }
        finally
        {
            // The created disaster is removed even when an assert fails.
            Remove(disaster);
        }
    }

    [Fact]
    public void DraggingADisasterMovesItAndHoldsItsHuntUntilItIsLetGo()
    {
        Start();
        Disaster disaster = FirstDisaster();
        Assert.True(GameRun.Until(() => !disaster.isSkill && TouchReaches(disaster), 30));
        Vector2 start = disaster.node.xy;
        Vector2 p = Centre(disaster);
        // Drags 130 across and 60 down or up, toward the screen point (540, 960). For example, x
        // 300 moves +130.
        Vector2 by = new Vector2(p.x < 540 ? 130 : -130, p.y < 960 ? 60 : -60);

        Stage.inst.TouchBegin(p.x, p.y);
        Stage.inst.TouchMove(p.x + by.x / 4, p.y);
        Stage.inst.TouchMove(p.x + by.x, p.y + by.y);
        Assert.True(disaster.dragging);
        // The node moves by exactly the drag offset.
        Assert.True(Vector2.Distance(start + by, disaster.node.xy) < 0.01f);

        // During the half second, a person at the disaster's centre is not killed and the disaster
        // stays where it was dropped.
        Human person = Place(Mid(disaster.contactBox));
        GameRun.Seconds(0.5f);
        Assert.True(Vector2.Distance(start + by, disaster.node.xy) < 0.01f);
        Assert.DoesNotContain("dead", Clip(person));

        int taps = DisasterSkill1.Disaster1TouchCount;
        // Letting go ends the drag without counting as a tap.
        Stage.inst.TouchEnd(p.x + by.x, p.y + by.y);
        Assert.False(disaster.dragging);
        Assert.Equal(taps, DisasterSkill1.Disaster1TouchCount);
        GameHost.Step(GameRun.Dt);
        // One frame after release, the hunt resumes and kills the person.
        Assert.EndsWith("dead", Clip(person));
    }

    [Fact]
    public void Skill7EndsBackAtTheDisastersOwnSpeed()
    {
        Start();
        Disaster disaster = Create(WorldDisaster("event2", 7), new Vector2(440, 900));
        try
        {
            disaster.skillManager.onClick();
            Assert.True(disaster.isSkill);
            Assert.True(GameRun.Until(() => !disaster.isSkill, 15));
            // Compared to 3 decimal places.
            Assert.Equal((float)(disaster.disasterData.speed * EduParameter.DisasterSpeedCF), disaster.moveSpeed, 3);
        }
        finally
        {
            Remove(disaster);
        }
    }

    [Fact]
    public void Skill9PlaysItsDisappearAnimationBeforeItHoldsAgain()
    {
        Start();
        Disaster disaster = Create(WorldDisaster("event2", 9), new Vector2(440, 900));
        Dictionary<string, string> names = DisasterNodeObject.SaAnimationKeys[9];
        try
        {
            disaster.skillManager.onClick();
            // Allows a second for the skill to start after the click.
            Assert.True(GameRun.Until(() => disaster.isSkill, 1));
            Assert.True(GameRun.Until(() => !disaster.isSkill, 15));
            // The disappear animation plays as the skill ends, and hold follows within 2 s.
            Assert.Equal(names["disappearSkill"], Animation(disaster));
            Assert.True(GameRun.Until(() => Animation(disaster) == names["hold"], 2));
        }
        finally
        {
            Remove(disaster);
        }
    }

    [Fact]
    public void RemovingTheDraggableDisasterTakesItsTouchNodeAndNoTapReachesItAfter()
    {
        Start();
        Disaster disaster = Create(WorldDisaster("event3", 10), new Vector2(440, 900));
        GComponent touch = disaster.touchNode;
        // The touch node sits in disasterNode apart from the disaster's own node, so it must be
        // removed with it.
        Assert.Same(Main.worldNode.disasterNode, touch.parent);
        Vector2 p = touch.LocalToGlobal(touch.size / 2);

        Remove(disaster);
        Assert.Null(touch.parent);
        // A tap where the touch node was, followed by a frame, must go through without throwing.
        Touch(p);
        GameHost.Step(GameRun.Dt);
    }

    [Fact]
    public void TheTapHintGoesWithItsDisaster()
    {
        Start();
        // The statics are saved here and restored in finally, because this test forces the hint
        // on.
        bool show = DisasterSkill1.Disaster1IsShowTips, end = DisasterSkill1.Disaster1EndShowTips;
        int count = DisasterSkill1.Disaster1TouchCount;
        Disaster disaster = Create(Main.mainData.disasterDatas.First(d => d.id == 1), new Vector2(440, 900));
        try
        {
            DisasterSkill1.Disaster1IsShowTips = true;
            DisasterSkill1.Disaster1EndShowTips = false;
            DisasterSkill1.Disaster1TouchCount = 0;
            disaster.skillManager.onClick();
            Assert.True(GameRun.Until(() => !disaster.isSkill, 15));
            GObject node = disaster.node;
            // The hint is centred above the node. For example, a node at (440, 900) with height
            // 200 and a hint 100 wide puts the hint at (390, 700).
            TapTipsNode hint = Main.worldNode.disasterEffectNode.GetChildren().OfType<TapTipsNode>()
                .First(t => t.visible && t.xy == new Vector2(node.x - t.size.x / 2, node.y - node.size.y));

            Remove(disaster);
            // Removing the disaster takes its hint off the screen.
            Assert.Null(hint.parent);
        }
        finally
        {
            // The disaster is removed here only if the body did not get to do it.
            if (disaster.node != null)
                Remove(disaster);
            DisasterSkill1.Disaster1IsShowTips = show;
            DisasterSkill1.Disaster1EndShowTips = end;
            DisasterSkill1.Disaster1TouchCount = count;
        }
    }

    [Fact]
    public void HomingFromAHeadingStraightUpTurnsTowardTheTarget()
    {
        Start();
        Disaster source = FirstDisaster();
        // -π/2 is straight up on screen; the target lies 100 left and 100 up, at -135°.
        var steering = new Steering { source = source, heading = -Mathf.PI / 2 };
        steering.target = Place(source.center + new Vector2(-100, -100));
        var homing = new HomingFollowObject { listener = steering };
        homing.start(new Dictionary<string, object> { { "homingInterval", 0.1f }, { "homingAngle", 10f } });

        // One 0.1 s update turns by homingAngle toward the target: -90° turned 10° toward -135°
        // gives -100°.
        homing.update(0.1f);
        Assert.Equal(-100, FloatConvert.toAngle(steering.turnedTo), 2);
    }

    [Fact]
    public void ReboundsStopAtTheConfiguredCountAndAContactWithNoListenerIsDropped()
    {
        var steering = new Steering { heading = Mathf.PI };
        var rebound = new ReboundObject(new Dictionary<string, object> { { "count", 1 } });
        rebound.start();
        // A contact with no listener is dropped: no rebound is counted and nothing throws.
        rebound.checkContactSpace(global::HashCode.Left);
        rebound.update(GameRun.Dt);

        rebound.listener = steering;
        rebound.checkContactSpace(global::HashCode.Left);
        rebound.update(GameRun.Dt);
        // With a listener, a left contact while heading π gives one rebound.
        Assert.Equal(1, steering.rebounds);
        steering.heading = 0;
        rebound.checkContactSpace(global::HashCode.Right);
        rebound.update(GameRun.Dt);
        // A second contact after the count of 1 is used gives no further rebound.
        Assert.Equal(1, steering.rebounds);
    }

    [Fact]
    public void PeopleOfTheRulesStartAndEndJustOutsideTheMainNodeWhereverItStands()
    {
        Start();
        Vector2 xy = Main.xy;
        var rule = new HumanNormalRule(null) { ruleMgr = Main.ruleMgr };
        try
        {
            // The main node is moved by (30, 60) so that the bounds checked are the moved ones.
            Main.xy = xy + new Vector2(30, 60);
            rule.startGame();
            // Every point must lie in the 50-wide band just outside the node. For example, a node
            // at (30, 60) sized 1080×1920 gives the band between that rect and (-20, 10) to (1130,
            // 2030).
            Rect inside = new Rect(Main.x, Main.y, Main.actualWidth, Main.actualHeight);
            Rect border = new Rect(Main.x - 50, Main.y - 50, Main.actualWidth + 100, Main.actualHeight + 100);
            for (int i = 0; i < 200; i++)
            {
                rule.getStartAndTargetXY(out Vector2 sp, out Vector2 tp);
                foreach (Vector2 v in new[] { sp, tp })
                    Assert.True(border.Contains(v) && !inside.Contains(v), v.ToString());
            }
        }
        finally
        {
            // The rule is stopped and the node moved back even if an assert fails.
            rule.stopGame();
            Main.xy = xy;
        }
    }

    [Fact]
    public void ANodeWithoutAClipOrATouchEffectStillPlaysAndStarts()
    {
        Start();
        Human person = Place(new Vector2(-500, -500));
        var clips = new HouseNodeObject();
        clips.startWithNode(person.node);
        // Playing a clip the node lacks returns 0, while a clip it has starts playing.
        Assert.Equal(0, clips.playAni("absent"));
        clips.playAni("malerun");
        Assert.True(((GMovieClip)person.node.GetChild("malerun")).playing);

        DisasterNode node = DisasterNode.CreateInstance();
        // Without its touch-effect child, setting up the node and playing the touch animation must
        // still not throw.
        node.RemoveChild(node.GetChild("touchEffectNode"), true);
        Main.worldNode.disasterNode.AddChild(node);
        try
        {
            SkeletonAnimation_Init.getSkeletonAnimationGGraph("disaster1", 1.0f, node.GetChild("saGraph").asGraph);
            var sa = new DisasterNodeObject();
            sa.startWithNode(node);
            sa.playTouchAni();
        }
        finally
        {
            // The node is disposed, since it was added to the world only for this test.
            node.Dispose();
        }
    }

    [Fact]
    public void J8_ASwipeAcrossTheWorldStartsWaitingPeopleWalkingAndHidesTheSwipeHint()
    {
        Start();
        EducationAdapterNode adapter = Main.parentNode;
        // The hint is made visible by hand, so its hiding can be seen.
        adapter.guideNode.visible = true;
        Human waiting = PlaceWaiting(new Vector2(300, 1000));
        Assert.EndsWith("hold", Clip(waiting));
        Vector2 from = Main.worldNode.LocalToGlobal(new Vector2(120, 1300));

        Stage.inst.TouchBegin(from.x, from.y);
        // A 60-wide move in the world starts the waiting person running and hides the hint.
        Stage.inst.TouchMove(from.x + 60, from.y);
        Assert.EndsWith("run", Clip(waiting));
        Assert.False(adapter.guideNode.visible);
        Stage.inst.TouchMove(from.x + 300, from.y - 100);
        // The swipe is finished and the touch ended, so no touch is left down.
        Stage.inst.TouchEnd(from.x + 300, from.y - 100);
    }
}
