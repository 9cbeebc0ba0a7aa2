/*
 * Tests the platform hooks by sending Unity lifecycle messages, key presses and taps into a booted
 * game and checking the log it writes, the saved prefs file and the popup stack. Most tests call
 * Setup first, so that no guide or popup is in the way of what they check. Two tests start a
 * separate host run with a fresh data folder from DataPathWithTheFirstGuideDone, drive it with a
 * script of steps, and then read its output log and its PlayerPrefs.json. The test-panel tests
 * find list cells by their title through ClickTestCell.
 */
using System;
using System.IO;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using TestUI;
using UnityEngine;
using Xunit;

/// <summary>J37-J44: notifications, pause and focus, the back key, native messages, the server clock, the test panel, the FPS overlay and the screenshot helper.</summary>
public class PlatformTests
{
    /// <summary>
    /// Read on each use and not cached, because the world-change tests replace
    /// EducationNode.Instance.
    /// </summary>
    static EducationData Main => EducationNode.Instance.mainData;
    static PopupManager Popups => SingletonData<PopupManager>.Instance;

    /// <summary>Guides done and no popup open.</summary>
    static void Setup()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        Popups.HideAllWindow();
        // Lets the closed windows finish before any test starts its own steps.
        GameRun.Seconds(0.5f);
    }

    [Fact]
    public void J37_J38_FocusLossSavesAndSchedulesTheComeBackNotificationAndAClickedOneIsRescheduled()
    {
        Setup();
        // The file is deleted first, so finding it afterwards proves that this focus loss wrote
        // it.
        string saved = Path.Combine(GameRun.DataPath, "PlayerPrefs.json");
        File.Delete(saved);
        // The notification repeats with offlineMaxTime as both its delay and its period.
        string schedule = "UTNotifications.ScheduleNotificationRepeating id 0 in " + Main.offlineMaxTime + "s, every " + Main.offlineMaxTime + "s: ";
        string text = string.Format(Common.LocalizedStringForKey("LocalNotificationContentLogin{0}"), ObjectConvert.toMPString(Main.getMaxOfflineReward()));

        // Only the log written during the focus loss is kept; focus comes back straight after so
        // the game runs on as normal.
        string log = GameRun.Log(() => Engine.SendMessageToAll("OnApplicationFocus", false));
        Engine.SendMessageToAll("OnApplicationFocus", true);
        Assert.True(File.Exists(saved));
        int cancel = log.IndexOf("UTNotifications.CancelNotification 0");
        // The cancel of id 0 must appear, and the schedule must come after it in the log, so the
        // old notification is cleared before the new one is set.
        Assert.True(cancel >= 0 && log.IndexOf(schedule, cancel) > cancel);
        Assert.Contains(text, log);

        // Receiving a Login notification must cancel and reschedule id 0, just as a focus loss
        // does.
        log = GameRun.Log(() => SingletonData<NotificationManager>.Instance.ReceiveNotification(new UTNotifications.ReceivedNotification((int)Common.LocalNotificationType.Login)));
        Assert.Contains("UTNotifications.CancelNotification 0", log);
        Assert.Contains(schedule, log);
    }

    [Fact]
    public void J38_PauseHoldsThePropTimersAndResumeRestoresThemAndShowsTheQueuedPopup()
    {
        Setup();
        Main.humanExplosionAddRemainTime();
        GameRun.Seconds(0.5f);
        Engine.SendMessageToAll("OnApplicationPause", true);
        double atPause = Main.multipleHumanExplosionData.remainTime;
        // Three seconds pass while paused. If the timer ran on, remainTime would be about atPause
        // - 3; the assert allows only half a second of loss.
        GameRun.Seconds(3);
        // The popup is queued during the pause, and it must appear only once the game resumes.
        Popups.AddPopupOption(PopupNodeOption.LevelupShow);
        Engine.SendMessageToAll("OnApplicationPause", false);
        Assert.True(Main.multipleHumanExplosionData.remainTime > atPause - 0.5);
        Assert.IsType<LevelUpWindow>(Popups.GetTopWindow());
        Popups.HideAllWindow();
        // Clears the prop timer so that later tests do not start with it running.
        Main.multipleHumanExplosionData.setRemainTime(0);
    }

    [Fact]
    public void J39_EscapeClosesTheTopWindowOrElseAsksToQuit()
    {
        Setup();
        Popups.ShowWindow<TestWindow>();
        GameRun.Seconds(0.5f);
        Input.SetKeyDown(KeyCode.Escape);
        GameRun.Seconds(1);
        // The first Escape closes the open TestWindow.
        Assert.Null(Popups.GetTopWindow());

        Input.SetKeyDown(KeyCode.Escape);
        GameRun.Seconds(0.5f);
        // With no window open, Escape asks to quit with a SimpleAlertWindow, and the next Escape
        // closes that alert.
        Assert.IsType<CommonUI.SimpleAlertWindow>(Popups.GetTopWindow());
        Input.SetKeyDown(KeyCode.Escape);
        GameRun.Seconds(1);
        Assert.Null(Popups.GetTopWindow());
    }

    /// <summary>A new data folder where the first guide is done and the skip prompt answered, so nothing covers the screen in the host.</summary>
    static string DataPathWithTheFirstGuideDone()
    {
        string data = GameRun.NewDataPath();
        Directory.CreateDirectory(data);
        // Writes guide 1 as complete and sets SkipGuide, as escaped JSON inside the prefs JSON.
        File.WriteAllText(Path.Combine(data, "PlayerPrefs.json"),
            "{\"guide\":\"{\\\"1\\\":{\\\"id\\\":1,\\\"triggerCount\\\":1,\\\"completeCount\\\":1,\\\"stepId\\\":7,\\\"complete\\\":true}}\","
            + "\"userDefaults\":\"{\\\"SkipGuide\\\":true}\"}");
        return data;
    }

    [Fact]
    public void J39_TheQuitAlertsOkSavesAndQuitsTheHost()
    {
        string data = DataPathWithTheFirstGuideDone();
        // Script steps for the host: wait for the Education scene, press Escape, then tap the
        // alert's confirm button.
        string log = GameRun.RunHost(data, "until SceneLoaded buildIndex Education", "wait 4", "key Escape", "wait 1", "click SimpleAlertMainNode/adapterNode/confirmButton", "wait 3");
        // Every later event is looked for after the focus-loss entry, so the order focus loss,
        // pause, quit is enforced.
        int ok = log.IndexOf("OnApplicationFocus:focusStatus.False");
        Assert.True(ok >= 0);
        Assert.True(log.IndexOf("OnApplicationPause:True", ok) > ok);
        Assert.True(log.IndexOf("OnApplicationQuit", ok) > ok);
        // The saved offline time sits inside escaped JSON and must start with a digit from 1 to 9,
        // so a real time was written.
        Assert.Matches("\\\\\"lastOfflineTime\\\\\":[1-9]", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
    }

    [Fact]
    public void J40_AUrlSchemeWaitsForTheOpenPopupAndDidBecomeActiveRuns()
    {
        Setup();
        Popups.ShowWindow<TestWindow>();
        GameRun.Seconds(0.5f);
        string log = GameRun.Log(() => Engine.SendMessageToAll("OnURLScheme", "game://gift"));
        // While a popup is open, the URL scheme is held back and not handled.
        Assert.DoesNotContain("PopupManager URL scheme", log);
        // Once the popups are hidden and the queue is triggered, the held URL is handled.
        log = GameRun.Log(() => { Popups.HideAllWindow(); Popups.TriggerPopupOption(); });
        Assert.Contains("PopupManager URL scheme game://gift", log);

        Assert.Contains("游戏回复", GameRun.Log(() => Engine.SendMessageToAll("DidBecomeActive", "")));
    }

    [Fact]
    public void J41_TheClockIsDeviceTimeWithTheServerOffsetAndPostsTheDayTurn()
    {
        GameRun.Boot();
        NTPManager clock = NTPManager.Instance;
        // With no server time set yet, the clock matches device time to within a second.
        Assert.InRange(clock.time - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -1, 1);
        int days = 0;
        object owner = new object();
        // The owner object is the key used to unregister in finally.
        NotificationCenter.Default.Register(NTPNotification.PassZeroTime, owner, (NotificationMessage msg) => days++);
        try
        {
            // 23:59:50 at the server (UTC+8), then 10 s past its midnight.
            long beforeMidnight = new DateTimeOffset(DateTime.UtcNow.Date.AddHours(16).AddSeconds(-10)).ToUnixTimeSeconds();
            clock.ServerTime = beforeMidnight;
            // After ServerTime is set, the clock reads that value plus at most one second of
            // running time.
            Assert.InRange(clock.time - beforeMidnight, 0, 1);
            GameRun.Seconds(2);
            Assert.Equal(0, days);
            // Moving 20 s on from 10 s before midnight crosses the server's midnight, so exactly
            // one PassZeroTime is posted.
            clock.ServerTime = beforeMidnight + 20;
            GameRun.Seconds(2);
            Assert.Equal(1, days);
        }
        finally
        {
            NotificationCenter.Default.RemoveRegister(NTPNotification.PassZeroTime, owner);
            // Resets the clock to the current time in seconds, so other tests see device time
            // again.
            clock.ServerTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() / 1000.0;
        }
    }

    /// <summary>
    /// Scans the list children for a matching title, scrolls that cell into view and taps the list
    /// at the point returned. An unknown title throws, so the test fails at once instead of going
    /// on with the wrong state.
    /// </summary>
    static void ClickTestCell(string title)
    {
        GList list = (GList)GRoot.inst.FindByPath("TestNode/adapterNode/list");
        for (int i = 0; i < list.numChildren; i++)
        {
            var cell = (TestCellNode)list.GetChildAt(i);
            if (cell.title == title)
            {
                Vector2 c = GameRun.ScrollIntoView(cell);
                Assert.True(GameHost.Click("TestNode/adapterNode/list", c.x, c.y));
                GameRun.Seconds(0.2f);
                return;
            }
        }
        throw new Exception("no test cell " + title);
    }

    [Fact]
    public void J42_TheTestPanelsActionsDoWhatTheirNamesSay()
    {
        Setup();
        GameRun.Click("EducationAdapterNode/mainNode/testButton");
        Assert.IsType<TestWindow>(Popups.GetTopWindow());

        double gold = Main.getTotalGold, gem = Main.getTotalGem;
        ClickTestCell("添加金币100000000");
        ClickTestCell("添加宝石100000000");
        // No experience left over, so the kills in the click's frames raise no level of their own.
        Main.userData.addExp(-Main.userData.exp);
        int level = Main.userData.userLevel;
        ClickTestCell("添加等级");
        // The gold is checked only as a lower bound of 1e24 above the start.
        Assert.True(Main.getTotalGold >= gold + 1e24);
        Assert.Equal(gem + 100000000, Main.getTotalGem);
        Assert.Equal(level + 1, Main.userData.userLevel);

        // With no server, the request only logs an error and the panel stays open.
        Assert.Contains("HTTPRequest Pay/googleIapValidating: no server", GameRun.Log(() => ClickTestCell("testRequest")));
        Assert.IsType<TestWindow>(Popups.GetTopWindow());

        ClickTestCell("测试离线奖励价值");
        Assert.IsType<OfflineRewardWindow>(Popups.GetTopWindow());
        Popups.HideAllWindow();
        // HideAllWindow closed the panel too, so it is opened again before the next cell is
        // tapped.
        Popups.ShowWindow<TestWindow>();
        GameRun.Seconds(0.5f);
        ClickTestCell("评价提醒");
        Assert.IsType<RateWindow>(Popups.GetTopWindow());
        Popups.HideAllWindow();
    }

    static void OpenTestPanel()
    {
        GameRun.Click("EducationAdapterNode/mainNode/testButton");
        Assert.IsType<TestWindow>(Popups.GetTopWindow());
    }

    /// <summary>
    /// The old node is kept, so the wait passes only once a new EducationNode exists with the
    /// expected event key and no popup open. The wait gives up after 30 s.
    /// </summary>
    static void ChangeWorldFromTestPanel(string title, string key)
    {
        EducationNode before = EducationNode.Instance;
        OpenTestPanel();
        ClickTestCell(title);
        Assert.True(GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance != before
            && Main.currentEventData.config.Key == key && Popups.GetTopWindow() == null, 30));
    }

    [Fact]
    public void J42_TheTestPanelsWorldTaskAndRebirthActions()
    {
        Setup();
        ChangeWorldFromTestPanel("切换到区域1", "event1");
        try
        {
            OpenTestPanel();
            double task = Main.eventTaskRemainTime;
            ClickTestCell("testAlibaba");
            // The task time grows by 20 s; the range allows for frame time that passes during the
            // tap.
            Assert.InRange(Main.eventTaskRemainTime - task, 19, 20);

            int rebirths = Main.currentEventData.rebirthData.count;
            double gem = Main.getTotalGem;
            // Adds gold before the rebirth, so the later check that gold is below 1e9 shows the
            // rebirth reset it.
            Main.addGold(1e9);
            EducationNode before = EducationNode.Instance;
            ClickTestCell("Rebirth");
            Assert.True(GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance != before && Popups.GetTopWindow() == null, 30));
            Assert.Equal("event1", Main.currentEventData.config.Key);
            Assert.Equal(rebirths + 1, Main.currentEventData.rebirthData.count);
            Assert.True(Main.getTotalGem > gem);
            Assert.True(Main.getRealGold < 1e9);
            // A needClearData that stays set would mean the event data was not settled after the
            // reload.
            Assert.False(Main.currentEventData.needClearData);
        }
        finally
        {
            // Always returns to the main world, so later tests do not start in event1.
            ChangeWorldFromTestPanel("切换到区域0", "main");
        }
    }

    [Fact]
    public void J42_TheTestPanelsAdPropActionBringsTheNextOfferIn4Seconds()
    {
        Setup();
        GameUserData user = DataHandler<UserDataHandler>.Instance.GameUserData;
        // Each pass adds exactly the experience still missing for the next level, then applies the
        // level up, until level 6.
        while (user.userLevel < 6)
        {
            user.addExp(Main.getNeedExp(user.userLevel + 1) - user.exp);
            Main.upgradeLevel(0);
        }
        Main.multipleSpaceSkillData.setRemainTime(0);
        GameRun.Seconds(1);
        AdPropUIData prop = Main.spaceSkillAdPropUIData;
        // Ends the current ad prop first, so that the offer counted below can only come from the
        // panel action.
        prop.setAdPropOverStatus();
        GameRun.Seconds(1);
        int offers = 0;
        OnPrepareAppearAdProp offered = config => offers++;
        prop.prepareAppearAdProp += offered;
        try
        {
            OpenTestPanel();
            ClickTestCell("设置广告道具");
            // Each check sleeps 40 ms, so real time also passes while the test waits up to 8 s.
            Assert.True(GameRun.Until(() => { System.Threading.Thread.Sleep(40); return offers > 0; }, 8));
        }
        finally
        {
            prop.prepareAppearAdProp -= offered;
            Popups.HideAllWindow();
        }
    }

    [Fact]
    public void J42_TheTestPanelsRestartDropsTheSavedDataAndLoadsAgain()
    {
        // The log shows the Loading scene was entered. The saved file no longer holds the gold the
        // first cell added (E+24) or a completed guide.
        string data = DataPathWithTheFirstGuideDone();
        // The panel is a list of 200x80 cells from (0, 80): add gold is the first, restart the fourth.
        string log = GameRun.RunHost(data, "until SceneLoaded buildIndex Education", "wait 4", "click EducationAdapterNode/mainNode/testButton", "wait 1",
            "click TestNode/adapterNode/list 100 120", "wait 1", "click TestNode/adapterNode/list 100 360", "wait 8", "quit");
        Assert.Contains("Loading sceneIndex:Loading", log);
        string saved = File.ReadAllText(Path.Combine(data, "PlayerPrefs.json"));
        Assert.DoesNotContain("E+24", saved);
        Assert.DoesNotContain("\\\"complete\\\":true", saved);
    }

    [Fact]
    public void J43_TheFpsFiguresFollowEachFramesTime()
    {
        GameRun.Boot();
        Assert.NotNull(Global.Instance.gameObject.GetComponent<FPSDisplay>());
        GameRun.Seconds(4);
        // After 4 s of steady steps, the FPS figure equals the step time GameRun.Dt, here shown as
        // 33.3 ms, 30 fps.
        Assert.InRange(Global.Instance.fpsDeltaTime, GameRun.Dt - 0.001f, GameRun.Dt + 0.001f);
        Assert.Contains("33.3 ms (30 fps)", GUI.drawnTexts);
        for (int i = 0; i < 10; i++)
            GameHost.Step(0.1f);
        // After ten 0.1 s frames, the figure lies between 0.07 and 0.085. It moves towards 0.1 but
        // lags behind each frame's time.
        Assert.InRange(Global.Instance.fpsDeltaTime, 0.07f, 0.085f);
    }

    [Fact]
    public void J44_AScreenshotCallsBackWithATextureOfTheObjectAFrameLater()
    {
        GameRun.Boot();
        GObject node = GRoot.inst.FindByPath("EducationAdapterNode/mainNode");
        Texture2D shot = null;
        ShareScreenshotsTextHelper.Screenshots(node, texture => shot = texture);
        // The callback does not run in the same frame as the request.
        Assert.Null(shot);
        GameRun.Seconds(0.2f);
        Assert.NotNull(shot);
        Assert.Equal((int)node.width, shot.width);
        // The helper's component is gone from Global once the shot is delivered.
        Assert.Null(Global.Instance.gameObject.GetComponent<ShareScreenshotsBehaviour>());
    }
}
