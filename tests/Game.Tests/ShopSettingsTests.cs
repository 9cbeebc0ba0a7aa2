/*
 * Drives the booted game through its UI and checks what appears on the root, in saved data and in
 * the log captured by GameRun.Log. Each test starts from Start, or from OpenSettings, which calls
 * Start, so guides are done and no popup is open. It then clicks FairyGUI paths and asserts on the
 * window on top of PopupManager. The shop tests cover a failed gem spend that opens the shop, a
 * store failure that leaves gems unchanged, an unverified purchase that sends no result, and where
 * the gem effect starts. The settings tests flip the switches, change the language across a
 * restart, try the name editor, and check the restore, subscription and support buttons.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CommonUI;
using EducationUI;
using FairyGUI;
using GameLib.NotificationCenter;
using GamePurchasing;
using SettingUI;
using ShopProductUI;
using Xunit;

/// <summary>
/// J28 and J30-J35: the gem shop reached by a failed gem spend, with the store answering unpaid
/// and the server gate holding back an unverified purchase; the settings window with its
/// language, sound and vibration switches, the hidden name editor, restore, subscription and
/// support.
/// </summary>
public class ShopSettingsTests
{
    /// <summary>
    /// Path prefix for every button in the settings window; a test appends the button name to it.
    /// </summary>
    const string Setting = "SettingMainNode/adapterNode/mainNode/";

    /// <summary>
    /// A getter, so each use reads the current EducationNode.Instance, which a scene rebuild after
    /// a language change replaces.
    /// </summary>
    static EducationNode Main { get { return EducationNode.Instance; } }

    /// <summary>The booted game with its guides done and no popup open.</summary>
    static void Start()
    {
        GameRun.Boot();
        DataHandler<GuideDataHandler>.Instance.TestCompleteAllGuide();
        SingletonData<PopupManager>.Instance.HideAllWindow();
        // Lets 0.2 s of game time pass after the windows are hidden, before any test clicks.
        GameRun.Seconds(0.2f);
    }

    static SettingWindow OpenSettings()
    {
        Start();
        GameRun.Click("EducationAdapterNode/mainNode/topNode/settingBtn");
        // IsType asserts and casts in one step, so the test fails here if the settings button did
        // not put a SettingWindow on top.
        return Assert.IsType<SettingWindow>(SingletonData<PopupManager>.Instance.GetTopWindow());
    }

    /// <summary>
    /// Collects only direct children of GRoot that are T, in child order, without searching nested
    /// objects; returns an empty list when there are none.
    /// </summary>
    static List<T> Shown<T>() where T : GObject
    {
        var list = new List<T>();
        for (int i = 0; i < GRoot.inst.numChildren; i++)
        {
            if (GRoot.inst.GetChildAt(i) is T)
                list.Add((T)GRoot.inst.GetChildAt(i));
        }
        return list;
    }

    [Fact]
    public void J28_AFailedGemSpendOpensTheShopAndTheStoreAnswersUnpaid()
    {
        Start();
        double gems = Main.mainData.getTotalGem;
        // Asking for one gem more than the total must fail, and after 0.2 s the shop list must be
        // on the root.
        Assert.False(Main.costGem(gems + 1));
        GameRun.Seconds(0.2f);
        GList list = GRoot.inst.FindByPath("ShopProductMainNode/adapterNode/mainNode/list").asList;
        List<ShopProductConfig> products = DataHandler<ShopDataHandler>.Instance.GetShopProducts("resourceGem");
        // Expects four cells, and each cell must hold the very config object, checked by
        // reference, that the shop handler returns for resourceGem at the same index.
        Assert.Equal(4, list.numChildren);
        for (int i = 0; i < products.Count; i++)
            Assert.Same(products[i], ((ShopProductCellNode)list.GetChildAt(i)).Config);

        // Clicks the first cell by its component name; in this host the store then answers with a
        // failure.
        GameRun.Click("ShopProductMainNode/adapterNode/mainNode/list/ShopProductCellNode");

        string failure = Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later.");
        // Searches every alert on the root, and the loop below closes alerts while one is on top,
        // because the test does not assume that only one alert is shown.
        Assert.Contains(Shown<SimpleAlertWindow>(), w => w.mainNode.adapterNode.contentLabel.text == failure);
        Assert.Equal(gems, Main.mainData.getTotalGem);
        while (SingletonData<PopupManager>.Instance.GetTopWindow() is SimpleAlertWindow)
            GameRun.Click("SimpleAlertMainNode/adapterNode/confirmButton");
        GameRun.Click("ShopProductMainNode/adapterNode/closeButton");
        // Once the shop is closed, StopReloadResourceGemUI must be false again.
        Assert.False(Main.StopReloadResourceGemUI);
    }

    [Fact]
    public void J28_APurchaseTheServerDoesNotVerifyGrantsNothing()
    {
        Start();
        double gems = Main.mainData.getTotalGem;
        var delivered = new List<NotificationMessage>();
        object owner = new object();
        // The collector is registered under a fresh owner so that the finally block can remove
        // exactly it, even if the simulated purchase throws.
        NotificationCenter.Default.Register("BuyProductResult", owner, delivered.Add);
        try
        {
            IAPManager.Instance.SimulatePurchaseForTest("com.example.idletycoon.gem1");
            GameRun.Seconds(1);
        }
        finally
        {
            NotificationCenter.Default.RemoveRegister(owner);
        }
        // No BuyProductResult message, unchanged gems and no popup: a purchase the gate does not
        // verify grants nothing and shows nothing.
        Assert.Empty(delivered);
        Assert.Equal(gems, Main.mainData.getTotalGem);
        Assert.Null(SingletonData<PopupManager>.Instance.GetTopWindow());
    }

    [Fact]
    public void J28_TheGemEffectStartsOnTheGemCounter()
    {
        Start();
        GemAddNode gemNode = Main.topNode.gemNode;
        // A snapshot taken before the animation, so the effect is the single GGraph that is not in
        // this list.
        List<GGraph> before = Shown<GGraph>();
        Main.runGemAnimation();
        GGraph effect = Assert.Single(Shown<GGraph>(), g => !before.Contains(g));
        // The effect must sit at the counter's centre, mapped from the counter's local space to
        // global and then to root space; for a 100x40 counter that is its local point (50,20).
        Assert.Equal(GRoot.inst.GlobalToLocal(gemNode.LocalToGlobal(gemNode.size * 0.5f)), effect.xy);
    }

    [Fact]
    public void J30_J32_SettingsShowTheLanguagesAndSwitchesAndTheSwitchesFlipAndStopTheMusic()
    {
        SettingWindow window = OpenSettings();
        SettingNode node = window.mainNode.adapterNode.mainNode;
        Assert.Equal(Common.LanguageList.ToArray(), node.languageBtn.values);
        Assert.Equal(Common.GetCurrentLanguage(), node.languageBtn.value);
        // In this host the status controller must be on its android page.
        Assert.Equal("android", node.status.selectedPage);
        Assert.Equal(SoundManager.getMusicSwitchSetting(), node.musicBtn.selected);
        Assert.Equal(SoundManager.getSFXSwitchSetting(), node.soundBtn.selected);
        Assert.Equal(Common.GetTapticEngineSwitch(), node.vibrationBtn.selected);

        // The starting values are read so that every later assertion holds whichever way the saved
        // switches begin.
        bool music = SoundManager.getMusicSwitchSetting();
        bool sfx = SoundManager.getSFXSwitchSetting();
        bool taptic = Common.GetTapticEngineSwitch();
        // Each music click runs under its own log capture; the first turns music to the opposite
        // state and the second turns it back, so the music setting ends where it began.
        string off = GameRun.Log(() => GameRun.Click(Setting + "musicBtn"));
        string on = GameRun.Log(() => GameRun.Click(Setting + "musicBtn"));
        GameRun.Click(Setting + "soundBtn");
        GameRun.Click(Setting + "vibrationBtn");
        // If music started on, the first click logs the stop and the second logs a volume line; if
        // it started off, the order is reversed.
        Assert.Contains(music ? "EducationBGM stopped" : "music EducationBGM volume", off);
        Assert.Contains(music ? "music EducationBGM volume" : "EducationBGM stopped", on);
        Assert.Equal(music, SoundManager.getMusicSwitchSetting());
        Assert.Equal(!sfx, SoundManager.getSFXSwitchSetting());
        // Vibration must flip in the saved defaults and in CommonConfig.TapticEngine alike.
        Assert.Equal(!taptic, Common.BoolFromUserDefaults("TapticEngineSwitch"));
        Assert.Equal(!taptic, CommonConfig.TapticEngine);
        // Plays the touch effect of the first disaster, so at least one disaster must exist; its
        // log holds the haptic trigger only while vibration is on.
        Func<string> tapHaptic = () => GameRun.Log(() => ((Disaster)Main.unitMgr.disasters[0]).nodeObject.playTouchEffect(true, false));
        Assert.Equal(!taptic, tapHaptic().Contains("TapticEngine.TriggerWarning"));
        // The second clicks put sound and vibration back to their starting values, and the haptic
        // check confirms it.
        GameRun.Click(Setting + "soundBtn");
        GameRun.Click(Setting + "vibrationBtn");
        Assert.Equal(taptic, tapHaptic().Contains("TapticEngine.TriggerWarning"));
    }

    [Fact]
    public void J31_J32_ALanguageAndMusicOffAreUsedNowAndKeptAfterARestart()
    {
        OpenSettings();
        // The finally block restores the music and English even when an assertion fails.
        try
        {
            GameRun.Click(Setting + "musicBtn");
            GameRun.Click(Setting + "languageBtn");
            GameRun.Click("LanguageComboBoxNodePopup/list/fr");
            // Picking a language rebuilds the scene; this waits up to 20 s for a new EducationNode
            // on stage with no popup open.
            Assert.True(GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance.onStage
                && SingletonData<PopupManager>.Instance.GetTopWindow() == null, 20));
            // The translated tab title and the default font show that the language is applied at
            // once.
            Assert.Equal("MONDES", Main.bottonNode.tabBtn1.titleLabel.text);
            Assert.Equal("res/Fonts/Alibaba-PuHuiTi-Bold", UIConfig.defaultFont);

            // RunHost starts a separate run on the same data path with a command script, so
            // finding the title and no music volume line in its output shows that both choices
            // were saved.
            string restart = GameRun.RunHost(GameRun.DataPath, "until SceneLoaded buildIndex Education", "wait 2", "show", "quit");
            Assert.Contains("\"MONDES\"", restart);
            Assert.DoesNotContain("music EducationBGM volume", restart);
        }
        finally
        {
            // Cleanup boots and opens settings again, clicks music a second time and selects en,
            // then waits the same way; the result of this wait is not asserted.
            OpenSettings();
            GameRun.Click(Setting + "musicBtn");
            GameRun.Click(Setting + "languageBtn");
            GameRun.Click("LanguageComboBoxNodePopup/list/en");
            GameRun.Until(() => EducationNode.Instance != null && EducationNode.Instance.onStage
                && SingletonData<PopupManager>.Instance.GetTopWindow() == null, 20);
        }
    }

    /// <summary>
    /// Three cases: a bad word and an overlong name are refused, and a plain name is saved.
    /// </summary>
    [Theory]
    [InlineData("you bastard", false)]
    [InlineData("a name that is too long", false)]
    [InlineData("Tycoon Town", true)]
    public void J33_TheNameEditorRejectsABadWordOrALongNameAndSavesAGoodOne(string name, bool saved)
    {
        SettingWindow window = OpenSettings();
        string before = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
        GTextInput input = window.mainNode.adapterNode.mainNode.userNameNode.userNameLabel;
        input.text = name;
        // Calls the submit listener directly instead of pressing a key.
        input.inputTextField.onSubmit.Call();

        // Takes the latest notice on the root; if none is shown, notice is null and the next line
        // fails.
        NoticeInformationNode notice = Shown<NoticeInformationNode>().FindLast(n => true);
        string expected = saved ? Common.LocalizedStringForKey("modified successful!") : Common.LocalizedStringForKey("ServerErrorKey3");
        Assert.Equal(expected, notice.infoNode.titleLabel.text);
        // On refusal, both the stored name and the input text go back to the previous name.
        Assert.Equal(saved ? name : before, DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName);
        Assert.Equal(saved ? name : before, input.text);
    }

    [Fact]
    public void J34_J35_RestoreFindsNothingCancelOpensTheStorePageAndSupportMailsTheVersion()
    {
        OpenSettings();
        // restireBtn is the restore button; with nothing to restore, an alert shows the
        // unsubscribedtips text.
        GameRun.Click(Setting + "restireBtn");
        var alert = Assert.IsType<SimpleAlertWindow>(SingletonData<PopupManager>.Instance.GetTopWindow());
        Assert.Equal(Common.LocalizedStringForKey("unsubscribedtips"), alert.mainNode.adapterNode.contentLabel.text);
        GameRun.Click("SimpleAlertMainNode/adapterNode/confirmButton");

        // Both clicks run under one log capture: cancel opens the subscriptions page and support
        // writes a feedback mail that includes the app version.
        string log = GameRun.Log(() =>
        {
            GameRun.Click(Setting + "cancelSubscriptionBtn");
            GameRun.Click(Setting + "supportBtn");
        });
        Assert.Contains("itms-apps://apps.apple.com/account/subscriptions", log);
        Assert.Contains("feedback mail", log);
        Assert.Contains(UnityEngine.Application.version, log);
    }
}
