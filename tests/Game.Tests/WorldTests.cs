/*
 * Moves between worlds by rebuilding the education scene, and checks rebirth, the timed event task
 * and offline earnings. Start boots the game and closes windows. ReachLevel grants levels, GoTo
 * unlocks a world and reloads into it, and Reload waits for a new EducationNode and records which
 * scenes load. BackToMain goes to main through GoTo and asserts the world key and the active
 * scene. Most tests call it again in a finally block, so the next test starts from main. The
 * offline tests set the world's offline clock back while focus is lost, so the game counts that
 * time as time away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EducationUI;
using FairyGUI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Worlds, rebirth, the timed event task and offline earnings (J20, J22, J23, J24). Every test
/// leaves the game in main on the education scene.
/// </summary>
public class WorldTests
{
    /// <summary>
    /// Expression-bodied properties are evaluated on each use, so after a reload they point at the
    /// new scene's data instead of the old one's.
    /// </summary>
    static EducationData Data => EducationNode.Instance.mainData;
    static PopupManager Popups => SingletonData<PopupManager>.Instance;
    static EventData World(string key) => DataHandler<EventDataHandler>.Instance.getEventData(key);

    static void Start()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        CloseWindows();
    }

    static void CloseWindows()
    {
        // A window closes through its own close button, so one that pays (offline gold) is not queued again.
        for (int i = 0; i < 5 && Popups.GetTopWindow() != null; i++)
        {
            // When the top window has no close button at that path, Click returns false and every
            // window is hidden instead; there are at most five rounds, each followed by one
            // second.
            if (!GameHost.Click(Popups.GetTopWindow().ResourceName + "/adapterNode/closeButton"))
                Popups.HideAllWindow();
            GameRun.Seconds(1);
        }
    }

    static void ReachLevel(int level)
    {
        // Each round adds exactly the experience the next level needs and then calls upgradeLevel;
        // the loop stops after 50 rounds even if the level is not reached.
        for (int i = 0; i < 50 && Data.userData.userLevel < level; i++)
        {
            Data.userData.addExp(Data.getNeedExp(Data.userData.userLevel + 1));
            Data.upgradeLevel();
        }
        // The pause lets level-up windows appear so that CloseWindows can clear them.
        GameRun.Seconds(1);
        CloseWindows();
    }

    /// <summary>Runs the action and waits until the education scene is built again; returns the scenes loaded.</summary>
    static List<string> Reload(Action action)
    {
        // The current node is kept so that the wait can tell the rebuilt scene from the one being
        // left.
        var node = EducationNode.Instance;
        var scenes = new List<string>();
        // Records each loaded scene under its SceneName enum name, such as Loading and then
        // Education for a trip.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> loaded = (scene, mode) => scenes.Add(((SceneName)scene.buildIndex).ToString());
        SceneManager.sceneLoaded += loaded;
        action();
        // Waits up to 30 s for a different EducationNode with no TransitionWindow on top; the
        // handler is removed before the assert, so a timeout does not leave it attached.
        bool done = GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance != node
            && !(Popups.GetTopWindow() is TransitionWindow), 30);
        SceneManager.sceneLoaded -= loaded;
        Assert.True(done, "the education scene did not come back");
        return scenes;
    }

    static void ClickWorld(int index)
    {
        GameRun.Click("EducationAdapterNode/mainNode/bottonNode/tabBtn1");
        var list = (GList)GRoot.inst.FindByPath("EducationAdapterNode/mainNode/bottonNode/cellList");
        GameRun.Seconds(0.5f);
        // Clicks the list at the point ScrollIntoView returns for the row at that index, after the
        // row is scrolled into view.
        var centre = GameRun.ScrollIntoView(list.GetChildAt(index));
        Assert.True(GameHost.Click("EducationAdapterNode/mainNode/bottonNode/cellList", centre.x, centre.y));
        GameRun.Seconds(0.5f);
    }

    static void GoTo(string key)
    {
        // Already in that world: nothing is done and no reload happens.
        if (SingletonData<SettingManager>.Instance.currentSceneName == key)
            return;
        CloseWindows();
        // Forces the world open so that the reload is not stopped by its level requirement.
        World(key).status = EventStatus.Unlock;
        Reload(() =>
        {
            // Saves the offline time of the world being left, stores the key as the current scene
            // name, then asks PopupManager to rebuild the scene.
            DataHandler<EventDataHandler>.Instance.updateLastOfflineTime(Data.currentEventData);
            Common.SetStringToUserDefaults(key, "currentSceneName");
            Popups.ReloadEducationScene(key);
        });
        CloseWindows();
    }

    static void BackToMain()
    {
        GoTo("main");
        Assert.Equal("main", Data.currentEventData.config.Key);
        Assert.Equal((int)SceneName.Education, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void WorldsTabTravelsAndMainKeepsItsState()
    {
        Start();
        try
        {
            BackToMain();
            ReachLevel(10);
            // Locking event1 makes its row show the RebirthWindow instead of travelling at once.
            World("event1").status = EventStatus.Lock;
            // Gold added in main, so that the return trip can show that main's gold was kept.
            Data.addGold(1234, false, true);
            int mainLevel = Data.userData.userLevel;

            // A locked world whose level is reached offers itself; its button moves there.
            ClickWorld(1);
            Assert.IsType<RebirthWindow>(Popups.GetTopWindow());
            var scenes = Reload(() => GameRun.Click("RebirthMainNode/adapterNode/mainNode/goBtn"));
            // Travelling goes through the Loading scene and then Education.
            Assert.Equal(new[] { "Loading", "Education" }, scenes);
            Assert.Equal("event1", Data.currentEventData.config.Key);
            // ExtraPrefix becomes the world key, and the world's tables are saved under names that
            // begin with it, as in the event1_ keys below.
            Assert.Equal("event1", DataHandlerUtils.ExtraPrefix);
            Assert.Equal(EventStatus.Unlock, World("event1").status);
            var resources = DataHandler<ResourceDataHandler>.Instance;
            // The shown gold equals the cached count under event1's own goldKey; main's count is
            // read from its own key for the check on the way back.
            Assert.Equal(resources.GetCacheData(World("event1").goldKey).count, Data.getRealGold);
            double mainGold = resources.GetCacheData(World("main").goldKey).count;
            // Gold earned in event1 must not reach main's total.
            Data.addGold(77, false, true);

            // event4 only says "coming soon".
            ReachLevel(25);
            ClickWorld(4);
            Assert.IsType<ComingSoonWindow>(Popups.GetTopWindow());
            // The window has only the double button here; pressing it must close the window.
            GameRun.Click("ComingSoonMainNode/adapterNode/mainNode/doubleBtn");
            GameRun.Seconds(1);
            Assert.Null(Popups.GetTopWindow());

            // main is unlocked, so its row goes straight back.
            Reload(() => ClickWorld(0));
            Assert.Equal("main", Data.currentEventData.config.Key);
            // Back in main, the gold and level match the values from before the trip, without the
            // 77 gold earned in event1.
            Assert.Equal(mainGold, Data.getRealGold);
            Assert.Equal(mainLevel, Data.userData.userLevel);
        }
        finally
        {
            BackToMain();
        }
    }

    [Fact]
    public void ATripReleasesTheWorldItLeavesWithItsHouseButtonsAndAimMarker()
    {
        Start();
        try
        {
            BackToMain();
            var button = (HouseBtn)EducationNode.Instance.worldNode.GetChild("houseBtn2");
            AimNode aim = EducationNode.Instance._aimNode;
            // Builds a delegate bound to the node's updateStatus by name, so that Exists can find
            // the timer the node registered for it.
            var aimUpdate = (TimerCallback)Delegate.CreateDelegate(typeof(TimerCallback), aim, "updateStatus");
            Assert.True(Timers.inst.Exists(aimUpdate));
            GoTo("event1");
            // Leaving main must dispose the house button and its gold node and remove the aim
            // timer.
            Assert.True(button.isDisposed && button.goldNode.isDisposed);
            Assert.False(Timers.inst.Exists(aimUpdate));
        }
        finally
        {
            BackToMain();
        }
    }

    [Fact]
    public void RebirthGivesGemsRaisesOutputAndStartsTheWorldOver()
    {
        Start();
        try
        {
            GoTo("event1");
            EventRebirthData rebirth = Data.currentEventData.rebirthData;
            ReachLevel(rebirth.targetLevel);
            Data.addGold(500, false, true);
            // Reaching the target level with some gold makes the rebirth button visible.
            Assert.True(GRoot.inst.FindByPath("EducationAdapterNode/mainNode/rebirthBtn").visible);
            // main's unprefixed house table is read now, to show that rebirth in event1 leaves it
            // alone.
            string mainHouses = PlayerPrefsUtils.GetString("house");
            // The reward is computed from the rebirth data at the current level before the click;
            // for example, 100 gems and a reward of 25 should give 125.
            double gem = Data.getTotalGem, reward = rebirth.getGem(Data.userData.userLevel);
            float output = rebirth.humanOutput;
            int count = rebirth.count;

            GameRun.Click("EducationAdapterNode/mainNode/rebirthBtn");
            Assert.IsType<EventRebirthWindow>(Popups.GetTopWindow());
            Reload(() => GameRun.Click("EventRebirthMainNode/adapterNode/mainNode/tripleBtn"));

            Assert.Equal("event1", Data.currentEventData.config.Key);
            // Compared to three decimal places, since gem totals are doubles.
            Assert.Equal(gem + reward, Data.getTotalGem, 3);
            Assert.Equal(count + 1, rebirth.count);
            Assert.True(rebirth.humanOutput > output);
            Assert.Equal(1, Data.userData.userLevel);
            Assert.Equal(0, Data.getRealGold);
            // needClearData is false after the reload, so the world's reset has already been
            // applied.
            Assert.False(World("event1").needClearData);
            Assert.Equal(mainHouses, PlayerPrefsUtils.GetString("house"));
        }
        finally
        {
            BackToMain();
        }
    }

    [Fact]
    public void RebirthClearsOnlyTheWorldsOwnTables()
    {
        Start();
        try
        {
            GoTo("event1");
            // Every event1 table is filled with an empty object so that a clear must remove each
            // one, and the unprefixed tables are read first for comparison.
            string[] cleared = { "user", "house", "human", "disaster", "adProp", "adTapHouse", "adFreeUpgrade", "unlockSystem" };
            foreach (string table in cleared)
                PlayerPrefsUtils.SetString("event1_" + table, "{}");
            string[] kept = { "user", "house", "event", "resource", "guide" };
            var before = kept.ToDictionary(key => key, key => PlayerPrefsUtils.GetString(key));

            // With event1 active, the clear must remove only the tables carrying its prefix; a
            // removed key reads back as null.
            ConfigHandler<ModuleManager>.Instance.ClearGameDataByPrefix();

            Assert.All(cleared, table => Assert.Null(PlayerPrefsUtils.GetString("event1_" + table)));
            Assert.All(kept, key => Assert.Equal(before[key], PlayerPrefsUtils.GetString(key)));
            // Reloads so the game rebuilds event1 from the cleared tables before the finally block
            // moves on.
            Reload(() => Popups.ReloadEducationScene("event1"));
        }
        finally
        {
            BackToMain();
        }
    }

    [Fact]
    public void EventTaskRewardRunsItsDisastersUntilExpiry()
    {
        Start();
        try
        {
            GoTo("event1");
            EventTaskData task = Data.currentEventData.taskData;
            // A task that is already complete is cleared so that it can run again in this test.
            if (task.complete)
                Data.currentEventData.eventClearData();
            float output = Data.outputMultipleObject.result;

            // Waits up to the task's target time plus 10 s for its window to appear.
            Assert.True(GameRun.Until(() => Popups.GetTopWindow() is EventAlibabaWindow, task.config.Target.Time + 10));
            GameRun.Click("EventAlibabaMainNode/adapterNode/closeButton");
            GameRun.Seconds(1.5f);
            // About 1.5 s have passed since the reward started, so the remaining time must be
            // within 3 s below the full reward time.
            Assert.InRange(Data.eventTaskRemainTime, task.config.Reward.Time - 3, task.config.Reward.Time);
            // The multiplier must be the earlier value times the reward's HumanOutput, for example
            // 2 times 3 giving 6.
            Assert.Equal(output * task.config.Reward.HumanOutput, Data.outputMultipleObject.result, 3);
            var taskDisasters = EducationNode.Instance.unitMgr.disasters.Cast<Disaster>().Where(d => d.disasterData.isEventTask).ToList();
            Assert.NotEmpty(taskDisasters);
            // A save keeps the task disasters as they are now, raised to their top levels after loading.
            DataHandler<DisasterDataHandler>.Instance.SaveCacheData();
            // The saved eventTaskList must hold the first task disaster with the same speed level
            // as the live one.
            var saved = JsonParse.DeserializeObject<Dictionary<string, object>>(PlayerPrefsUtils.GetString("event1_disaster"));
            var first = DictionaryConvert.listValue(saved, "eventTaskList", null)[0].toDictionary();
            Assert.Equal(Data.eventTaskDisasterDatas[0].speedData.level, first.dictionaryValue("speed").intValue("level"));
            var top = EducationNode.Instance.topNode;
            Assert.True(top.alibabaNode.visible);
            string shown = top.alibabaNode.timeLabel.text;
            // The timer label must change within 2 s, which shows that the countdown is running.
            GameRun.Seconds(2);
            Assert.NotEqual(shown, top.alibabaNode.timeLabel.text);

            // After the full reward time, the multiplier returns to its earlier value, the task
            // disasters are gone and the timer node is hidden.
            GameRun.Seconds(task.config.Reward.Time);
            Assert.True(Data.eventTaskRemainTime <= 0);
            Assert.Equal(output, Data.outputMultipleObject.result, 3);
            Assert.DoesNotContain(EducationNode.Instance.unitMgr.disasters.Cast<Disaster>(), d => d.disasterData.isEventTask);
            Assert.False(top.alibabaNode.visible);
        }
        finally
        {
            BackToMain();
        }
    }

    /// <summary>Leaves focus, lets the given seconds pass on the world's offline clock and comes back.</summary>
    static void AwayFor(int seconds)
    {
        UnityEngine.Engine.SendMessageToAll("OnApplicationFocus", false);
        // Setting lastOfflineTime back by the given seconds while focus is off makes the game
        // count that much time away when focus returns.
        Data.currentEventData.lastOfflineTime -= seconds;
        UnityEngine.Engine.SendMessageToAll("OnApplicationFocus", true);
        GameRun.Seconds(2);
    }

    static double Paid(int seconds)
    {
        // Expected pay is the offline output for that many seconds times offlineCF.
        return Data.getOfflineOutputByTime(seconds) * DataHandler<OfflineDataHandler>.Instance.offlineConfig.offlineCF;
    }

    [Fact]
    public void OfflineRewardPaysOnCloseAndDoubleWithoutAdPaysNothing()
    {
        Start();
        BackToMain();
        AwayFor(600);
        Assert.IsType<OfflineRewardWindow>(Popups.GetTopWindow());
        var offline = DataHandler<OfflineDataHandler>.Instance;
        double reward = offline.offlineAddGold;
        // The upper bound of one extra second allows for a tick during the focus change.
        Assert.InRange(reward, Paid(600), Paid(601));

        // No ad fills: the wait for it times out and the window stays, unpaid.
        GameRun.Click("OfflineRewardMainNode/adapterNode/mainNode/doubleBtn");
        // Six seconds let the wait for the ad time out.
        GameRun.Seconds(6);
        Assert.IsType<OfflineRewardWindow>(Popups.GetTopWindow());
        Assert.Equal(reward, offline.offlineAddGold, 3);

        // The gold also brings experience, and a level reached on the way pays its own gold.
        double gold = Data.getRealGold;
        // Closing pays the reward and resets offlineAddGold to zero; the gold gained is at least
        // the reward, with a small tolerance, and more if a level reached on the way pays too.
        Assert.True(GameHost.Click("OfflineRewardMainNode/adapterNode/closeButton"));
        Assert.Equal(0, offline.offlineAddGold);
        Assert.True(Data.getRealGold - gold >= reward - 1e-6);
        GameRun.Seconds(1);
        CloseWindows();
    }

    [Theory]
    [InlineData(30, 0)]
    [InlineData(600, 600)]
    [InlineData(100000, 7200)]
    public void OfflineRewardCountsFromMinTimeUpToMaxTime(int away, int paid)
    {
        Start();
        BackToMain();
        var offline = DataHandler<OfflineDataHandler>.Instance;
        AwayFor(away);
        // A paid value of zero means no reward window is expected, and the test ends there.
        if (paid == 0)
        {
            Assert.Null(Popups.GetTopWindow());
            return;
        }
        Assert.IsType<OfflineRewardWindow>(Popups.GetTopWindow());
        // The clock may tick a second while focus goes off and on.
        Assert.InRange(offline.offlineAddGold, Paid(paid), Paid(paid + 1));
        CloseWindows();
    }
}
