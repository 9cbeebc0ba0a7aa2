/*
 * Tests progression by tapping houses, tabs and bottom-menu rows in a booted game, then checking
 * how gold, levels, unit counts and popups change. Gold is set through the game's own cost and add
 * calls, so badges and row states update as in play. Rows are found by their MenuCellNodeType and
 * tapped at the point returned by GameRun.ScrollIntoView. The last three tests check config
 * formulas (costs, effects, level thresholds and disaster output factors) with direct numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using UnityEngine;
using Xunit;

/// <summary>J9-J13, J15 and J16: houses, the bottom menu upgrades, levels and the systems they unlock.</summary>
public class ProgressionTests
{
    const string World = "EducationAdapterNode/mainNode/worldNode/";
    const string Bottom = "EducationAdapterNode/mainNode/bottonNode/";

    static EducationData Data => EducationNode.Instance.mainData;
    static UnitManager Units => EducationNode.Instance.unitMgr;
    static IPopupWindow Top => SingletonData<PopupManager>.Instance.GetTopWindow();

    /// <summary>Guides done and no popup open, each closed by its own close.</summary>
    static void Setup()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        // Closes up to five popups through their own CloseBtnEvent, so the close logic of each
        // window runs.
        for (int i = 0; i < 5 && Top != null; i++)
        {
            ((dynamic)Top).CloseBtnEvent();
            GameRun.Seconds(0.5f);
        }
        GameRun.Seconds(0.2f);
    }

    /// <summary>Sets the gold through the game's own resource calls.</summary>
    static void SetGold(double gold)
    {
        // Spends all current gold, then adds the target amount. Example: 30 gold with a target of
        // 100 costs 30, then adds 100.
        Data.costGold(Data.getRealGold);
        Data.addGold(gold);
        GameRun.Seconds(0.1f);
    }

    static List<MenuCellNode> Rows()
    {
        GList list = EducationNode.Instance.bottonNode.cellList;
        // Every child of the list is assumed to be a MenuCellNode; any other child throws on the
        // cast.
        return Enumerable.Range(0, list.numChildren).Select(i => (MenuCellNode)list.GetChildAt(i)).ToList();
    }

    static MenuCellNode Row(MenuCellNodeType type) => Rows().First(r => r.uiData.type == type);

    static void ClickRow(MenuCellNodeType type)
    {
        Vector2 c = GameRun.ScrollIntoView(Row(type));
        Assert.True(GameHost.Click(Bottom + "cellList", c.x, c.y));
        GameRun.Seconds(0.2f);
    }

    /// <summary>
    /// Polls the GRoot children until a NoticeInformationNode appears or the time runs out.
    /// </summary>
    static bool NoticeShows(float seconds) =>
        GameRun.Until(() => Enumerable.Range(0, GRoot.inst.numChildren).Any(i => GRoot.inst.GetChildAt(i) is NoticeInformationNode), seconds);

    /// <summary>
    /// First throws if no house is in the Unlocking status.
    /// </summary>
    static HouseData UnlockingHouse() => Data.houseDatas.First(h => h.status == HouseStatus.Unlocking);

    [Fact]
    public void J9_HouseBtnUnlocksTheNextHouseForGold()
    {
        Setup();
        HouseData house = UnlockingHouse();
        SetGold(house.config.unlock.gold);
        int people = Units.activeHumanCount;
        double gold = Data.getRealGold;
        Assert.True(GameHost.Click(World + "houseBtn" + house.id));
        // Spent on the tap itself; the frames after it may already pay for kills.
        Assert.Equal(gold - house.config.unlock.gold, Data.getRealGold);
        GameRun.Seconds(0.2f);
        Assert.Equal(HouseStatus.Unlock, house.status);
        // An unlocked house adds at least 25 active humans.
        Assert.True(Units.activeHumanCount >= people + 25);
        // House ids are used as an index for the next house, so houseDatas[house.id] must be the
        // next one unless this was the last.
        Assert.True(house.id == Data.houseDatas.Length || Data.houseDatas[house.id].status == HouseStatus.Unlocking);
    }

    [Fact]
    public void J9_WithTooLittleGoldTheAdWindowFindsNoAdAndUnlocksNothing()
    {
        Setup();
        HouseData house = UnlockingHouse();
        SetGold(0);
        // Without enough gold, the button shows its ad page.
        Assert.Equal("ad", ((HouseBtn)GRoot.inst.FindByPath(World + "houseBtn" + house.id)).status.selectedPage);
        GameRun.Click(World + "houseBtn" + house.id);
        Assert.IsType<AdUnlockHouseWindow>(Top);
        GameRun.Click("AdUnlockHouseMainNode/adapterNode/mainNode/freeBtn");
        // No ad is found, so a notice shows and the house stays locked.
        Assert.True(NoticeShows(10));
        Assert.Equal(HouseStatus.Unlocking, house.status);
        GameRun.Click("AdUnlockHouseMainNode/adapterNode/closeButton");
    }

    [Fact]
    public void J9_GoldThatFallsBelowThePriceAfterItWasEnoughLeadsToTheAdWindow()
    {
        Setup();
        HouseData house = UnlockingHouse();
        SetGold(house.config.unlock.gold);
        // Dropping to zero after having enough must switch the button back, so the tap opens the
        // ad window instead of unlocking.
        SetGold(0);
        GameRun.Click(World + "houseBtn" + house.id);
        Assert.IsType<AdUnlockHouseWindow>(Top);
        Assert.Equal(HouseStatus.Unlocking, house.status);
        GameRun.Click("AdUnlockHouseMainNode/adapterNode/closeButton");
    }

    [Fact]
    public void J10_CountRowBuysADisasterWhoseCardPutsItOnTheField()
    {
        Setup();
        GameRun.Click(Bottom + "tabBtn3");
        DisasterData disaster = Data.disasterDatas[0];
        int count = disaster.count;
        int onField = Units.disasters.Length;
        SetGold(disaster.countData.cost);
        ClickRow(MenuCellNodeType.DisasterCount);
        Assert.Equal(count + 1, disaster.count);
        Assert.IsType<DisasterGetNewWindow>(Top);
        GameRun.Seconds(1);
        // A tap on the card, one second after it appears, sends the disaster to the field.
        GameRun.Click("DisasterGetNewMainNode/adapterNode/node");
        Assert.True(GameRun.Until(() => Top == null, 3));
        Assert.Equal(onField + 1, Units.disasters.Length);
    }

    [Fact]
    public void J10_ASecondTapWhileTheCardFliesBackDoesNotStartItOver()
    {
        Setup();
        GameRun.Click(Bottom + "tabBtn3");
        DisasterData disaster = Data.disasterDatas[0];
        int onField = Units.disasters.Length;
        SetGold(disaster.countData.cost);
        ClickRow(MenuCellNodeType.DisasterCount);
        GameRun.Seconds(1);
        GameRun.Click("DisasterGetNewMainNode/adapterNode/node");
        GameRun.Click("DisasterGetNewMainNode/adapterNode/node");
        // Gone one fly-back (a second) after the first tap, as a second tap does not start it over.
        Assert.True(GameRun.Until(() => Top == null, 0.8f));
        Assert.Equal(onField + 1, Units.disasters.Length);
    }

    [Fact]
    public void J11_SpeedSkillAndOutputRowsUpgradeTheDisasterItsUnitsUse()
    {
        Setup();
        GameRun.Click(Bottom + "tabBtn3");
        DisasterData disaster = Data.disasterDatas[0];
        Data.getFreeUpgradeUIMoreOtherData(disaster.id).setOverStatus();
        float speed = disaster.speed, interval = disaster.skillTriggerInterval, output = disaster.output;

        SetGold(disaster.speedData.cost);
        Vector2 c = GameRun.ScrollIntoView(Row(MenuCellNodeType.DisasterSpeed));
        // The touch moves 40 px before release, so it counts as a drag, not a tap, and must not
        // upgrade speed.
        Stage.inst.TouchBegin(c.x, c.y);
        Stage.inst.TouchMove(c.x, c.y - 40);
        Stage.inst.TouchEnd(c.x, c.y - 40);
        Assert.Equal(speed, disaster.speed);
        ClickRow(MenuCellNodeType.DisasterSpeed);
        SetGold(disaster.skillData.cost);
        // The list shows three of its rows; the skill row lies below the stage until the list is dragged up.
        GameRun.ScrollIntoView(Rows()[0]);
        MenuCellNode skillRow = Row(MenuCellNodeType.DisasterSkill);
        c = skillRow.LocalToGlobal(skillRow.size / 2);
        Assert.True(c.y >= GRoot.inst.height);
        // A tap below the stage edge must not reach the hidden skill row, so the interval stays
        // unchanged.
        Assert.True(GameHost.Click(Bottom + "cellList", c.x, c.y));
        Assert.Equal(interval, disaster.skillTriggerInterval);
        ClickRow(MenuCellNodeType.DisasterSkill);
        SetGold(disaster.outputData.cost);
        ClickRow(MenuCellNodeType.DisasterOutput);

        Assert.True(disaster.speed > speed);
        Assert.True(disaster.skillTriggerInterval < interval);
        Assert.True(disaster.output > output);
        Disaster unit = Units.disasters.Cast<Disaster>().First(d => d.disasterData == disaster && !d.isSkill);
        // A field unit that is not a skill unit moves at the disaster's speed times
        // DisasterSpeedCF, checked to 3 decimal places.
        Assert.Equal(disaster.speed * EduParameter.DisasterSpeedCF, unit.moveSpeed, 3);
    }

    [Fact]
    public void J12_PeopleRowsUpgradeOutputSpeedAndExtraCount()
    {
        Setup();
        GameRun.Click(Bottom + "tabBtn2");
        HumanData human = Data.humanData;
        Data.getFreeUpgradeUIMoreOtherData(0).setOverStatus();
        int output = human.outputLevel, speed = human.speedLevel, extra = human.extraCountLevel;
        float interval = human.speed;

        SetGold(human.outputCost);
        ClickRow(MenuCellNodeType.HumanOutput);
        SetGold(human.speedCost);
        ClickRow(MenuCellNodeType.HumanSpeed);
        SetGold(human.extraCountCost);
        ClickRow(MenuCellNodeType.HumanExtraCount);

        Assert.Equal(output + 1, human.outputLevel);
        Assert.Equal(speed + 1, human.speedLevel);
        Assert.Equal(extra + 1, human.extraCountLevel);
        // human.speed is an interval, so an upgrade lowers it.
        Assert.True(human.speed < interval);
        // The row text shows the interval divided by multipleSpeed, with two decimals.
        Assert.Contains((human.speed / Data.multipleSpeed).ToString("#0.00"), Row(MenuCellNodeType.HumanSpeed).node.descLabel.text);
    }

    [Fact]
    public void J13_TabsSwitchListsBadgesFollowGoldAndAShortRowDoesNothing()
    {
        Setup();
        GameRun.Click(Bottom + "tabBtn1");
        Assert.All(Rows(), r => Assert.Equal(MenuCellNodeType.ChangeScene, r.uiData.type));
        GameRun.Click(Bottom + "tabBtn2");
        Assert.Contains(Rows(), r => r.uiData.type == MenuCellNodeType.HumanOutput);
        GameRun.Click(Bottom + "tabBtn3");
        Assert.All(Rows(), r => Assert.Same(Data.disasterDatas[0], r.uiData.disasterData));

        TabBtn people = EducationNode.Instance.bottonNode.tabBtn2;
        SetGold(0);
        Assert.False(people.tipsNode.visible);
        Assert.False(people.newNode.visible);
        SetGold(Data.humanData.outputCost);
        // The people tab badge shows once gold covers the output upgrade.
        Assert.True(people.tipsNode.visible);

        DisasterData disaster = Data.disasterDatas[0];
        SetGold(0);
        int count = disaster.count;
        // With no gold, the count row shows its notenough page; tapping it buys nothing and opens
        // no popup.
        Assert.Equal("notenough", Row(MenuCellNodeType.DisasterCount).node.status.selectedPage);
        ClickRow(MenuCellNodeType.DisasterCount);
        Assert.Equal(count, disaster.count);
        Assert.Null(Top);
    }

    [Fact]
    public void J15_ExperienceRaisesTheLevelAndTheLevelUpWindowPaysOnClose()
    {
        Setup();
        GameUserData user = Data.userData;
        // The window opens again only 5 s (clock time) after it last opened.
        while (Data.levelupRemainTime < 5)
            System.Threading.Thread.Sleep(100);
        // Each pass adds just enough gold for its experience to pass the next level: the missing
        // exp divided by getGoldExp(1), plus one. For example, 50 missing exp at 2 exp per gold
        // gives 26 gold, which is 52 exp. There are at most 12 tries.
        for (int i = 0; i < 12 && !(Top is LevelUpWindow); i++)
        {
            int level = user.userLevel;
            Data.outputAddGold((user.getLevelExp(level + 1) - user.exp) / Data.getGoldExp(1) + 1);
            GameRun.Seconds(0.2f);
            // Each pass must either open the window or raise the level.
            Assert.True(Top is LevelUpWindow || user.userLevel > level);
        }
        Assert.IsType<LevelUpWindow>(Top);

        GameRun.Click("LevelUpRewardMainNode/adapterNode/mainNode/doubleBtn");
        // No ad is found, so a notice shows and the window stays open.
        Assert.True(NoticeShows(10));
        Assert.IsType<LevelUpWindow>(Top);

        // Closing pays at least the level-up gold on top of the current gold.
        double gold = Data.getRealGold + Data.getLevelUpGetGold();
        GameRun.Click("LevelUpRewardMainNode/adapterNode/closeButton1");
        Assert.True(Data.getRealGold >= gold);
        Assert.True(GameRun.Until(() => Top == null, 3));

        // The next level comes without the window, while the bar still tweens towards full.
        int reached = user.userLevel;
        Data.outputAddGold((user.getLevelExp(reached + 1) - user.exp) / Data.getGoldExp(1) + 1);
        GameRun.Seconds(0.2f);
        Assert.Equal(reached + 1, user.userLevel);
        // The expected bar value is the exp percentage of the next level, capped at 100.
        Func<double> shown = () => Math.Min(100, 100 * user.exp / Data.getNeedExp(user.userLevel));
        Assert.True(GameRun.Until(() => Math.Abs(shown() - EducationNode.Instance.topNode.expBarNode.value) < 1, 3));
    }

    [Fact]
    public void J16_ReachingALevelUnlocksItsSystems()
    {
        Setup();
        var posted = new List<string>();
        // The list itself is the owner, so RemoveRegister can use it below.
        NotificationCenter.Default.Register("UnlockSystem", posted, msg => posted.Add((string)msg.Source));
        // Maps each system key to the level that unlocks it.
        var unlocks = new Dictionary<string, int> { { "adTapHouse", 3 }, { "adLeftBtn", 4 }, { "adDisaster", 5 }, { "eventRebirth", 5 }, { "adRightBtn", 6 } };
        GameUserData user = Data.userData;
        int start = user.userLevel;
        while (user.userLevel < 6)
        {
            user.addExp(user.getLevelExp(user.userLevel + 1) - user.exp);
            Data.upgradeLevel(0);
            foreach (var u in unlocks)
                Assert.Equal(user.userLevel >= u.Value, DataHandler<UnlockSystemDataHandler>.Instance.isSystemUnlocked(u.Key));
            Assert.Equal(user.userLevel >= 5, EducationNode.Instance.rebirthBtn.visible);
        }
        NotificationCenter.Default.RemoveRegister("UnlockSystem", posted);
        // Exactly the systems above the start level were posted, each once. The lists are sorted
        // so the order of posting does not matter.
        Assert.Equal(unlocks.Where(u => u.Value > start).Select(u => u.Key).OrderBy(k => k), posted.OrderBy(k => k));

        GameRun.Seconds(1);
        TopNode top = EducationNode.Instance.topNode;
        Assert.True(top.outputPropNode.visible && top.speedupPropNode.visible);
        Assert.True(EducationNode.Instance.rebirthBtn.visible);
        GameRun.Click(Bottom + "tabBtn2");
        Assert.Contains(Rows(), r => r.uiData.type == MenuCellNodeType.AdTapHouse);
        DisasterData disaster = Data.disasterDatas[0];
        // Raises output until its level minus one reaches the ad's unlockLevel.
        while (disaster.outputData.level - 1 < disaster.ad.config.unlockLevel)
            Data.upgradeDisasterOutput(disaster);
        GameRun.Click(Bottom + "tabBtn3");
        // The ad row is present if and only if needShowAd is set.
        Assert.Equal(disaster.needShowAd, Rows().Any(r => r.uiData.type == MenuCellNodeType.DisasterAd));
    }

    [Theory]
    [InlineData(3, 10 + 2 * 3)]
    [InlineData(4, 10 * 2 * 2 * 2)]
    public void CostGrowsGeometricallyAndEffectsLinearlyOrGeometrically(int effectType, double effectAtLevel4)
    {
        var config = new UnitValueConfig();
        config.initialize(new Dictionary<string, object>
        {
            { "cost", new Dictionary<string, object> { { "base", 10 }, { "baseExtra", 1 }, { "extra", 1.5 }, { "rate", 2 } } },
            { "effect", new Dictionary<string, object> { { "base", 10 }, { "baseExtra", 1 }, { "extra", 2 }, { "rate", 1 } } },
            { "maxLevel", 4 }, { "level", 1 },
        }, 1, effectType);
        // Cost at level 3 is the base times extra once per level after the first, then times rate:
        // 10 * 1.5 * 1.5 * 2 = 45.
        Assert.Equal(10 * 1.5 * 1.5 * 2, config.getCost(3), 6);
        // Type 3 adds extra per level (10 + 2 * 3 = 16 at level 4). Type 4 multiplies by it (10 *
        // 2^3 = 80).
        Assert.Equal(effectAtLevel4, config.getEffect(4), 6);

        var data = new UnitValueData();
        data.reloadDataByConfig(config);
        // An upgrade of 10 levels stops at maxLevel 4, where the next effect equals the current
        // one.
        data.upgradeLevel(10);
        Assert.Equal(4, data.level);
        Assert.True(data.isMaxLevel);
        Assert.Equal(data.effect, data.nextEffect);
    }

    [Fact]
    public void LevelPopupsAndGoldExpFollowTheirLevelThresholds()
    {
        Setup();
        GameUserConfig config = Data.userData.Config;
        // Popup step is 2 up to level 5, 5 from level 6 to 60, and 10 from level 61.
        Assert.Equal(new[] { 2, 2, 5, 5, 10 }, new[] { 1, 5, 6, 60, 61 }.Select(config.getLevelPopup));
        // Base gold exp falls at the same thresholds: 2, 1, 0.5, 0.05, rounded to 6 places.
        Assert.Equal(new[] { 2, 1, 0.5, 0.05 }, new[] { 5, 6, 60, 61 }.Select(l => Math.Round(config.getBaseGoldExp(l), 6)));
    }

    [Fact]
    public void DisasterCountAdditionReusesTheLastFactorPastTheList()
    {
        Setup();
        DisasterData disaster = Data.disasterDatas[0];
        // Count 3 uses the first two factors. Count 7 goes past the list, so its last factor, 1.2,
        // repeats.
        Assert.Equal(1 * 1.5 * 1.4, disaster.getOutputAddition(3), 4);
        Assert.Equal(1 * 1.5 * 1.4 * 1.3 * 1.2 * 1.2 * 1.2, disaster.getOutputAddition(7), 4);
    }
}
