/*
 * Runs the settings popup. OnInit fills the language dropdown from the localizable config, wires
 * the audio, vibration, restore, subscription, support and name controls to their handlers, and
 * sets the toggles from the stored settings. Each audio toggle handler flips the stored setting
 * and then calls ReloadGameVoiceView so the buttons match it. The restaurant name is edited in
 * place: UpdateNameEvent locks closing while the label has focus, and submit or focus-out sends
 * the text through ModifiedName for checking. A language change tears down and rebuilds the shared
 * package, localization, caches, guide layer and scene in a fixed order.
 */
using UnityEngine;
using FairyGUI;
using SettingUI;
using CommonUI;
using GamePurchasing;
using System.Collections.Generic;
using GameLib.NotificationCenter;
using EducationUI;

public class SettingWindow : PopupWindow<SettingMainNode>
{
  private BaseUISource _uiSource;
  private List<LocalizableConfig> _languageList;
  public SettingWindow()
  {
    _uiSource = new BaseUISource(true, new string[] { "SettingUI" });
    AddUISource(_uiSource);
    PackageName = "SettingUI";
    ResourceName = "SettingMainNode";
  }

  /// <summary>
  /// Removes the package the constructor registered, then lets the base window dispose.
  /// </summary>
  public override void Dispose()
  {
    _uiSource.RemovePackage();
    base.Dispose();
  }

  protected override void OnInit()
  {
    base.OnInit();
    mainNode.adapterNode.mainNode.languageBtn.onChanged.Add(LanguageBtnEvent);
    string currentLanguageName = Common.GetCurrentLanguage();
    _languageList = ConfigHandler<LocalizableDataHandler>.Instance.GetLanguageList();
    List<string> items = new List<string>();
    List<string> values = new List<string>();
    // selectIndex stays 0 when no entry's FileName matches the current language, so the first
    // language is shown.
    int selectIndex = 0;

    int index = 0;
    // items and values are filled in step, so dropdown entry i shows the localized Title and
    // carries the FileName at i. If the current language is the third entry, selectIndex becomes
    // 2.
    foreach (var item in _languageList)
    {
      items.Add(Common.LocalizedStringForKey(item.Title));
      values.Add(item.FileName);
      if (item.FileName == currentLanguageName)
      {
        selectIndex = index;
      }
      index += 1;
    }

    mainNode.adapterNode.mainNode.languageBtn.items = items.ToArray();
    mainNode.adapterNode.mainNode.languageBtn.values = values.ToArray();
    mainNode.adapterNode.mainNode.languageBtn.selectedIndex = selectIndex;

    mainNode.adapterNode.mainNode.musicBtn.onClick.Add(MusicBtnEvent);
    mainNode.adapterNode.mainNode.vibrationBtn.onClick.Add(VibrationEvent);
    mainNode.adapterNode.mainNode.soundBtn.onClick.Add(SoundEffectBtnEvent);

    // Sets the music, sound and vibration buttons from the stored settings before the user can
    // press them.
    ReloadGameVoiceView();

    mainNode.adapterNode.mainNode.restireBtn.onClick.Add(RestoreBtnEvent);

    mainNode.adapterNode.mainNode.cancelSubscriptionBtn.onClick.Add(CancelSubscriptionBtnEvent);

    mainNode.adapterNode.mainNode.supportBtn.onClick.Add(GotoFeedback);

    ReloadNameView();
    mainNode.adapterNode.mainNode.userNameNode.onClick.Add(UpdateNameEvent);
    // Submit and focus-out both call ModifiedName.
    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.inputTextField.onSubmit.Add(onSubmitEvent);
    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.onFocusOut.Add(onFocusOutEvent);

    mainNode.adapterNode.mainNode.userNameNode.visible = false;
    mainNode.adapterNode.mainNode.status.selectedPage = "ios";
    mainNode.adapterNode.mainNode.status.selectedPage = "android";
  }

  private void ReloadNameView()
  {
    string name = DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.restaurantName;
    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.text = name;
  }

  private void UpdateNameEvent()
  {
    // While the label has focus, app quit and both close buttons are disabled so the window cannot
    // close mid-edit. onFocusOutEvent turns them back on.
    CanAppQuit = false;
    mainNode.adapterNode.fullScreenCloseButton.touchable = false;
    mainNode.adapterNode.closeButton.touchable = false;

    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.touchable = true;
    // Puts the caret after the last character so typing appends to the current name.
    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.caretPosition = mainNode.adapterNode.mainNode.userNameNode.userNameLabel.text.Length;
    mainNode.adapterNode.mainNode.userNameNode.userNameLabel.RequestFocus();
  }

  private void onSubmitEvent(EventContext context)
  {
    ModifiedName(mainNode.adapterNode.mainNode.userNameNode.userNameLabel.text);
  }

  private void onFocusOutEvent(EventContext context)
  {
    // Turns back on what UpdateNameEvent turned off, then saves the text.
    CanAppQuit = true;
    mainNode.adapterNode.fullScreenCloseButton.touchable = true;
    mainNode.adapterNode.closeButton.touchable = true;

    ModifiedName(mainNode.adapterNode.mainNode.userNameNode.userNameLabel.text);
  }

  private void ModifiedName(string name)
  {
    // Null or empty text is ignored without reverting the label.
    if (name == null || name == string.Empty)
      return;
    // A name the bad-word manager flags resets the label to the stored name and shows the
    // ILLEGAL_NAME notice.
    if (Crosstales.BWF.Manager.BadWordManager.Contains(name, new string[] { }))
    {
      ReloadNameView();
      EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME);
      return;
    }

