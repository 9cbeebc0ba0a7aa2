using System;
using System.Collections.Generic;
using EducationUI;
using FairyGUI;
using GuideUI;
using UnityEngine;
using Xunit;

/// <summary>J25-J27: the guide engine, the first tutorial (guide 1) and the feature tutorials (guides 2-9).</summary>
public class GuideTests
{
    const string Prompt = "SimpleAlertMainNode/adapterNode/";
    const string Mask = "GuideNodeLayer/maskTop";
    const string Hand = "GuideNodeLayer/guideGesture";
    /// <summary>Host output lines: the loading step that asks whether to skip the guides, and the main scene's load.</summary>
    const string Started = "until StepCheckGuide", Loaded = "until SceneLoaded buildIndex Education";

    [Fact]
    public void J25_ATriggeredGuideShowsItsStepsOnTheLayerLeadsToItsTargetAndIsSavedDone()
    {
        GuideDataHandler guides = Pending(7);
        GameRun.Click("EducationAdapterNode/mainNode/bottonNode/tabBtn1");
        EducationData data = EducationNode.Instance.mainData;
        data.addGold(data.humanData.outputCost);
        Assert.True(GameRun.Until(() => Current() == 7, 3));
        // The dialogue's show-in transition plays before it takes a tap.
        GameRun.Seconds(2);
        GuideNodeLayer layer = Global.Instance.GuideLayer;
        Assert.True(layer.visible);
        Assert.Equal(Common.LocalizedStringForKey("Guide7Step1Text1"), layer.npcTextLabel.text);

        Tap(Mask);
        Assert.True(GameRun.Until(() => layer.guideGesture.gesturesNode.visible, 3));
        Tap(Hand);
        Assert.Equal(2, EducationNode.Instance.bottonNode.currentMenuIndex);
        GLoader icon = EducationNode.Instance.bottonNode.getCellNode(MenuCellNodeType.HumanOutput).node.iconNode;
        Assert.True(Vector2.Distance(icon.LocalToGlobal(icon.size * 0.5f), layer.guideGesture.LocalToGlobal(Vector2.zero)) < 1);
        int level = data.humanData.outputLevel;
        Tap(Hand);

        Assert.Equal(level + 1, data.humanData.outputLevel);
        Assert.False(guides.IsGuiding);
        Assert.False(layer.visible);
        guides.ReloadUserData();
        Assert.True(guides.GetGuideComplete(7));
        Assert.Null(guides.GetGuideInstanceData(7));
    }

    [Fact]
    public void J25_AcceptingTheSkipPromptOfAFreshStartMarksEveryGuideDone()
    {
        string log = GameRun.RunHost(GameRun.NewDataPath(), Started, "wait 1", "show", "click " + Prompt + "confirmButton", Loaded, "wait 2", "show", "quit");
        string[] dumps = log.Split("GRoot (GRoot)");
        Assert.Contains("SimpleAlertMainNode", dumps[1]);
        Assert.Contains("EducationAdapterNode", dumps[2]);
        Assert.DoesNotContain("guide.GetGuideCurrentStep", log);
    }

    [Fact]
    public void J26_OnAFirstStartGuideOneLeadsFromHouseOneToTheDisasterAndDoesNotComeBack()
    {
        string data = GameRun.NewDataPath();
        // Each dialogue takes a tap once its show-in transition (a second) and its typing are done.
        string first = GameRun.RunHost(data, Started, "wait 1", "click " + Prompt + "cancelButton",
            "until Guide1GuideStep1", "wait 3", "click " + Mask, "wait 3", "click " + Mask,
            "until Guide1GuideStep2", "wait 2", "click EducationAdapterNode/mainNode/worldNode/eventNode0/houseNode1",
            "until Guide1GuideStep4", "wait 2", "click " + Mask,
            "until Guide1GuideStep5", "wait 2", "click " + Hand,
            "until Guide1GuideStep7", "wait 2", "click " + Mask, "until guide1_end", "quit");
        string second = GameRun.RunHost(data, Loaded, "wait 4", "quit");

        int at = 0;
        for (int step = 1; step <= 7; step++)
        {
            at = first.IndexOf("guide.GetGuideCurrentStep.Guide1GuideStep" + step, at);
            Assert.True(at >= 0, "step " + step);
        }
        Assert.Contains("guide1_end", first);
        Assert.Contains("SceneLoaded buildIndex Education", second);
        Assert.DoesNotContain("Guide1GuideStep", second);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(5)]
    [InlineData(8)]
    [InlineData(9)]
    public void J27_AFeatureGuideStartsOnItsConditionAndLeadsToItsTarget(int guide)
    {
        GuideDataHandler guides = Pending(guide);
        try
        {
            switch (guide)
            {
                case 3:
                    // event1 opens at level 10; the next exp gain tells the guide.
                    LevelTo(10);
                    EducationNode.Instance.mainData.addExp(1);
                    break;
                case 5:
                    // The tap-house boost unlocks at level 3; checked every second.
                    LevelTo(3);
                    break;
                case 8:
                    LevelTo(6);
                    EducationNode.Instance.mainData.addGold(EducationNode.Instance.mainData.disasterDatas[0].outputData.cost);
                    break;
                case 9:
                    // Level 10 without the second disaster (the world starts over, as a rebirth does, if
                    // it has one); the guide gives the gold to buy it.
                    if (EducationNode.Instance.mainData.disasterDatas[1].count != 0)
                    {
                        DataHandler<EventDataHandler>.Instance.updateEventClearData(EducationNode.Instance.mainData.currentEventData, true);
                        World("main");
                    }
                    LevelTo(10);
                    break;
            }
            Assert.True(GameRun.Until(() => Current() == guide, 3));
            Follow();
            Assert.True(guides.GetGuideComplete(guide));
            if (guide == 9)
                Assert.Equal(1, EducationNode.Instance.mainData.disasterDatas[1].count);
        }
        finally
        {
            Home();
        }
    }

