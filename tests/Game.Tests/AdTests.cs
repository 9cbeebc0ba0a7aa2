/*
 * Tests the ad-backed features by booting the game, raising the player to level 6 with guides done
 * and windows closed, then clicking real UI paths or calling the game's own methods while GameRun
 * and GameHost step simulated time. A view succeeds only when AdStandInPlacement.FillForTest runs
 * before the ad is asked for; without it, the no-fill wait is tested. After each view the tests
 * check the reward, the timer and the UI that shows them. The prop tests wait on the wall clock
 * through RealTimeUntil. One test also saves PlayerPrefs and starts a second host on a copy of the
 * data to check the saved countdown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EducationUI;
using FairyGUI;
using UnityEngine;
using Xunit;

/// <summary>
/// J14, J17-J19, J21 and J29: the ad-backed features. No ad network fills here, so a test's own
/// AdStandInPlacement.FillForTest call gives the one view whose grant it checks.
/// </summary>
public class AdTests
{
    /// <summary>
    /// Read again on every use, so it always follows the EducationNode.Instance that the latest
    /// GameRun.Boot made.
    /// </summary>
    static EducationData Main { get { return EducationNode.Instance.mainData; } }

    /// <summary>Guides done and the level that unlocks every ad system (unlockSystem.json).</summary>
    static void Start()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        GameUserData user = DataHandler<UserDataHandler>.Instance.GameUserData;
        // Each pass adds just the experience still missing for the next level, then applies it.
        // For example, at level 3 with exp 40 and getNeedExp(4) = 100, it adds 60. The loop ends
        // only if upgradeLevel(0) raises userLevel.
        while (user.userLevel < 6)
        {
            user.addExp(Main.getNeedExp(user.userLevel + 1) - user.exp);
            Main.upgradeLevel(0);
        }
        // Half a second of game time passes first, so any popup opened by the level-ups exists
        // before every window is hidden and none covers the bottom bar.
        GameRun.Seconds(0.5f);
        SingletonData<PopupManager>.Instance.HideAllWindow();
    }

    static IPopupWindow TopWindow()
    {
        return SingletonData<PopupManager>.Instance.GetTopWindow();
    }

    /// <summary>
    /// Linear scan of the bottom list's cells that returns the first cell whose uiData.type
    /// matches, or null when the list holds none.
    /// </summary>
    static MenuCellNode Row(MenuCellNodeType type)
    {
        GList list = EducationNode.Instance.bottonNode.cellList;
        for (int i = 0; i < list.numChildren; i++)
        {
            MenuCellNode cell = (MenuCellNode)list.GetChildAt(i);
            if (cell.uiData.type == type)
                return cell;
        }
        return null;
    }

    static void ClickRow(MenuCellNodeType type)
    {
        // ScrollIntoView gives the row's point, and the click is sent to the list's path at that
        // point; the assert fails the test if the click does not land.
        Vector2 c = GameRun.ScrollIntoView(Row(type));
        Assert.True(GameHost.Click("EducationAdapterNode/mainNode/bottonNode/cellList", c.x, c.y));
        GameRun.Seconds(0.2f);
    }

    /// <summary>Clicks the ad button at a path with one filled view, then lets the 3 s view end.</summary>
    static void WatchAd(string buttonPath)
    {
        // The fill must come before the click, because the click is what asks for the view.
        AdStandInPlacement.FillForTest();
        GameRun.Click(buttonPath);
        // 3.5 s covers the 3 s view plus half a second for its reward and window to settle.
        GameRun.Seconds(3.5f);
    }

    [Fact]
    public void J29_WithNoFillTheGameWaitsUnderTheLoadingOverlayThenTellsTheCallerFalseAndShowsTheNotice()
    {
        Start();
        // A 20 s boost gives a clock that shows whether time runs while the game waits for a view.
        Main.multipleHumanExplosionData.setRemainTime(20);
        var results = new List<bool>();
        bool noticeSeen = false;

        // With no fill, the call returns false at once and puts up the loading overlay; the
        // callback has not run yet.
        Assert.False(EducationNode.Instance.playRewardedVideoAd(results.Add));
        Assert.True(Global.Instance.loadingNode.visible);
        // 4.5 s into the wait the callback still has not been called.
        GameRun.Seconds(4.5f);
        Assert.Empty(results);
        // The lambda records whether the notice appeared. Until's own result is not asserted;
        // noticeSeen is checked below instead.
        GameRun.Until(() => (noticeSeen = Notices().Any(n => n.infoNode.titleLabel.text == "NO AD AVAILABLE RIGHT NOW")), 1.5f);

        // The caller is told false exactly once.
        Assert.Equal(new List<bool> { false }, results);
        Assert.True(noticeSeen);
        GameRun.Seconds(0.2f);
        // The notice is still on screen 0.2 s later, but the overlay is gone.
        Assert.Contains(Notices(), n => n.infoNode.titleLabel.text == "NO AD AVAILABLE RIGHT NOW");
        Assert.False(Global.Instance.loadingNode.visible);
        // The boost kept counting during the wait: between about 4.7 and 6.2 s passed, so 20 minus
        // that lands in 14 to 15.5.
        Assert.InRange(Main.multipleHumanExplosionData.remainTime, 14, 15.5);
        Main.multipleHumanExplosionData.setRemainTime(0);
    }

    /// <summary>
    /// Only GRoot's direct children are searched, so a notice nested deeper is not found.
    /// </summary>
    static IEnumerable<NoticeInformationNode> Notices()
    {
        for (int i = 0; i < GRoot.inst.numChildren; i++)
            if (GRoot.inst.GetChildAt(i) is NoticeInformationNode notice)
                yield return notice;
    }

    [Fact]
    public void J29_ABoostsTimerStandsStillWhileAFilledAdPlaysAndRunsOnAfterIt()
    {
        Start();
        Main.multipleHumanExplosionData.setRemainTime(20);
        var results = new List<bool>();

        AdStandInPlacement.FillForTest();
        Assert.True(EducationNode.Instance.playRewardedVideoAd(results.Add));
        GameRun.Seconds(3.5f);
        Assert.Equal(new List<bool> { true }, results);
        // The clock loses at most 1 s across the 3.5 s: it stood still while the view played.
        Assert.InRange(Main.multipleHumanExplosionData.remainTime, 19, 20);
        double remain = Main.multipleHumanExplosionData.remainTime;
        GameRun.Seconds(2);
        // Once the view is over, 2 s of game time take 1.9 to 2.1 s off the clock.
        Assert.InRange(remain - Main.multipleHumanExplosionData.remainTime, 1.9, 2.1);
        Main.multipleHumanExplosionData.setRemainTime(0);
    }

    [Fact]
    public void J14_AfterFivePaidSpeedUpgradesTheRowOffersFreeLevelsThatAViewGives()
    {
        Start();
        DisasterData disaster = Main.disasterDatas[0];
        GameRun.Click("EducationAdapterNode/mainNode/bottonNode/tabBtn3");
        // 1e9 gold makes every paid upgrade in the loop affordable.
        Main.addGold(1e9, false, true);
        AdFreeUpgradeOtherUIData offer = Main.getFreeUpgradeUIMoreOtherData(disaster.id);
        // Buys speed upgrades until the offer turns on; there is no cap, so the test hangs if the
        // offer never appears.
        while (!offer.isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSpeed))
            ClickRow(MenuCellNodeType.DisasterSpeed);
        int level = disaster.speedData.level;
        int free = offer.getLevelUpLevel();

        // With the offer on, a click on the row opens the free-upgrade window instead of buying,
        // which is why the level is unchanged.
        ClickRow(MenuCellNodeType.DisasterSpeed);
        Assert.IsType<AdFreeUpgradeWindow>(TopWindow());
        Assert.Equal(level, disaster.speedData.level);
        WatchAd("AdFreeUpgradeMainNode/adapterNode/mainNode/freeBtn");

        // The view adds exactly getLevelUpLevel levels, turns the offer off and closes the window.
        Assert.Equal(level + free, disaster.speedData.level);
        Assert.False(offer.isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSpeed));
        Assert.IsNotType<AdFreeUpgradeWindow>(TopWindow());
    }

    [Fact]
    public void J17_AViewStartsTheAutoTapBoostHousesTapThemselvesWhileItLastsAndTheBarsCountDown()
    {
        Start();
        GameRun.Click("EducationAdapterNode/mainNode/bottonNode/tabBtn2");
        ClickRow(MenuCellNodeType.AdTapHouse);
        Assert.IsType<AdAutoWindow>(TopWindow());
        AdTapHouseData tap = Main.tapHouseData;
        double before = tap.multipleData.remainTime;
        double add = tap.nextTime;
        // Takes the first house whose houseData.status is 3, the status the other tests also use
        // for houses in play.
        HouseNode house = (HouseNode)EducationNode.Instance.unitMgr.houses.Cast<House>().First(h => h.houseData.status == 3).node;
        // Before any view the house does not tap itself for 2 s.
        Assert.Equal(0, TouchAnis(house, 2));

        WatchAd("AdAutoMainNode/adapterNode/mainNode/freeBtn");
        // The view adds nextTime to the boost, less up to 4 s of countdown. For example, with
        // before 0 and add 300, the value must be 296 to 300.
        Assert.InRange(tap.multipleData.remainTime, before + add - 4, before + add);
        GTextField clock = (GTextField)GRoot.inst.FindByPath("AdAutoMainNode/adapterNode/mainNode/barNode2/titleLabel");
        string shown = clock.text;
        // In 3 s the house starts its tap animation 5 to 7 times, about two a second. The bar's
        // clock text also changes over that time.
        Assert.InRange(TouchAnis(house, 3), 5, 7);
        Assert.NotEqual(shown, clock.text);

        // The button offers the minutes that the next view adds.
        string offer = ((GButton)GRoot.inst.FindByPath("AdAutoMainNode/adapterNode/mainNode/freeBtn")).title;
        before = tap.multipleData.remainTime;
        WatchAd("AdAutoMainNode/adapterNode/mainNode/freeBtn");
        // The seconds the view really added, rounded to minutes, must appear between spaces in the
        // title. For example, 600 s added needs " 10 " in it.
        Assert.Contains(" " + (int)Math.Round((tap.multipleData.remainTime - before) / 60) + " ", offer);

        // Half a second left and 1 s stepped lets the boost run out; after that the house no
        // longer taps itself.
        tap.multipleData.setRemainTime(0.5);
        GameRun.Seconds(1);
        Assert.Equal(0, TouchAnis(house, 2));
        SingletonData<PopupManager>.Instance.HideAllWindow();
    }

    /// <summary>Frames in which the house's tap animation starts, over some seconds without a touch.</summary>
    static int TouchAnis(HouseNode house, float seconds)
    {
        // Counts rising edges of touchAni.playing, so an animation that keeps playing across
        // frames counts once. Calling this advances game time by about the given seconds.
        int plays = 0;
        bool was = false;
        for (float t = 0; t < seconds; t += GameRun.Dt)
        {
            GameHost.Step(GameRun.Dt);
            if (house.touchAni.playing && !was)
                plays++;
            was = house.touchAni.playing;
        }
        return plays;
    }

    [Fact]
    public void J18_TheLeftPropsViewSetsThePeopleExplosionForItsDurationWithASavedCountdownThenThePropComesBack()
    {
        Start();
        TopNode top = EducationNode.Instance.topNode;
        Main.humanExplosionAdPropUIData.testAdProp();
        // The prop must be visible on status page 0 within 6 s of wall-clock time.
        Assert.True(RealTimeUntil(() => top.outputPropNode.visible && top.outputPropNode.status.selectedIndex == 0, 6));

        WatchAd("EducationAdapterNode/mainNode/topNode/outputPropNode");
        Assert.True(Main.humanExplosion);
        Assert.Equal(1, top.outputPropNode.status.selectedIndex);
        // "00:2" means the countdown shows 20 to 29 s.
        Assert.StartsWith("00:2", top.outputPropNode.timeLabel.text);
        Dictionary<string, object> saved = JsonParse.DeserializeObject<Dictionary<string, object>>(PlayerPrefs.GetString("adProp"));
        // The saved expiry lies 20 to 30 s past the current network time.
        Assert.InRange(DictionaryConvert.doubleValue(saved, "humanExplosionExpiredTime", 0) - NTPManager.Instance.doubleTime, 20, 30);
        // Save writes the keys to the file, so the copy taken next includes them.
        PlayerPrefs.Save();
        string copy = GameRun.CopyData();
        // A second host runs on the copied data until the Education scene loads, waits 2 s, prints
        // what it shows, and quits.
        string restarted = GameRun.RunHost(copy, "until SceneLoaded buildIndex Education", "wait 2", "show", "quit");
        Assert.Matches(@"outputPropNode \(AdPropNode:GButton\) \[status=1\]", restarted);
        // (1\d|2[0-5]) accepts 10 to 25 s: the restarted game carries on the saved countdown
        // rather than starting a new one.
        Assert.Matches(@"timeLabel \(GTextField\) ""00:(1\d|2[0-5])""", restarted);

        // Once the ad's full duration has run, the effect is off and the prop hides until its
        // cycle shows it again on page 0.
        GameRun.Seconds(Main.humanExplosionConfig.ad.duration);
        Assert.False(Main.humanExplosion);
        Assert.False(top.outputPropNode.visible);
        Assert.True(RealTimeUntil(() => top.outputPropNode.visible, 6));
        Assert.Equal(0, top.outputPropNode.status.selectedIndex);
    }

    /// <summary>Steps frames while the wall clock runs: the props' cycle waits in network (wall clock) time.</summary>
    static bool RealTimeUntil(Func<bool> done, float maxSeconds)
    {
        // Each pass steps one frame of game time, however much wall time passed. The 5 ms sleep
        // lets the wall clock move between frames.
        DateTime end = DateTime.UtcNow.AddSeconds(maxSeconds);
        while (!done() && DateTime.UtcNow < end)
        {
            GameHost.Step(GameRun.Dt);
            System.Threading.Thread.Sleep(5);
        }
        // done is checked once more, so a condition met just as the deadline passes still counts.
        return done();
    }

    [Fact]
    public void J19_TheRightPropsViewDropsStonesThatKillPeopleWhereTheAimFollowsTheTouchUntilItExpires()
    {
        Start();
        TopNode top = EducationNode.Instance.topNode;
        Main.spaceSkillAdPropUIData.testAdProp();
        Assert.True(RealTimeUntil(() => top.speedupPropNode.visible && top.speedupPropNode.status.selectedIndex == 0, 6));

        WatchAd("EducationAdapterNode/mainNode/topNode/speedupPropNode");
        Assert.False(Main.multipleSpaceSkillData.isExpired);
        EducationWorldNode world = EducationNode.Instance.worldNode;
        // The world's centre in global coordinates, where the click aims the skill.
        Vector2 aim = world.LocalToGlobal(world.size / 2);
        GameHost.Click("EducationAdapterNode/mainNode/worldNode", aim.x, aim.y);
        Assert.Equal(AimNodeStatus.ShowIn, EducationNode.Instance._aimNode.status);
        // The aim node sits exactly on the clicked point.
        Assert.Equal(aim, EducationNode.Instance._aimNode.LocalToGlobal(Vector2.zero));

        // A person placed at the world centre, under the aim, with speedRate 0 so they stay there.
        HumanLocusData locus = Main.popHumanLocusData();
        locus.type = HumanLocusDataType.Radian;
        locus.speedRate = 0;
        EducationNode.Instance.unitMgr.createHuman(world.size / 2, locus);
        var dead = new HashSet<Human>();
        // Each frame gathers the enabled people who are dead. The check passes only when someone
        // newly dead this frame overlaps a stone, so a death from an earlier frame is not credited
        // to a later stone.
        Assert.True(GameRun.Until(() =>
        {
            Human[] people = EducationNode.Instance.unitMgr.humen.Cast<Human>().Where(h => h.enable && Dead(h)).ToArray();
            bool byStone = people.Any(h => !dead.Contains(h) && Stones(world).Any(st => st.contactBox.Overlaps(h.contactBox)));
            dead.UnionWith(people);
            return byStone;
        }, 10));

        // Running the skill's full duration makes it expire.
        GameRun.Seconds(Main.spaceSkillConfig.ad.duration);
        Assert.True(Main.multipleSpaceSkillData.isExpired);
        // The last stone still falls and bursts, a nominal second each.
        GameRun.Seconds(2.5f);
        Assert.Empty(Stones(world));
        // After expiry a click on the world no longer shows the aim.
        GameHost.Click("EducationAdapterNode/mainNode/worldNode", aim.x, aim.y);
        Assert.Equal(AimNodeStatus.None, EducationNode.Instance._aimNode.status);
    }

    static bool Dead(Human person)
    {
        // True for any aniStatus page ending in "dead", so "maledead" and "skilldead" both count.
        return person.node.GetController("aniStatus").selectedPage.EndsWith("dead");
    }

    static IEnumerable<FallingStoneNode> Stones(GComponent world)
    {
        // Only direct children of the world are scanned.
        for (int i = 0; i < world.numChildren; i++)
            if (world.GetChildAt(i) is FallingStoneNode stone)
                yield return stone;
    }

    [Theory]
    [InlineData(DisasterAdType.Speedup)]
    [InlineData(DisasterAdType.Skill)]
    public void J21_TheDisasterAdRowsViewSetsItsBuffAndTheBuffIconUntilItExpires(int type)
    {
        Start();
        DisasterData disaster = Main.disasterDatas[0];
        // Upgrades the disaster's speed with the config's unlockLevel when its ad row is not
        // showing yet.
        if (!disaster.needShowAd)
            Main.upgradeDisasterSpeed(disaster, disaster.ad.config.unlockLevel);
        GameRun.Click("EducationAdapterNode/mainNode/bottonNode/tabBtn3");
        // Waits up to 65 s of game time for the row to offer the wanted type.
        Assert.True(GameRun.Until(() => disaster.ad.type == type && disaster.needShowAd, 65));
        float speed = disaster.speedMulObj.result;
        float interval = disaster.stiMulObj.result;
        ClickRow(MenuCellNodeType.DisasterAd);
        // Unlike WatchAd, here the fill comes after the row click.
        AdStandInPlacement.FillForTest();
        GameRun.Seconds(3.5f);

        DisasterNode node = (DisasterNode)EducationNode.Instance.unitMgr.disasters.Cast<Disaster>().First(d => d.disasterData == disaster).node;
        if (type == DisasterAdType.Speedup)
        {
            // The speed multiplier is the old one times the ad's rate; for example, 1.5 with rate
            // 2 must read 3.
            Assert.Equal(speed * disaster.ad.config.cons[type].rate, disaster.speedMulObj.result);
            Assert.Equal(BuffType.Speed, (BuffType)node.uiNode.buffStatus.selectedIndex);
        }
        else
        {
            // The interval multiplier becomes a thousandth of what it was, for example 1 becomes
            // 0.001.
            Assert.Equal(interval * 0.001f, disaster.stiMulObj.result);
            Assert.Equal(BuffType.Auto, (BuffType)node.uiNode.buffStatus.selectedIndex);
        }
        // After the ad's duration, the icon returns to Normal and both multipliers go back exactly
        // to their earlier values.
        GameRun.Seconds(disaster.ad.config.cons[type].duration);
        Assert.Equal(BuffType.Normal, (BuffType)node.uiNode.buffStatus.selectedIndex);
        Assert.Equal(speed, disaster.speedMulObj.result);
        Assert.Equal(interval, disaster.stiMulObj.result);
    }
}