    int length = StringConvert.GetUTF8Length(name);
    // The length from StringConvert.GetUTF8Length must be 1 to 20, so 20 passes and 21 is rejected
    // the same way as a flagged word.
    if (length > 20 || length <= 0)
    {
      ReloadNameView();
      EducationNode.Instance.showNoticeInformationNodeByErrorCode(ServerErrorCode.ILLEGAL_NAME);
      return;
    }

    // Only a valid name is stored. The label and the education UI then reload from the stored
    // value, and a localized success notice is shown.
    DataHandler<UserBaseDataHandler>.Instance.UpdateRestaurantName(name);
    ReloadNameView();

    EducationNode.Instance.updateUserNameUI();
    EducationNode.Instance.showNoticeInformationNodeByString(Common.LocalizedStringForKey("modified successful!"), false);
  }

  private void LanguageBtnEvent()
  {
    // The dropdown value is the FileName taken from the values array in OnInit.
    ChangeLanguage(mainNode.adapterNode.mainNode.languageBtn.value);
  }

  private void ChangeLanguage(string fileName)
  {
    // Picking the language already in use does nothing.
    if (fileName == Common.GetCurrentLanguage())
      return;
    // Open windows and the guide layer are removed before the language switch and rebuilt at the
    // end.
    PopupManager.Instance.HideAllWindow();
    Global.Instance.RemoveGuideLayerNode();

    // The common package is removed here and added back after SetDefaultFont, so it is reloaded
    // with the new language's font.
    SettingManager.Instance.RemoveCommonPackage();

    Common.SetCurrentLanguage(fileName);
    // Reloads the game's strings and the FairyGUI localization for the new file name, then clears
    // language-dependent caches.
    ConfigHandler<LocalizableDataHandler>.Instance.ReloadCurrentLocalizable();

    ConfigHandler<LocalizableDataHandler>.Instance.ReloadFairyLocalizable();

    CacheManager.Instance.CleanLanguageCaches();

    ModuleManager configModule = ConfigHandler<ModuleManager>.Instance;
    configModule.ChangeLanguage();

    SettingManager.SetDefaultFont(fileName);
    SettingManager.Instance.AddCommonPackage();

    Global.Instance.CreateGuideLayerNode();

    // Reloads the scene last so it is built with the new strings, font and package.
    PopupManager.Instance.ReloadEducationScene(SettingManager.Instance.currentSceneName);
  }

  // MusicSwitch
  private void MusicBtnEvent()
  {
    // Flips the stored switch, applies it with configMusic, refreshes the buttons, then restarts
    // the education background music.
    SoundManager.setMusicSwitchSetting(!SoundManager.getMusicSwitchSetting());
    SoundManager.configMusic();
    ReloadGameVoiceView();
    SoundManager.replayMusicAfterSetting("EducationBGM");
  }

  private void VibrationEvent()
  {
    Common.ONOFFTapticEngineSwitch(!Common.GetTapticEngineSwitch());
  }

  // SoundEffectSwitch
  private void SoundEffectBtnEvent()
  {
    // settingState is the value before the flip. If sound effects were on, GRoot sound is
    // disabled, and if they were off, it is enabled.
    bool settingState = SoundManager.getSFXSwitchSetting();
    SoundManager.setSFXSwitchSetting(!settingState);
    SoundManager.configSFX();
    if (settingState)
    {
      GRoot.inst.DisableSound();
    }
    else
    {
      GRoot.inst.EnableSound();
    }

    ReloadGameVoiceView();
  }

  private void ReloadGameVoiceView()
  {
    // Sound
    bool isOpenSound = SoundManager.getMusicSwitchSetting();
    // Each button's selected state mirrors its stored switch.
    mainNode.adapterNode.mainNode.musicBtn.selected = isOpenSound;

    // SoundEffect
    bool isOpenSoundEffect = SoundManager.getSFXSwitchSetting();
    mainNode.adapterNode.mainNode.soundBtn.selected = isOpenSoundEffect;

    // Vibrator
    bool vibratorState = Common.GetTapticEngineSwitch();
    mainNode.adapterNode.mainNode.vibrationBtn.selected = vibratorState;
  }

  private void RestoreBtnEvent()
  {
    // A purchase restore runs only when IAPManager reports it is needed. Otherwise a localized
    // "unsubscribedtips" alert is shown.
    if (IAPManager.Instance.NeedRestoreButton())
    {
      IAPManager.Instance.RestorePurchasedProducts(OnRestoredSubscription);
    }
    else
    {
      SimpleAlertWindow window = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("unsubscribedtips"));
      PopupManager.Instance.ShowWindow(window);
    }
  }
  private void OnRestoredSubscription(bool success)
  {
    // The restore callback only logs.
    Debug.Log("OnRestoredSubscription");
  }

  private void CancelSubscriptionBtnEvent()
  {
    // Opens the store's subscription management page.
    Application.OpenURL("itms-apps://apps.apple.com/account/subscriptions");
  }

  private void GotoFeedback()
  {
    // The mail subject fills the localized "{0} feedback" pattern with the localized app name. The
    // body is empty, and the user info line carries Application.version.
    string subject = string.Format(Common.LocalizedStringForKey("{0} feedback"), Common.LocalizedStringForKey("AppName"));
    string body = string.Empty;
    string userInfo = string.Format(Common.LocalizedStringForKey("version:{0}"), Application.version);
    IAPManager.Instance.SendMail(subject, body, userInfo, Common.LocalizedStringForKey("OkTitle"), Common.LocalizedStringForKey("CancelTitle"), Common.LocalizedStringForKey("OkTitle"));
  }
}