    [Fact]
    public void J27_GuideTwoStartsWithTheNextLevelsExpAndEndsOnTheLevelUpButton()
    {
        GuideDataHandler guides = Pending(2);
        GameUserData user = EducationNode.Instance.mainData.userData;
        try
        {
            // The exp part of addExp; its automatic level-up would spend the exp before the check.
            user.addExp(user.getLevelExp(user.userLevel + 1));
            GuideDataHandler.PostNotificationGuide2();
            GameRun.Seconds(0.5f);
            Assert.Equal(2, Current());
            Tap(Mask);
            EducationNode.Instance.topNode.levelUpBtn.onClick.Call();
            GameRun.Seconds(0.5f);
            Assert.True(guides.GetGuideComplete(2));
        }
        finally
        {
            Home();
        }
    }

    [Fact]
    public void J27_GuideFourStartsBackHomeInWorldEventOneOnly()
    {
        GuideDataHandler guides = Pending(4);
        try
        {
            GameRun.Seconds(1);
            Assert.Equal(0, Current());
            World("event1");
            Assert.True(GameRun.Until(() => Current() == 4, 2));
            Follow();
            Assert.True(guides.GetGuideComplete(4));
        }
        finally
        {
            Home();
        }
    }

    [Fact]
    public void J27_GuideSixStartsWhenTheGameStartsWithEventOneOpenAndRebirthUnlocked()
    {
        GuideDataHandler guides = Pending(6);
        try
        {
            LevelTo(5);
            EventDataHandler events = DataHandler<EventDataHandler>.Instance;
            events.unlockEvent(events.getEventData("event1"));
            EducationNode old = EducationNode.Instance;
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
            // The game starts again; the skip prompt shows if this game has not answered it yet.
            if (GameRun.Until(() => GRoot.inst.FindByPath(Prompt + "cancelButton") != null || (EducationNode.Instance != null && EducationNode.Instance != old), 20)
                    && EducationNode.Instance == null)
                GameRun.Click(Prompt + "cancelButton");
            Assert.True(GameRun.Until(() => Current() == 6, 20));
            Follow();
            Assert.True(guides.GetGuideComplete(6));
        }
        finally
        {
            Home();
        }
    }

    static int Current()
    {
        GuideDataHandler guides = DataHandler<GuideDataHandler>.Instance;
        return guides.IsGuiding ? guides.CurrentGuideData.GuideConfig.Id : 0;
    }

    /// <summary>Ends a running guide, leaves only the given guides to do and starts the main world again.</summary>
    static GuideDataHandler Pending(params int[] ids)
    {
        GameRun.Boot();
        GuideDataHandler guides = DataHandler<GuideDataHandler>.Instance;
        if (guides.IsGuiding)
            guides.EndGuideData();
        // A guide cut off by a scene reload (in another test) leaves its layer and the control behind.
        if (Global.Instance.controlType == GlobalControlType.Guide)
        {
            Global.Instance.HiddenGuideLayerNode();
            Global.Instance.controlType = GlobalControlType.User;
        }
        for (int id = 1; id <= 9; id++)
        {
            var record = new Dictionary<string, object> { { "id", id }, { "triggerCount", 0 }, { "completeCount", 0 }, { "stepId", 0 }, { "complete", Array.IndexOf(ids, id) < 0 } };
            guides.SetUserData(id.ToString(), record, false);
        }
        guides.SaveUserData();
        SingletonData<PopupManager>.Instance.HideAllWindow();
        World("main");
        return guides;
    }

    /// <summary>Switches world as the world list does, and waits until the new scene is up with no popup.</summary>
    static void World(string key)
    {
        EducationNode old = EducationNode.Instance;
        Common.SetStringToUserDefaults(key, "currentSceneName");
        SingletonData<PopupManager>.Instance.ReloadEducationScene(key);
        Assert.True(GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance != old
            && SingletonData<PopupManager>.Instance.GetTopWindow() == null, 30));
    }

    /// <summary>Back to the main world with no popup, for the tests after.</summary>
    static void Home()
    {
        SingletonData<PopupManager>.Instance.HideAllWindow();
        if (EducationNode.Instance == null || EducationNode.Instance.mainData.currentEventData.config.Key != "main")
            World("main");
    }

    static void LevelTo(int level)
    {
        EducationData data = EducationNode.Instance.mainData;
        while (data.userData.userLevel < level)
        {
            data.userData.addExp(data.userData.getLevelExp(data.userData.userLevel + 1));
            data.upgradeLevel(0);
        }
        SingletonData<PopupManager>.Instance.HideAllWindow();
    }

    static void Tap(string path)
    {
        GameRun.Click(path);
        GameRun.Seconds(0.5f);
    }

    /// <summary>Goes through the guide as a player does: a tap on the dialogue, then on the spot the hand points at.</summary>
    static void Follow()
    {
        GuideDataHandler guides = DataHandler<GuideDataHandler>.Instance;
        for (int i = 0; i < 6 && guides.IsGuiding; i++)
        {
            Tap(Mask);
            if (guides.IsGuiding)
                Tap(Hand);
        }
    }
}
