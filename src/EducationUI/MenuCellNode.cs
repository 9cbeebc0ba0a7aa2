/*
 * Drives one row of a FairyGUI menu list whose content and tap behaviour depend on _uiData.type:
 * scene switching, human and disaster upgrades, rewarded-ad boosts, an auto-tap ad offer, a
 * remove-ads purchase and an on/off switch. A caller builds the cell with CreateInstance, which
 * runs ConstructFromXML to bind the child MenuNode, then calls reloadData with the row's
 * MenuUIData and the shared EducationData. reloadData drops old subscriptions, stores both objects
 * and hands off to a per-type reload method that subscribes to the events that row needs and draws
 * it. Every redraw goes through reloadView into reloadCellView, which runs all reloadViewBy*
 * methods, each acting only on its own types, while taps arrive through buttonEvent and fan out
 * the same way to handlers that spend gold, upgrade data, open windows or play ads. OnUpdate
 * refreshes ad countdown labels about once a second, and Dispose removes every subscription.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using GameSDK;
using GamePurchasing;

namespace EducationUI
{
    public class MenuCellNode : GComponent
    {
        /// <summary>
        /// Seconds added up since the last countdown refresh in OnUpdate; it is reset to 0 once it
        /// reaches 1, so ad timers redraw about once a second instead of every frame. One field
        /// serves both ad row types because a cell holds a single _uiData, and so a single type, at
        /// a time.
        /// </summary>
        private float _currentDelay = 0.0f;
        /// <summary>
        /// User-defaults key holding the switch row's on/off value; buttonEvent flips it and
        /// reloadCellView reads it to show the localized on or off text.
        /// </summary>
        public const string SwitchKeyName = "SwitchKeyName";
        /// <summary>
        /// User-defaults key marking that the switch row has been tapped before; while it reads
        /// false a tap only sets it to true and does not flip the switch.
        /// </summary>
        public const string SwitchKeyFirst = "SwitchKeyFirst";

        /// <summary>
        /// Row description stored by reloadData; its type picks which branch of every reload and
        /// button method runs, and the type-specific members (eventData, humanData, disasterData,
        /// shopProductConfig) are read from it.
        /// </summary>
        private MenuUIData _uiData;
        /// <summary>
        /// Shared game state stored by reloadData; the cell subscribes to its changeLevelEvent and
        /// changeResourceEvent and reads gold, user level and free-upgrade data from it.
        /// clearCacheData unsubscribes and nulls it.
        /// </summary>
        private EducationData eduData;

        /// <summary>
        /// Set by reloadView just before it calls reloadCellView, which clears it as its first
        /// step; reloadView returns early while it is true.
        /// </summary>
        private bool _reloadDirty;

        /// <summary>
        /// The MenuNode child bound in ConstructFromXML; every view method writes its labels, icon
        /// and status controller page, so it must be bound before any reload.
        /// </summary>
        public MenuNode node;
        /// <summary>
        /// FairyGUI resource URL identifying this component's package item.
        /// </summary>
        public const string URL = "ui://i5c3g3lslv78tadiya";
        /// <summary>
        /// Sets up the auto-tap house ad row: subscribes to ad request results so the row redraws
        /// after any ad request finishes, then draws. It reads the cell's fields rather than its
        /// parameters, so reloadData must assign them first.
        /// </summary>
        public void reloadAdTapHouseData(MenuUIData menuUIData, EducationData educationData)
        {
            AdsManager.Instance.requestAdResultEvent += requestRewardAdResult;
            this.reloadView();
        }

        /// <summary>
        /// Draws the auto-tap house ad row on the adUpgrade page. The ad label shows the localized
        /// FREE text when the multiplier has expired and otherwise the remaining time cast to int
        /// and formatted with the ClockMinute formatter; OnUpdate rewrites the same label every
        /// second.
        /// </summary>
        void reloadViewByAdTapHouse()
        {
            if (_uiData.type == MenuCellNodeType.AdTapHouse)
            {
                // Tappable in every state here, since the tap only opens AdAutoWindow whatever the
                // timer shows.
                this.touchable = true;
                this.node.status.selectedPage = "adUpgrade";
                this.node.iconNode.url = "ui://EducationUI/AdAutoIcon";
                // Level and description are blanked because this row uses the shared MenuNode
                // layout, which can still hold text from a previous reloadData call with another
                // type.
                this.node.levelLabel.text = string.Empty;
                this.node.descLabel.text = string.Empty;
                this.node.nameLabel.text = Common.LocalizedStringForKey("AutoClickHouse");
                this.node.adLabel.text = eduData.tapHouseData.multipleData.isExpired ? Common.LocalizedStringForKey("FREE") : DateTimeFormatter.ClockMinute.GetFormatString((int)eduData.tapHouseData.multipleData.remainTime);
            }
        }

        /// <summary>
        /// Tap handler for the auto-tap house row; it opens AdAutoWindow through PopupManager and
        /// changes no data itself.
        /// </summary>
        void buttonEventByAdTapHouse()
        {
            if (_uiData.type == MenuCellNodeType.AdTapHouse)
            {
                var window = new AdAutoWindow();
                PopupManager.Instance.ShowWindow(window);
            }
        }

        /// <summary>
        /// Per-frame tick used only by the two ad rows to keep their countdown label current.
        /// Example: at 60 frames per second deltaTime is about 0.0167, so about 60 frames pass
        /// before _currentDelay reaches 1 and the label is rewritten; the accumulator is then set
        /// to 0, dropping any fraction over 1.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (_uiData.type == MenuCellNodeType.AdTapHouse)
            {
                _currentDelay += Time.deltaTime;
                if (_currentDelay < 1.0f) return;
                _currentDelay = 0;

                // Same text as reloadViewByAdTapHouse, rewritten each second so the countdown
                // advances while the menu is open.
                this.node.adLabel.text = eduData.tapHouseData.multipleData.isExpired ? Common.LocalizedStringForKey("FREE") : DateTimeFormatter.ClockMinute.GetFormatString((int)eduData.tapHouseData.multipleData.remainTime);
            }
            else if (_uiData.type == MenuCellNodeType.DisasterAd)
            {
                _currentDelay += Time.deltaTime;
                if (_currentDelay < 1.0f) return;
                _currentDelay = 0;

                // Same expired-or-countdown text as reloadViewByDisaster uses for the DisasterAd
                // row.
                node.adLabel.text = _uiData.disasterData.ad.multipleData.isExpired ? Common.LocalizedStringForKey("FREE") : DateTimeFormatter.ClockMinute.GetFormatString((int)_uiData.disasterData.ad.multipleData.remainTime);

                // Once the disaster ad multiplier has expired the whole menu is rebuilt through
                // EducationNode.updateMenuUI so the row can show its new state; this repeats every
                // second for as long as isExpired stays true.
                if (_uiData.disasterData.ad.multipleData.isExpired)
                {
                    EducationNode.Instance.updateMenuUI();
                }
            }
        }

        /// <summary>
        /// Sets up a scene row: subscribes to level changes, since reaching a level can unlock the
        /// row, then draws it. It uses the eduData field, so reloadData must store educationData
        /// first.
        /// </summary>
        public void reloadChangeSceneData(MenuUIData menuUIData, EducationData educationData)
        {
            eduData.changeLevelEvent += this.changeLevelEvent;

            this.reloadView();
        }

        /// <summary>
        /// Draws a scene row into one of five states, checked in order: current scene (tick page,
        /// not tappable), already unlocked (gotoEvent), event id 4 (eventLock in every case), level
        /// reached (unlockEvent) and level not reached (eventLock). Example: UnlockLevel 20 and a
        /// preceding-event level of 25 gives unlockEvent; a level of 15 gives eventLock with text
        /// built from REACH LV{0} IN {1} using 20 and the preceding event's localized Tips.
        /// </summary>
        void reloadViewByChangeScene()
        {
            if (_uiData.type == MenuCellNodeType.ChangeScene)
            {
                var unlockLevel = _uiData.eventData.config.UnlockLevel;
                var eventData = eduData.getLastEventData(_uiData.eventData);
                var userLevel = eduData.userData.userLevel;
                if (eventData != null)
                {
                    // When getLastEventData returns an event, the level compared below is the
                    // level the player reached in that preceding event, looked up by its config
                    // Key, instead of the current event's level.
                    userLevel = DataHandler<UserDataHandler>.Instance.getOtherEventUserLevel(eventData.config.Key);
                }

                // Comparing ids rather than references decides whether this row is the scene being
                // played.
                if (_uiData.eventData.id == eduData.currentEventData.id)
                {        // current scene
                    // touchable false blocks taps on the current scene's row, so it cannot start a
                    // reload of the scene already in play.
                    this.touchable = false;
                    this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Title);
                    this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Desc);
                    this.node.iconNode.url = _uiData.eventData.objectConfig.ShowUrl;
                    this.node.status.selectedPage = "tick";
                    this.node.levelLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Tips);
                }
                else
                {
                    // An event whose status is EVENT_UNLOCK can be entered directly; the row shows
                    // the GOTO label and a tap switches scenes.
                    if (_uiData.eventData.status == BaseEventData.EventStatus.EVENT_UNLOCK)
                    {        // unlock scene
                        this.touchable = true;
                        this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Title);
                        this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Desc);
                        this.node.levelLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Tips);
                        this.node.iconNode.url = _uiData.eventData.objectConfig.ShowUrl;
                        this.node.status.selectedPage = "gotoEvent";
                        // Lv:{0} is a localized format key whose {0} receives the unlock level,
                        // e.g. 20 gives the localized form of Lv:20.
                        this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), unlockLevel);
                        this.node.gotoLabel.text = Common.LocalizedStringForKey("GOTO");
                    }
                    else
                    {
                        // Event id 4 is handled apart: it is drawn on the locked page in every
                        // case, its touchability compares the current event's user level rather
                        // than the preceding event's, and a tap on it opens ComingSoonWindow.
                        if (_uiData.eventData.id == 4)
                        {
                            this.node.levelLabel.text = string.Empty;
                            this.touchable = eduData.userData.userLevel >= unlockLevel;
                            this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Title);
                            this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Desc);
                            this.node.levelLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Tips);
                            this.node.iconNode.url = _uiData.eventData.objectConfig.ShowUrl;
                            this.node.status.selectedPage = "eventLock";

                            // The lock text names the preceding event, taking its localized Tips
                            // as the {1} argument.
                            var lastConfigTips = Common.LocalizedStringForKey(eventData.objectConfig.Tips);
                            var lockDesc = string.Format(Common.LocalizedStringForKey("REACH LV{0} IN {1}"), unlockLevel, lastConfigTips);
                            this.node.eventLockLabel.text = lockDesc;
                        }
                        else
                        {
                            // userLevel here may be the preceding event's level, so reaching the
                            // unlock level in that event is what makes this row tappable.
                            if (userLevel >= unlockLevel)
                            {
                                this.touchable = true;
                                this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Title);
                                this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Desc);
                                this.node.levelLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Tips);
                                this.node.iconNode.url = _uiData.eventData.objectConfig.ShowUrl;
                                // unlockEvent means the level requirement is met but the status is
                                // not yet EVENT_UNLOCK; a tap then opens RebirthWindow instead of
                                // switching scene.
                                this.node.status.selectedPage = "unlockEvent";
                                this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), unlockLevel);
                            }
                            else
                            {
                                this.touchable = false;
                                this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Title);
                                this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Desc);
                                this.node.levelLabel.text = Common.LocalizedStringForKey(_uiData.eventData.objectConfig.Tips);
                                this.node.iconNode.url = _uiData.eventData.objectConfig.ShowUrl;
                                this.node.status.selectedPage = "eventLock";

                                var lastConfigTips = Common.LocalizedStringForKey(eventData.objectConfig.Tips);
                                var lockDesc = string.Format(Common.LocalizedStringForKey("REACH LV{0} IN {1}"), unlockLevel, lastConfigTips);
                                this.node.eventLockLabel.text = lockDesc;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Tap handler for scene rows. For an event already unlocked it saves the current event's
        /// offline time, stores the target scene key in user defaults, marks the event unlocked and
        /// reloads the education scene with that key; any other event except id 4 opens
        /// RebirthWindow with the event data, and id 4 opens ComingSoonWindow.
        /// </summary>
        void buttonEventByChangeScene()
        {
            if (_uiData.type == MenuCellNodeType.ChangeScene)
            {
                if (_uiData.eventData.id != 4)
                {
                    if (_uiData.eventData.status == BaseEventData.EventStatus.EVENT_UNLOCK)
                    {        // unlock scene
                        // Offline time is saved before the switch, so it is recorded against the
                        // scene being left, taken from currentEventData.
                        DataHandler<EventDataHandler>.Instance.updateLastOfflineTime(EducationNode.Instance.mainData.currentEventData);
                        // Stores the target scene key under currentSceneName before
                        // ReloadEducationScene runs.
                        Common.SetStringToUserDefaults(_uiData.eventData.config.Key, "currentSceneName");
                        DataHandler<EventDataHandler>.Instance.unlockEventById(_uiData.eventData.id);
                        PopupManager.Instance.ReloadEducationScene(_uiData.eventData.config.Key);
                        // A login notification is scheduled only when NotificationManager reports
                        // notifications allowed.
                        if (NotificationManager.Instance.GetNotificationsAllowed())
                        {
                            NotificationManager.Instance.ScheduleLogin();
                        }
                    }
                    else
                    {
                        var window = new RebirthWindow(_uiData.eventData);
                        PopupManager.Instance.ShowWindow(window);
                    }
                }
                else
                {
                    var window = new ComingSoonWindow();
                    PopupManager.Instance.ShowWindow(window);
                }
            }
        }

        /// <summary>
        /// Sets up a disaster row. Count, Skill, Speed and Output rows subscribe to gold changes
        /// only while their upgrade is below max level, since only then does a price decide whether
        /// the row is tappable; a max-level row and the DisasterAd row get no subscription. The row
        /// is drawn afterwards either way.
        /// </summary>
        public void reloadDisasterData(MenuUIData menuUIData, EducationData educationData)
        {
            var isEventChange = false;
            if (_uiData.type == MenuCellNodeType.DisasterCount)
            {
                if (!_uiData.disasterData.isCountMaxLevel)
                {
                    isEventChange = true;
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSkill)
            {
                if (!_uiData.disasterData.isSkillMaxLevel)
                {
                    isEventChange = true;
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSpeed)
            {
                if (!_uiData.disasterData.isSpeedMaxLevel)
                {
                    isEventChange = true;
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterOutput)
            {
                if (!_uiData.disasterData.isOutputMaxLevel)
                {
                    isEventChange = true;
                }
            }

            if (isEventChange)
            {
                eduData.changeResourceEvent += this.changeResourceEvent;
            }

            this.reloadView();
        }

        /// <summary>
        /// Draws a disaster row. Upgrade rows share one check order: player level below the
        /// upgrade's unlockLevel shows lock; max level shows maxLevel; for speed, skill and output
        /// a disaster count of 0 shows need unlock; an active free-upgrade offer (speed and skill
        /// only) makes the row tappable regardless of gold; otherwise checkGoldEnough on the cost
        /// picks unlock or notenough.
        /// </summary>
        void reloadViewByDisaster()
        {
            if (_uiData.type == MenuCellNodeType.DisasterCount)
            {
                // The count row advertises +1, matching the single step passed to
                // upgradeDisasterCount on tap.
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Count:{0}"), "+1");
                // The description joins the localized text, an x and the next output addition, so
                // a next addition of 2 ends in x2.
                this.node.descLabel.text = Common.LocalizedStringForKey("杀人收益提升") + "x" + _uiData.disasterData.getNextOutputAddition();
                this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.disasterData.objectConfig.Title);

                if (eduData.userData.userLevel < _uiData.disasterData.countConfig.unlockLevel)
                {
                    this.touchable = false;
                    this.node.status.selectedPage = "lock";
                    this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.countConfig.unlockLevel);
                }
                else
                {
                    if (_uiData.disasterData.isCountMaxLevel)
                    {
                        this.touchable = false;
                        // At max level the level label shows the actual count instead of +1, and
                        // the description is cleared because there is no next addition to offer.
                        this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Count:{0}"), _uiData.disasterData.count);
                        this.node.descLabel.text = string.Empty;
                        this.node.status.selectedPage = "maxLevel";
                    }
                    else
                    {
                        double price = _uiData.disasterData.countData.cost;
                        // Tappability equals affordability, so the button is disabled while gold
                        // is short; the changeResourceEvent subscription redraws this when gold
                        // changes.
                        this.touchable = eduData.checkGoldEnough(price);
                        this.node.priceLabel.text = price.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                        else
                        {
                            this.node.status.selectedPage = "notenough";
                        }
                    }
                }

                // The icon name is built from the disaster id, e.g. id 3 gives EventCountIcon3, so
                // each disaster id needs a matching package item.
                var iconUrl = string.Format("ui://EducationUI/EventCountIcon{0}", _uiData.disasterData.id);
                this.node.iconNode.url = iconUrl;
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSpeed)
            {
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.speedData.level);
                // Speed is shown with two decimals through the #0.00 format, e.g. 1.5 renders as
                // 1.50.
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("Speed:{0}"), _uiData.disasterData.speed.ToString("#0.00"));
                this.node.nameLabel.text = Common.LocalizedStringForKey("disasterSpeedName");

                if (eduData.userData.userLevel < _uiData.disasterData.speedConfig.unlockLevel)
                {
                    this.touchable = false;
                    this.node.status.selectedPage = "lock";
                    this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.speedConfig.unlockLevel);
                }
                else
                {
                    if (_uiData.disasterData.isSpeedMaxLevel)
                    {
                        this.touchable = false;
                        this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                        this.node.status.selectedPage = "maxLevel";
                    }
                    else
                    {
                        // A disaster with count 0 has not been obtained, so its speed cannot be
                        // upgraded; the row locks with need unlock text even though the level
                        // requirement is met.
                        if (_uiData.disasterData.count == 0)
                        {
                            this.touchable = false;
                            this.node.status.selectedPage = "lock";
                            this.node.lockLabel.text = Common.LocalizedStringForKey("need unlock");
                        }
                        else
                        {
                            // An active DisasterSpeed offer for this disaster id makes the row
                            // tappable without enough gold, since the tap then opens
                            // AdFreeUpgradeWindow instead of spending; the price is still shown.
                            if (eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSpeed))
                            {
                                this.touchable = true;
                                double price = _uiData.disasterData.speedData.cost;
                                this.node.priceLabel.text = price.toMPString();
                                if (this.touchable)
                                {
                                    this.node.status.selectedPage = "unlock";
                                }
                            }
                            else
                            {
                                double price = _uiData.disasterData.speedData.cost;
                                this.touchable = eduData.checkGoldEnough(price);
                                this.node.priceLabel.text = price.toMPString();
                                if (this.touchable)
                                {
                                    this.node.status.selectedPage = "unlock";
                                }
                                else
                                {
                                    this.node.status.selectedPage = "notenough";
                                }
                            }
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/EventSpeedIcon";
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSkill)
            {
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.skillData.level);
                // The skill row shows skillTriggerInterval with two decimals under the
                // SkillDuration key.
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("SkillDuration:{0}"), _uiData.disasterData.skillTriggerInterval.ToString("#0.00"));
                this.node.nameLabel.text = Common.LocalizedStringForKey("disasterSkillName");

                if (eduData.userData.userLevel < _uiData.disasterData.skillConfig.unlockLevel)
                {
                    this.touchable = false;
                    this.node.status.selectedPage = "lock";
                    this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.skillConfig.unlockLevel);
                }
                else
                {
                    if (_uiData.disasterData.isSkillMaxLevel)
                    {
                        this.touchable = false;
                        this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                        this.node.status.selectedPage = "maxLevel";
                    }
                    else
                    {
                        if (_uiData.disasterData.count == 0)
                        {
                            this.touchable = false;
                            this.node.status.selectedPage = "lock";
                            this.node.lockLabel.text = Common.LocalizedStringForKey("need unlock");
                        }
                        else
                        {
                            // Skill counterpart of the speed offer check: tappable regardless of
                            // gold while the DisasterSkill effect is active for this disaster id.
                            if (eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSkill))
                            {
                                this.touchable = true;
                                double price = _uiData.disasterData.skillData.cost;
                                this.node.priceLabel.text = price.toMPString();
                                if (this.touchable)
                                {
                                    this.node.status.selectedPage = "unlock";
                                }
                            }
                            else
                            {
                                double price = _uiData.disasterData.skillData.cost;
                                this.touchable = eduData.checkGoldEnough(price);
                                this.node.priceLabel.text = price.toMPString();
                                if (this.touchable)
                                {
                                    this.node.status.selectedPage = "unlock";
                                }
                                else
                                {
                                    this.node.status.selectedPage = "notenough";
                                }
                            }
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/EventSkillIcon";
            }
            else if (_uiData.type == MenuCellNodeType.DisasterOutput)
            {
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.outputData.level);
                // Output is a fraction turned into a whole percent by truncation: 0.256 gives
                // 25.6, the int cast gives 25, shown as +25%.
                var outputValue = string.Format("+{0}%", (int)(_uiData.disasterData.output * 100.0f));
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("Output:{0}"), outputValue);
                this.node.nameLabel.text = Common.LocalizedStringForKey("disasterOutputName");

                if (eduData.userData.userLevel < _uiData.disasterData.outputConfig.unlockLevel)
                {
                    this.touchable = false;
                    this.node.status.selectedPage = "lock";
                    this.node.lockLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.disasterData.outputConfig.unlockLevel);
                }
                else
                {
                    if (_uiData.disasterData.isOutputMaxLevel)
                    {
                        this.touchable = false;
                        this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                        this.node.status.selectedPage = "maxLevel";
                    }
                    else
                    {
                        if (_uiData.disasterData.count == 0)
                        {
                            this.touchable = false;
                            this.node.status.selectedPage = "lock";
                            this.node.lockLabel.text = Common.LocalizedStringForKey("need unlock");
                        }
                        else
                        {
                            // Output rows have no free-upgrade branch; only gold decides
                            // tappability.
                            double price = _uiData.disasterData.outputData.cost;
                            this.touchable = eduData.checkGoldEnough(price);
                            this.node.priceLabel.text = price.toMPString();
                            if (this.touchable)
                            {
                                this.node.status.selectedPage = "unlock";
                            }
                            else
                            {
                                this.node.status.selectedPage = "notenough";
                            }
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/EventSkillOutputIcon";
            }
            else if (_uiData.type == MenuCellNodeType.DisasterAd)
            {
                // Drawn here as well as in OnUpdate so the label is right before the first
                // one-second tick.
                node.adLabel.text = _uiData.disasterData.ad.multipleData.isExpired ? Common.LocalizedStringForKey("FREE") : DateTimeFormatter.ClockMinute.GetFormatString((int)_uiData.disasterData.ad.multipleData.remainTime);
                this.node.status.selectedPage = "adUpgrade";

                // The ad row is tappable only when the disaster has been obtained (count above 0)
                // and its data reports canPlayAd.
                this.touchable = _uiData.disasterData.count > 0 && _uiData.disasterData.canPlayAd;
                // DisasterAll is a format key whose {0} receives the disaster's localized title.
                this.node.nameLabel.text = string.Format(Common.LocalizedStringForKey("DisasterAll"), Common.LocalizedStringForKey(_uiData.disasterData.objectConfig.Title));
                if (_uiData.disasterData.ad.type == DisasterAdType.Speedup)
                {
                    this.node.levelLabel.text = Common.LocalizedStringForKey("DisasterAdSpeedupName");
                    // The description appends the boost duration, cast to int and formatted by the
                    // Default formatter, to the localized DisasterAdDesc text.
                    this.node.descLabel.text = Common.LocalizedStringForKey("DisasterAdDesc") + DateTimeFormatter.Default.GetFormatString((int)_uiData.disasterData.ad.duration);
                    this.node.iconNode.url = "ui://EducationUI/AdSpeedUpIcon";
                }
                else if (_uiData.disasterData.ad.type == DisasterAdType.Skill)
                {
                    this.node.levelLabel.text = Common.LocalizedStringForKey("DisasterAdSkillName");
                    this.node.descLabel.text = Common.LocalizedStringForKey("DisasterAdDesc") + DateTimeFormatter.Default.GetFormatString((int)_uiData.disasterData.ad.duration);
                    this.node.iconNode.url = "ui://EducationUI/AdAutoSkillIcon";
                }
            }
        }

        /// <summary>
        /// Tap handler for disaster rows, one branch per type; each upgrade branch ends with a
        /// haptic warning.
        /// </summary>
        void buttonEventByDisaster()
        {
            if (_uiData.type == MenuCellNodeType.DisasterCount)
            {
                // The output addition is captured before spending and upgrading so the popup can
                // show the gain as a ratio of after to before.
                var lastDisasterOutputAddition = eduData.disasterOutputAddition;
                double price = _uiData.disasterData.countData.cost;
                eduData.costGold(price);
                eduData.upgradeDisasterCount(_uiData.disasterData, 1);
                ChannelManager.Instance.TrackingDisasterCountUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.disasterData.countData.level, EducationNode.Instance.mainData.currentEventData.id, _uiData.disasterData.id);
                this.reloadView();
                TapticEngine.TriggerWarning();

                // Example: an addition of 1.5 before and 2.25 after gives 1.5. These static fields
                // on DisasterGetNewWindow are set before the popup option is queued and triggered,
                // so they already hold this upgrade's values when the window is shown.
                DisasterGetNewWindow.disasterOutputAddition = eduData.disasterOutputAddition / lastDisasterOutputAddition;
                DisasterGetNewWindow.menuNode = this;
                DisasterGetNewWindow.disasterData = _uiData.disasterData;
                PopupManager.Instance.AddPopupOption(PopupNodeOption.DisasterGetNew);
                // While IsGuide9 is true the popup trigger gets true as its second argument,
                // otherwise false.
                if(DataHandler<GuideDataHandler>.Instance.IsGuide9){
                    PopupManager.Instance.TriggerPopupOption(true,true);
                }
                else{
                    PopupManager.Instance.TriggerPopupOption(true, false);
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSpeed)
            {
                // With a free-upgrade offer active, the tap opens AdFreeUpgradeWindow for this
                // disaster and spends nothing here; otherwise a paid one-level upgrade runs at
                // once.
                if (eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSpeed))
                {
                    var window = new AdFreeUpgradeWindow(_uiData.type, _uiData.disasterData);
                    PopupManager.Instance.ShowWindow(window);
                }
                else
                {
                    this.upgradeDisasterSpeed();
                    TapticEngine.TriggerWarning();
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterSkill)
            {
                if (eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).isEffectStatus(FreeUpgradeUIData.EffectStatus.DisasterSkill))
                {
                    var window = new AdFreeUpgradeWindow(_uiData.type, _uiData.disasterData);
                    PopupManager.Instance.ShowWindow(window);
                }
                else
                {
                    this.upgradeDisasterSkill();
                    TapticEngine.TriggerWarning();
                }
            }
            else if (_uiData.type == MenuCellNodeType.DisasterOutput)
            {
                // Output upgrades are tracked before upgrading, so the event carries the level
                // from before the upgrade, whereas speed and skill upgrades are tracked afterwards
                // with the level read after upgrading.
                ChannelManager.Instance.TrackingDisasterOutputUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.disasterData.outputData.level, EducationNode.Instance.mainData.currentEventData.id, _uiData.disasterData.id);
                this.upgradeDisasterOutput();
                TapticEngine.TriggerWarning();
            }
            else if (_uiData.type == MenuCellNodeType.DisasterAd)
            {
                // Requests a rewarded video; triggerDisasterAd receives whether it was rewarded.
                // The click tracking and haptic below run right after the request, whatever the
                // ad's outcome.
                EducationNode.Instance.playRewardedVideoAd(triggerDisasterAd);

                if (_uiData.disasterData.ad.type == DisasterAdType.Speedup)
                {
                    ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_disaster_speedup_click", EducationNode.Instance.mainData.currentEventData.id);
                }
                else if (_uiData.disasterData.ad.type == DisasterAdType.Skill)
                {
                    ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_disaster_skill_click", EducationNode.Instance.mainData.currentEventData.id);
                }

                TapticEngine.TriggerWarning();

                // needUpdate is cleared when the ad is requested; triggerDisasterAd sets it to
                // true when the ad result arrives.
                _uiData.disasterData.ad.needUpdate = false;
            }
        }

        /// <summary>
        /// Spends the current speed cost when isNeedCost is true and records the paid step on this
        /// disaster's free-upgrade data with setLevelUpCount; the free path skips both. It then
        /// raises speed by one level, tracks the level read afterwards and redraws. The cost is
        /// read before upgrading, so the price charged is the one the row displayed.
        /// </summary>
        private void upgradeDisasterSpeed(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.disasterData.speedData.cost;
                eduData.costGold(price);
                eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).setLevelUpCount(FreeUpgradeUIData.EffectStatus.DisasterSpeed);
            }
            eduData.upgradeDisasterSpeed(_uiData.disasterData, 1);
            ChannelManager.Instance.TrackingDisasterSpeedUpUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.disasterData.speedData.level, EducationNode.Instance.mainData.currentEventData.id, _uiData.disasterData.id);
            this.reloadView();
        }

        /// <summary>
        /// Result callback for a free speed upgrade: when rewarded it ends the offer with
        /// setOverStatus and upgrades without cost; when not rewarded it only redraws so the row
        /// shows the unchanged state.
        /// </summary>
        private void upgradeDisasterSpeedAd(bool rewarded = true)
        {
            if (rewarded)
            {
                eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).setOverStatus();
                upgradeDisasterSpeed(false);
                AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
            }
            else
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Skill counterpart of upgradeDisasterSpeed: optional cost and setLevelUpCount for
        /// DisasterSkill, then a one-level upgrade, tracking of the level read afterwards and a
        /// redraw.
        /// </summary>
        private void upgradeDisasterSkill(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.disasterData.skillData.cost;
                eduData.costGold(price);
                eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).setLevelUpCount(FreeUpgradeUIData.EffectStatus.DisasterSkill);
            }
            eduData.upgradeDisasterSkill(_uiData.disasterData, 1);
            ChannelManager.Instance.TrackingDisasterSkillUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.disasterData.skillData.level, EducationNode.Instance.mainData.currentEventData.id, _uiData.disasterData.id);
            this.reloadView();
        }

        /// <summary>
        /// Skill counterpart of upgradeDisasterSpeedAd: ends the offer and upgrades for free when
        /// rewarded, otherwise only redraws.
        /// </summary>
        private void upgradeDisasterSkillAd(bool rewarded = true)
        {
            if (rewarded)
            {
                eduData.getFreeUpgradeUIMoreOtherData(_uiData.disasterData.id).setOverStatus();
                upgradeDisasterSkill(false);
                AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
            }
            else
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Output upgrade: spends the cost unless isNeedCost is false, then raises output by one
        /// level and redraws. No free-upgrade counter is touched and no tracking happens here,
        /// since buttonEventByDisaster tracks before calling it.
        /// </summary>
        private void upgradeDisasterOutput(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.disasterData.outputData.cost;
                eduData.costGold(price);
            }
            eduData.upgradeDisasterOutput(_uiData.disasterData, 1);
            this.reloadView();
        }

        void updateDisasterAdEvent(DisasterData disasterData)
        {
        }

        /// <summary>
        /// Rewarded-video callback for the DisasterAd row. When rewarded it tracks by boost type
        /// and calls ad.trigger to start the boost; whatever the result, it sets needUpdate to
        /// true.
        /// </summary>
        void triggerDisasterAd(bool rewarded = true)
        {
            if (rewarded)
            {
                if (_uiData.disasterData.ad.type == DisasterAdType.Speedup)
                {
                    AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "disasterspeedup");
                }
                else if (_uiData.disasterData.ad.type == DisasterAdType.Skill)
                {
                    AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "disasterskill");
                }
                _uiData.disasterData.ad.trigger();
            }

            _uiData.disasterData.ad.needUpdate = true;
        }

        /// <summary>
        /// Sets up a human upgrade row. Rows below max level subscribe to ad results and to gold
        /// changes, both of which redraw the row; a max-level row subscribes to neither.
        /// </summary>
        public void reloadHumanData(MenuUIData menuUIData, EducationData educationData)
        {
            var isEventChange = false;
            if (_uiData.type == MenuCellNodeType.HumanExtraCount)
            {
                if (!_uiData.humanData.isExtraCountMaxLevel)
                {
                    isEventChange = true;
                }
            }
            else if (_uiData.type == MenuCellNodeType.HumanSpeed)
            {
                if (!_uiData.humanData.isSpeedMaxLevel)
                {
                    isEventChange = true;
                }
            }
            else if (_uiData.type == MenuCellNodeType.HumanOutput)
            {
                if (!_uiData.humanData.isOutputMaxLevel)
                {
                    isEventChange = true;
                }
            }

            if (isEventChange)
            {
                AdsManager.Instance.requestAdResultEvent += requestRewardAdResult;
                eduData.changeResourceEvent += this.changeResourceEvent;
            }

            this.reloadView();
        }

        /// <summary>
        /// Draws a human upgrade row. Each type checks max level first, then whether free-upgrade
        /// data 0 has the matching effect active (row tappable whatever the gold), then gold. Human
        /// rows read free-upgrade data at index 0, where disaster rows use their disaster id.
        /// </summary>
        void reloadViewByHuman()
        {
            if (_uiData.type == MenuCellNodeType.HumanExtraCount)
            {         // human touch count
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.humanData.extraCountLevel);
                if (_uiData.humanData.isExtraCountMaxLevel)
                {
                    this.touchable = false;
                    this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                    this.node.status.selectedPage = "maxLevel";
                }
                else
                {
                    this.touchable = eduData.checkGoldEnough(_uiData.humanData.extraCountCost);
                    this.node.priceLabel.text = _uiData.humanData.extraCountCost.toMPString();
                    if (this.touchable)
                    {
                        this.node.status.selectedPage = "unlock";
                    }
                    else
                    {
                        this.node.status.selectedPage = "notenough";
                    }

                    // An active HumanExtraCount offer makes the row tappable regardless of gold,
                    // since the tap then opens AdFreeUpgradeWindow instead of spending; otherwise
                    // gold sets the final state and page.
                    if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanExtraCount))
                    {
                        this.touchable = true;
                        this.node.priceLabel.text = _uiData.humanData.extraCountCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                    }
                    else
                    {
                        this.touchable = eduData.checkGoldEnough(_uiData.humanData.extraCountCost);
                        this.node.priceLabel.text = _uiData.humanData.extraCountCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                        else
                        {
                            this.node.status.selectedPage = "notenough";
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/HumanTouchIcon";
                // extraCount is a fraction shown as a percentage, e.g. 0.05 gives 5 for the
                // humanExtraCountDesc format.
                var desc = (_uiData.humanData.extraCount * 100.0);
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("humanExtraCountDesc"), desc);
                this.node.nameLabel.text = Common.LocalizedStringForKey("humanExtraCountName");
            }
            else if (_uiData.type == MenuCellNodeType.HumanSpeed)
            {            // human speed up
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.humanData.speedLevel);
                if (_uiData.humanData.isSpeedMaxLevel)
                {
                    this.touchable = false;
                    this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                    this.node.status.selectedPage = "maxLevel";
                }
                else
                {
                    // Speed offer check on data 0; while active, the tap opens
                    // AdFreeUpgradeWindow, so gold does not matter.
                    if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanSpeed))
                    {
                        this.touchable = true;
                        this.node.priceLabel.text = _uiData.humanData.speedCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                    }
                    else
                    {
                        this.touchable = eduData.checkGoldEnough(_uiData.humanData.speedCost);
                        this.node.priceLabel.text = _uiData.humanData.speedCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                        else
                        {
                            this.node.status.selectedPage = "notenough";
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/HumanSpeedIcon";
                // The shown speed is divided by mainData.multipleSpeed, e.g. speed 3.0 with a
                // multiplier of 2.0 shows 1.50.
                var desc = (_uiData.humanData.speed / EducationNode.Instance.mainData.multipleSpeed);
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("sheepSpeedDesc"), desc.ToString("#0.00"));
                this.node.nameLabel.text = Common.LocalizedStringForKey("sheepSpeedName");
            }
            else if (_uiData.type == MenuCellNodeType.HumanOutput)
            {           // human output up
                this.node.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv:{0}"), _uiData.humanData.outputLevel);
                if (_uiData.humanData.isOutputMaxLevel)
                {
                    this.touchable = false;
                    this.node.levelLabel.text = Common.LocalizedStringForKey("MAX");
                    this.node.status.selectedPage = "maxLevel";
                }
                else
                {
                    // Output offer check on data 0, handled the same way as speed.
                    if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanOutput))
                    {
                        this.touchable = true;
                        this.node.priceLabel.text = _uiData.humanData.outputCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                    }
                    else
                    {
                        this.touchable = eduData.checkGoldEnough(_uiData.humanData.outputCost);
                        this.node.priceLabel.text = _uiData.humanData.outputCost.toMPString();
                        if (this.touchable)
                        {
                            this.node.status.selectedPage = "unlock";
                        }
                        else
                        {
                            this.node.status.selectedPage = "notenough";
                        }
                    }
                }

                this.node.iconNode.url = "ui://EducationUI/HumanOutputIcon";
                // Unlike speed, the shown output is multiplied by multipleOutput, e.g. 100 with a
                // multiplier of 2 formats 200 through toMPString.
                var desc = (_uiData.humanData.output * EducationNode.Instance.mainData.multipleOutput);
                this.node.descLabel.text = string.Format(Common.LocalizedStringForKey("sheepOutPutDesc"), desc.toMPString());
                this.node.nameLabel.text = Common.LocalizedStringForKey("sheepOutPutName");
            }
        }

        /// <summary>
        /// Tap handler for human rows: with the matching free-upgrade effect active on data 0 it
        /// opens AdFreeUpgradeWindow with the human data, otherwise it runs the paid upgrade
        /// followed by a haptic warning.
        /// </summary>
        void buttonEventByHuman()
        {
            if (_uiData.type == MenuCellNodeType.HumanExtraCount)
            {         // human touch count
                if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanExtraCount))
                {
                    var window = new AdFreeUpgradeWindow(_uiData.type, _uiData.humanData);
                    PopupManager.Instance.ShowWindow(window);
                }
                else
                {
                    this.upgradeExtraCount();
                    TapticEngine.TriggerWarning();
                }
            }
            else if (_uiData.type == MenuCellNodeType.HumanSpeed)
            {            // human speed up
                if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanSpeed))
                {
                    var window = new AdFreeUpgradeWindow(_uiData.type, _uiData.humanData);
                    PopupManager.Instance.ShowWindow(window);
                }
                else
                {
                    this.upgradeSpeedup();
                    TapticEngine.TriggerWarning();
                }
            }
            else if (_uiData.type == MenuCellNodeType.HumanOutput)
            {               // human output up
                if (eduData.getFreeUpgradeUIMoreOtherData(0).isEffectStatus(FreeUpgradeUIData.EffectStatus.HumanOutput))
                {
                    var window = new AdFreeUpgradeWindow(_uiData.type, _uiData.humanData);
                    PopupManager.Instance.ShowWindow(window);
                }
                else
                {
                    this.upgradeOutput();
                    TapticEngine.TriggerWarning();
                }
            }
        }

        /// <summary>
        /// Result callback for a free human speed upgrade: when rewarded it calls setOverStatus on
        /// getFreeUpgradeUIData(0) and upgrades without cost; otherwise it only redraws.
        /// </summary>
        private void upgradeSpeedUpAd(bool rewarded = true)
        {
            if (rewarded)
            {
                eduData.getFreeUpgradeUIData(0).setOverStatus();
                upgradeSpeedup(false);
                AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
            }
            else
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Result callback for a free human output upgrade: when rewarded it ends the offer on data
        /// 0 and upgrades without cost; otherwise it only redraws.
        /// </summary>
        private void upgradeOutputAd(bool rewarded = true)
        {
            if (rewarded)
            {
                eduData.getFreeUpgradeUIMoreOtherData(0).setOverStatus();
                upgradeOutput(false);
                AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
            }
            else
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Result callback for a free extra-count upgrade: when rewarded it ends the offer on data
        /// 0 and upgrades without cost; otherwise it only redraws.
        /// </summary>
        private void upgradeExtraCountAd(bool rewarded = true)
        {
            if (rewarded)
            {
                eduData.getFreeUpgradeUIMoreOtherData(0).setOverStatus();
                upgradeExtraCount(false);
                AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "freeupgrade");
            }
            else
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Human speed upgrade: with cost, it spends speedCost read before the upgrade and records
        /// the paid step for HumanSpeed on data 0; then it upgrades, tracks speedLevel read
        /// afterwards and redraws.
        /// </summary>
        private void upgradeSpeedup(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.humanData.speedCost;
                eduData.costGold(price);
                eduData.getFreeUpgradeUIMoreOtherData(0).setLevelUpCount(FreeUpgradeUIData.EffectStatus.HumanSpeed);
            }
            eduData.upgradeHumanSpeed();
            ChannelManager.Instance.TrackingSpeedUpUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.humanData.speedLevel, EducationNode.Instance.mainData.currentEventData.id);
            this.reloadView();
        }

        /// <summary>
        /// Human output upgrade following the same steps as upgradeSpeedup, with outputCost and the
        /// HumanOutput counter.
        /// </summary>
        private void upgradeOutput(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.humanData.outputCost;
                eduData.costGold(price);
                eduData.getFreeUpgradeUIMoreOtherData(0).setLevelUpCount(FreeUpgradeUIData.EffectStatus.HumanOutput);
            }
            eduData.upgradeHumanOutput();
            ChannelManager.Instance.TrackingOutputUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.humanData.outputLevel, EducationNode.Instance.mainData.currentEventData.id);
            this.reloadView();
        }

        /// <summary>
        /// Extra-count upgrade following the same steps as upgradeSpeedup, with extraCountCost and
        /// the HumanExtraCount counter.
        /// </summary>
        private void upgradeExtraCount(bool isNeedCost = true)
        {
            if (isNeedCost)
            {
                double price = _uiData.humanData.extraCountCost;
                eduData.costGold(price);
                eduData.getFreeUpgradeUIMoreOtherData(0).setLevelUpCount(FreeUpgradeUIData.EffectStatus.HumanExtraCount);
            }
            eduData.upgradeHumanExtraCount();
            ChannelManager.Instance.TrackingExtraCountUpgradeEvent(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, _uiData.humanData.extraCountLevel, EducationNode.Instance.mainData.currentEventData.id);
            this.reloadView();
        }

        /// <summary>
        /// Read-only view of the row data; reloadData picks its branch through it after storing
        /// _uiData.
        /// </summary>
        public MenuUIData uiData
        {
            get { return _uiData; }
        }

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();
        }

        /// <summary>
        /// Removes any pending reloadCellView timer and drops every event subscription before
        /// FairyGUI disposes the component, so the ad manager and EducationData stop calling into a
        /// disposed cell.
        /// </summary>
        public override void Dispose()
        {
            Timers.inst.Remove(this.reloadCellView);

            clearCacheData();

            base.Dispose();
        }

        /// <summary>
        /// Unsubscribes from the ad manager and, when eduData is set, from its level and resource
        /// events, then nulls both data references. Removing a handler that was never added leaves
        /// a C# event unchanged, so this can run before any subscription, as reloadData does.
        /// </summary>
        private void clearCacheData()
        {
            AdsManager.Instance.requestAdResultEvent -= requestRewardAdResult;
            if (eduData != null)
            {
                eduData.changeLevelEvent -= this.changeLevelEvent;
                eduData.changeResourceEvent -= this.changeResourceEvent;
                eduData = null;
            }

            _uiData = null;
        }

        /// <summary>
        /// Any ad request result, of any type or outcome, redraws the row so ad-dependent states
        /// update.
        /// </summary>
        void requestRewardAdResult(AdsType type, bool result)
        {
            this.reloadView();
        }

        /// <summary>
        /// Entry point for binding the cell to new data. clearCacheData runs first to drop
        /// subscriptions made for the previous data, so a reused cell does not get events twice or
        /// for the wrong row; it also nulls both fields, which is why the new values are stored
        /// only afterwards and before the type branch runs.
        /// </summary>
        public void reloadData(MenuUIData menuUIData, EducationData educationData)
        {
            clearCacheData();

            _uiData = menuUIData;
            eduData = educationData;

            if (uiData.type == MenuCellNodeType.ChangeScene)
            {
                reloadChangeSceneData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.HumanExtraCount)
            {
                reloadHumanData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.HumanSpeed)
            {
                reloadHumanData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.HumanOutput)
            {
                reloadHumanData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.DisasterCount)
            {         // disaster count
                reloadDisasterData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.DisasterSpeed)
            {        // disaster speed
                reloadDisasterData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.DisasterSkill)
            {        // disaster skill
                reloadDisasterData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.DisasterOutput)
            {       // disaster output
                reloadDisasterData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.DisasterAd)
            {       // disaster ad
                reloadDisasterData(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.Switch)
            {       // Switch
                reloadSwitch(uiData, educationData);
            }
            else if (uiData.type == MenuCellNodeType.AdTapHouse)
            {       // AD TapHouse
                reloadAdTapHouseData(uiData, educationData);
            }
        }

        /// <summary>
        /// Redraws a remove-ads row; the parameters are not read, the row draws from the stored
        /// fields.
        /// </summary>
        public void reloadRemoveAdData(MenuUIData menuUIData, EducationData educationData)
        {
            this.reloadView();
        }

        /// <summary>
        /// Redraws the switch row from the stored fields and user defaults; the parameters are not
        /// read.
        /// </summary>
        public void reloadSwitch(MenuUIData menuUIData, EducationData educationData)
        {
            this.reloadView();
        }

        /// <summary>
        /// Single entry for redraws, used by every reload, upgrade and event handler.
        /// </summary>
        void reloadView()
        {
            if (_reloadDirty) return;

            _reloadDirty = true;
            this.reloadCellView();
        }

        /// <summary>
        /// Draws the whole row. Any scheduled call of itself on Timers is removed first, so a
        /// queued redraw does not repeat this one. All four reloadViewBy* methods run and each
        /// skips types it does not handle; RemoveAd and Switch are drawn inline below. The object
        /// parameter lets the method serve as a Timers callback.
        /// </summary>
        void reloadCellView(object param = null)
        {
            Timers.inst.Remove(this.reloadCellView);
            _reloadDirty = false;

            reloadViewByChangeScene();

            reloadViewByHuman();

            reloadViewByDisaster();

            reloadViewByAdTapHouse();


            if (_uiData.type == MenuCellNodeType.RemoveAd)
            {
                this.node.status.selectedPage = "removeAd";
                this.node.iconNode.url = "ui://EducationUI/RemoveAdIcon";

                // Uses the store's localized price when IAPManager knows the product; if
                // GetProduct returns null the config price is shown through the localized $ {0}
                // format.
                var productData = IAPManager.Instance.GetProduct(_uiData.shopProductConfig.ProductIdentifier);
                this.node.removeAdPriceLabel.text = (productData == null) ? string.Format(Common.LocalizedStringForKey("$ {0}"), _uiData.shopProductConfig.Price) : productData.metadata.localizedPriceString;
                this.node.descLabel.text = Common.LocalizedStringForKey(_uiData.shopProductConfig.Desc);
                this.node.nameLabel.text = Common.LocalizedStringForKey(_uiData.shopProductConfig.Title);
            }
            else if (_uiData.type == MenuCellNodeType.Switch)
            {
                this.node.status.selectedPage = "switch";
                this.node.descLabel.text = Common.LocalizedStringForKey("razor switch desc");
                this.node.nameLabel.text = Common.LocalizedStringForKey("razor switch");
                // The label shows the stored switch value, which buttonEvent writes.
                if (Common.BoolFromUserDefaults(MenuCellNode.SwitchKeyName))
                {
                    this.node.switchLabel.text = Common.LocalizedStringForKey("on");
                }
                else
                {
                    this.node.switchLabel.text = Common.LocalizedStringForKey("off");
                }
            }
        }

        /// <summary>
        /// Routes a tap. Scene handling runs for every type and filters itself. The switch row
        /// toggles its stored value; every other row runs the human, disaster and auto-tap handlers
        /// (each checks its own type), starts the purchase on a remove-ads row, and then asks
        /// EducationNode for an interstitial ad. MenuTouchNotification is posted for every row at
        /// the end.
        /// </summary>
        public void buttonEvent()
        {
            buttonEventByChangeScene();

            if (_uiData.type == MenuCellNodeType.Switch)
            {
                // The first tap only sets SwitchKeyFirst. From then on each tap flips
                // SwitchKeyName: stored off becomes on with CanShowBuoy true, stored on becomes
                // off with CanShowBuoy false, and EducationNode updates buoy display to match
                // before the row redraws.
                if (Common.BoolFromUserDefaults(SwitchKeyFirst))
                {
                    var switchOn = Common.BoolFromUserDefaults(SwitchKeyName);
                    EduParameter.CanShowBuoy = !switchOn;
                    Common.SetBoolToUserDefaults(!switchOn, SwitchKeyName);
                    EducationNode.Instance.updateBuoyShow(EduParameter.CanShowBuoy);
                    this.reloadView();
                }
                else
                {
                    Common.SetBoolToUserDefaults(true, SwitchKeyFirst);
                }
            }
            else
            {
                buttonEventByHuman();
                buttonEventByDisaster();
                buttonEventByAdTapHouse();
                if (_uiData.type == MenuCellNodeType.RemoveAd)
                {
                    // Starts the store purchase for the row's product identifier.
                    IAPManager.Instance.PurchaseProduct(_uiData.shopProductConfig.ProductIdentifier);
                }
                // Every non-switch tap, upgrades included, asks for an interstitial ad when
                // EducationNode exists.
                if (EducationNode.Instance != null)
                {
                    EducationNode.Instance.playInterstitialAd();
                }
            }

            GuideDataHandler.PostNotification("MenuTouchNotification");
        }

        /// <summary>
        /// Gold changes redraw the row because prices decide tappability; other resource ids are
        /// ignored.
        /// </summary>
        void changeResourceEvent(int id)
        {
            if (id == ResourceData.ResourceGold)
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Level changes redraw only scene rows, whose lock state depends on the player's level.
        /// </summary>
        void changeLevelEvent(int level)
        {
            if (_uiData.type == MenuCellNodeType.ChangeScene)
            {
                this.reloadView();
            }
        }

        /// <summary>
        /// Creates the cell from the EducationUI package's MenuCellNode item; the cast succeeds
        /// only if the package item is built as this class.
        /// </summary>
        public static MenuCellNode CreateInstance()
        {
            return (MenuCellNode)UIPackage.CreateObject("EducationUI", "MenuCellNode");
        }

        /// <summary>
        /// After FairyGUI builds the children from XML, child 0 is bound as the MenuNode every view
        /// method writes to, so that child must be a MenuNode.
        /// </summary>
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);

            node = (MenuNode)this.GetChildAt(0);
        }
    }
}
