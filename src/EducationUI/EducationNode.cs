/*
 * Runs the main game screen as a FairyGUI component that owns the game data, the unit manager, the
 * rule manager, the object pools and swipe input. Awake runs from ConstructFromResource, starts
 * each subsystem in a fixed order and registers GameUpdate with the FairyGUI timers. start() then
 * creates units and houses and shows queued popups, and OnDestroy stops everything once. Each tick
 * runs data, units and rules, moves a small status machine from Prepare to Progress, then flushes
 * queued UI refreshes and steps the label count-ups. Data events and purchase notifications do not
 * redraw directly: they queue UI keys or product configs, and the tick loop drains those later.
 */
using System;
using System.Collections.Generic;

using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;
using DG.Tweening;
using GameLib.NotificationCenter;
using Spine.Unity;
using UnityEngine.Purchasing;

using GamePurchasing;

namespace EducationUI
{
    /// <summary>
    /// The static Instance points at the live node between Awake and OnDestroy. Most members assume
    /// that mainData, topNode and the other child fields are already set.
    /// </summary>
    public class EducationNode : GComponent
    {
        public const string URL = "ui://i5c3g3lsgwnt0";

        //  广告方法
        float interstitialAdDelay = 0;
        /// <summary>
        /// Seconds that must be counted into interstitialAdDelay by lateUpdateAds before
        /// playInterstitialAd gets past its timer check. startAds resets the counter to zero.
        /// </summary>
        float interstitialAdTime = 60;

        void startAds()
        {
            // The handler stays subscribed until stopAds, which OnDestroy calls.
            SingletonData<AdsManager>.Instance.requestAdTimeoutEvent   += onRequestAdTimeout;

            interstitialAdDelay = 0;
        }

        void stopAds()
        {
            SingletonData<AdsManager>.Instance.requestAdTimeoutEvent   -= onRequestAdTimeout;
        }

        //广告请求超时
        void onRequestAdTimeout(AdsType type)
        {
            // Timeouts for other ad types are ignored. Only a rewarded video timeout shows the
            // localized ADS_NOT_PLAY notice.
            if(type != AdsType.RewardedVideo) return;

            showNoticeInformationNodeByErrorCode(ServerErrorCode.ADS_NOT_PLAY);
        }

        public bool playRewardedVideoAd(Action<bool> resultCallback = null)
        {
            // ShowRewardedVideoAd reports whether an ad could be shown. The caller's callback is
            // handed straight to the ads manager.
            bool loaded = SingletonData<AdsManager>.Instance.ShowRewardedVideoAd(resultCallback);
            if(loaded)
            {
                // pauseMultipleTime(true) is called on the game data only when an ad was actually
                // shown.
                mainData.pauseMultipleTime(true);
            }

            return loaded;
        }

        //播放插页式广告
        public void playInterstitialAd()
        {
            // On the "main" scene, users below level 10 return here before the timer check.
            if (SingletonData<SettingManager>.Instance.currentSceneName == "main" && mainData.userData.userLevel < 10) return;
            if(interstitialAdDelay < interstitialAdTime)
            {
                return;
            }
        }

        /// <summary>
        /// Called every tick from lateUpdate, so the delay grows by real frame time. At 60 fps the
        /// 60 second threshold is reached after about 3600 ticks.
        /// </summary>
        void lateUpdateAds(float dt)
        {
            interstitialAdDelay += dt;            
        }
        #region animation
        /// <summary>
        /// Gem label count-up state. _showGemCount is the number on screen and _targetShowGemCount
        /// is the real total. _increaseShowGemCount is the step added per tick, and
        /// _currentGemCount counts ticks up to _gemCount.
        /// </summary>
        double _showGemCount;
        double _targetShowGemCount;
        double _increaseShowGemCount;
        int _currentGemCount;
        int _gemCount;

        /// <summary>
        /// Gold label count-up state, kept the same way as the gem fields above.
        /// </summary>
        double _showGoldCount;
        double _targetShowGoldCount;
        double _increaseShowGoldCount;
        int _currentGoldCount;
        int _goldCount;

        /// <summary>
        /// While a flag is true, the matching per-tick step is skipped and the label keeps its
        /// current number. Stepping resumes where it left off once the flag is cleared.
        /// </summary>
        public bool StopReloadResourceGoldUI;
        public bool StopReloadResourceGemUI;

        /// <summary>
        /// Format string placed around the formatted gold number. The default "{0}" shows the
        /// number alone.
        /// </summary>
        public static string GoldShowString = "{0}";

        public void startAnimation()
        {
        }

        void startGemLabelAnimation()
        {
            // A shown value of zero counts as the first display. The label jumps straight to the
            // total with no count-up and no pulse.
            if(_showGemCount == 0)
            {
                _targetShowGemCount = mainData.getTotalGem;
                _showGemCount = _targetShowGemCount;
                topNode.gemNode.countLabel.text = ObjectConvert.toMPString(_showGemCount);
                return;
            }

            _currentGemCount = 0;
            _gemCount = 10;
            _targetShowGemCount = mainData.getTotalGem;
            // The difference is spread over ten ticks. For example, shown 100 and total 200 gives
            // a step of 10 per tick, and a drop from 200 to 150 gives a step of -5.
            _increaseShowGemCount = (_targetShowGemCount - _showGemCount) / _gemCount;

            // The label scales to 1.3 in 0.1 s, then back to 1.0 in 4/30 s, about 0.23 s in all.
            // The number counts up separately in lateUpdateGemAnimation.
            var seq = FairyGUIAction.CreateSequence(topNode.gemNode.countLabel, true);
            seq.Append(topNode.gemNode.countLabel.DoTweenScale(Vector2.one*1.3f, 0.1f, true));
            seq.Append(topNode.gemNode.countLabel.DoTweenScale(Vector2.one*1.0f, (4f/30f), true));
        }

        void startGoldLabelAnimation()
        {
            // Same first-display shortcut as the gem label, with the text wrapped in
            // GoldShowString.
            if(_showGoldCount == 0)
            {
                _targetShowGoldCount = mainData.getTotalGold;
                _showGoldCount = _targetShowGoldCount;
                topNode.goldNode.countLabel.text = string.Format(GoldShowString, ObjectConvert.toMPString(_showGoldCount));
                return;
            }

            _currentGoldCount = 0;
            _goldCount = 10;
            _targetShowGoldCount = mainData.getTotalGold;
            // Ten equal steps from the shown value to the new total, e.g. 1000 to 1500 gives 50
            // per tick.
            _increaseShowGoldCount = (_targetShowGoldCount - _showGoldCount) / _goldCount;

            var seq = FairyGUIAction.CreateSequence(topNode.goldNode.countLabel, true);
            seq.Append(topNode.goldNode.countLabel.DoTweenScale(Vector2.one*1.3f, 0.1f, true));
            seq.Append(topNode.goldNode.countLabel.DoTweenScale(Vector2.one*1.0f, (4f/30f), true));
        }

        void lateUpdateAnimation(float dt)
        {
            lateUpdateGoldAnimation();
            lateUpdateGemAnimation();
        }

        void lateUpdateGoldAnimation()
        {
            // Nothing happens once all ten ticks have run, or while the stop flag is set.
            if(_currentGoldCount >= _goldCount || StopReloadResourceGoldUI) return;

            _currentGoldCount++;
            // The last tick snaps to the target instead of adding the step, so rounding in the
            // repeated additions never leaves the label off the real total. With 100 to 200, ticks
            // 1 to 9 show 110 up to 190 and tick 10 shows exactly 200.
            if(_currentGoldCount >= _goldCount)
            {
                _showGoldCount = _targetShowGoldCount;
            }
            else
            {
                _showGoldCount += _increaseShowGoldCount;
            }
            topNode.goldNode.countLabel.text = string.Format(GoldShowString, ObjectConvert.toMPString(_showGoldCount));
        }

        void lateUpdateGemAnimation()
        {
            // Same ten-tick count-up as the gold label, without the GoldShowString wrapper.
            if(_currentGemCount >= _gemCount || StopReloadResourceGemUI) return;

            _currentGemCount++;
            if(_currentGemCount >= _gemCount)
            {
                _showGemCount = _targetShowGemCount;
            }
            else
            {
                _showGemCount += _increaseShowGemCount;
            }
            topNode.gemNode.countLabel.text = ObjectConvert.toMPString(_showGemCount);
        }

        /// <summary>
        /// Raised when a queued gold refresh is flushed. Because the refresh is queued under a
        /// single key, this fires at most once per tick.
        /// </summary>
        public event LateUpdateResourceGold lateUpdateResourceGoldEvent;
        #endregion
        #region button

        /// <summary>
        /// Seconds between offline-reward checks in checkOfflineStatus.
        /// </summary>
        float _checkDelay = 0.5f;

        /// <summary>
        /// Widest the notice title may grow on one line before it is wrapped to this width.
        /// </summary>
        static float NotificationInfoW = 1238;

        public void showNoticeInformationNodeByErrorCode(ServerErrorCode errorCode, bool post = false)
        {
            // NO_ERROR shows nothing. Any other code maps to a localization key built from its
            // integer value, e.g. a code with value 7 looks up "ServerErrorKey7".
            if (errorCode == ServerErrorCode.NO_ERROR) return;
            string title = "ServerErrorKey" +
                           ObjectConvert.toInt(errorCode);
            showNoticeInformationNodeByString(Common.LocalizedStringForKey(title), post);
        }

        public void showNoticeInformationNodeByString(string title, bool post = false)
        {
            // Each call creates a fresh, non-touchable notice on the root, so several notices can
            // be on screen at once.
            NoticeInformationNode infoNode = NoticeInformationNode.CreateInstance();
            GRoot.inst.AddChild(infoNode);
            infoNode.Center();
            // The title is first laid out on one line so that its natural width can be measured.
            infoNode.infoNode.titleLabel.autoSize = AutoSizeType.Both;
            infoNode.infoNode.titleLabel.text = title;
            infoNode.playAni.invalidateBatchingEveryFrame = true;
            infoNode.touchable = false;
            // Puts the notice on the graphics layer named "30", the same layer the effect
            // animations in this class use.
            Common.ChangeGraphicsLayer(infoNode.displayObject, "30");

            // A title wider than 1238 is laid out again at that fixed width with height auto-size,
            // so it wraps onto more lines. Setting the text again forces the new layout.
            if(infoNode.infoNode.actualWidth > NotificationInfoW)
            {
                infoNode.infoNode.titleLabel.autoSize = AutoSizeType.Height;
                infoNode.infoNode.titleLabel.width = NotificationInfoW;
                infoNode.infoNode.titleLabel.text = title;
            }
            // The node takes the final size of its content after any wrapping.
            infoNode.SetSize(infoNode.infoNode.actualWidth, infoNode.infoNode.actualHeight);
            // When the animation ends, the notice removes and disposes itself if it is still
            // attached. With post set, it then posts "Guide8CheckNotification", the name given to
            // the step-8 guide object in startGuide.
            infoNode.playAni.Play(() => {
                if(infoNode.parent.displayObject != null && infoNode.displayObject != null)
                {
                    GRoot.inst.RemoveChild(infoNode, true);
                }

                if(post)
                {
                    noticeCenter.Post("Guide8CheckNotification", null, null);
                }
            });
        }
        //检查离线状态
        private float _curCheckDelay;
        /// <summary>
        /// Called every tick but acts at most once per _checkDelay. At 60 fps (dt about 0.0167)
        /// that is roughly every 30 ticks. The accumulator is reset to zero rather than reduced, so
        /// leftover time is dropped.
        /// </summary>
        void checkOfflineStatus(float dt)
        {
            _curCheckDelay += dt;

            if(_curCheckDelay < _checkDelay) return;

            _curCheckDelay = 0;

            // No offline popup is shown while the loading node is visible. The check tries again
            // after the next half-second.
            if(Global.Instance != null && Global.Instance.loadingNode != null && Global.Instance.loadingNode.visible)
            {
                return;
            }

            // Both the offline gold and the resource key must be positive. Only then is the
            // offline reward popup queued and the popup queue triggered.
            if(DataHandler<OfflineDataHandler>.Instance.offlineAddGold > 0 && DataHandler<OfflineDataHandler>.Instance.resourceGoldKey > 0)
            {
                SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.OfflineRewardNode);
                SingletonData<PopupManager>.Instance.TriggerPopupOption();
            }
        }
        


        //  按钮事件
        void startButton()
        {
            // The test button is hidden unless the test tool is supported, and testBtnEvent checks
            // the same flag again before opening the window.
            testButton.onClick.Add(testBtnEvent);
            testButton.visible = CommonConfig.supportTestTool;
            topNode.levelUpBtn.onClick.Add(levelupBtnEvent);

            topNode.settingBtn.onClick.Add(settingBtnEvent);
            // The level-up button and the gem node get their handlers but start hidden.
            topNode.levelUpBtn.visible = false;

            //进入宝石界面的按钮
            topNode.gemNode.addBtn.onClick.Add(shopProductEvent);
            topNode.gemNode.addStatus.selectedIndex = 0;
            topNode.gemNode.visible = false;

            rebirthBtn.onClick.Add(eventRebirthBtnEvent);
        }

        void stopButton()
        {

        }

        void settingBtnEvent()
        {
            // Settings cannot be opened while a guide is running.
            if(DataHandler<GuideDataHandler>.Instance.IsGuiding)return;
            var popNode = new SettingWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(popNode);
        }

        void testBtnEvent()
        {
            if(CommonConfig.supportTestTool)
            {
                var popNode = new TestWindow();
                SingletonData<PopupManager>.Instance.ShowWindow(popNode);
            }
        }

        void levelupBtnEvent()
        {
            // Guides are told about the tap before the level-up popup is queued.
            GuideDataHandler.PostNotification(EducationNotification.TouchLevelBtnNotification);
            levelupEvent();
        }
        
        #region 等级弹窗

        /// <summary>
        /// Stops the level-up popup from being queued more than once. Within this class only
        /// levelupEvent sets it.
        /// </summary>
        public bool popupLevelupWindow = false;

        /// <summary>
        /// With popup false, the level-up option is only queued. It appears at the next
        /// TriggerPopupOption, for example the one in startEntrance.
        /// </summary>
        public void levelupEvent(bool popup = true)
        {
            if(popupLevelupWindow) return;
            popupLevelupWindow = true;

            SingletonData<PopupManager>.Instance.AddPopupOption(PopupNodeOption.LevelupShow);

            if(popup)
            {
                SingletonData<PopupManager>.Instance.TriggerPopupOption();
            }
        }

        //离线等级奖励的动画部分
        public double autoLevelUpAni()
        {
            // Grants the level-up gold and plays the gold and level animations with a haptic
            // pulse. It then returns the experience that getGoldExp computes for that same gold
            // amount.
            double getLevelGold = mainData.getLevelUpGetGold();
            mainData.addGold(getLevelGold, false, true);
            //运行动画
            runLevelUpGoldAnimation();
            TapticEngine.TriggerError();
            //返回经验 算公式
            return mainData.getGoldExp(getLevelGold);            
        }

        #endregion

        #endregion
        #region gold
        public void runGoldAnimation()
        {
            // The effect is placed at the label's center in its parent, converted to root
            // coordinates so the effect can be added to GRoot.
            GTextField goldLabel = topNode.goldNode.countLabel;
            Vector2 pos = goldLabel.xy +  goldLabel.size * .5f;
            pos = goldLabel.parent.TransformPoint(pos,GRoot.inst);
            SkeletonAnimation ani = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_417");
            GRoot.inst.AddChild(ani.graph);
            // The label is raised to layer "21" while the effect plays on "30". A delay sequence
            // as long as the effect then puts the label back on NGraphics.sortingLayer.
            Common.ChangeGraphicsLayer(goldLabel.displayObject, "21");
            ani.meshRenderer.sortingLayerName = "30";
            ani.graph.xy = pos;
            var time = ani.runRemoveActionByAnimation("ui1", true);
            var seqTemp = FairyGUIAction.CreateSequence(topNode.goldNode.countLabel, true);
            seqTemp.AppendInterval(time);
            seqTemp.AppendCallback(()=> Common.ChangeGraphicsLayer(goldLabel.displayObject, NGraphics.sortingLayer));

            var seq = FairyGUIAction.CreateSequence(topNode.goldNode.countLabel, true);

            seq.Append(topNode.goldNode.countLabel.DoTweenScale(Vector2.one*1.3f, 0.1f, true));//顶部 棒棒糖 大小弹动曲线
            seq.Append(topNode.goldNode.countLabel.DoTweenScale(Vector2.one*1.0f, (4f/30f), true));

            // Three loops of the 0.1 s plus 4/30 s pulse, about 0.7 s in total.
            seq.SetLoops(3);
        }

        public void runLevelUpGoldAnimation()
        {
            // Level-up reuses the gold effect and adds a second effect over the level node, plus a
            // banner.
            runGoldAnimation();
            
            var levelNode = topNode.levelNode;

            var pos = levelNode.xy +  levelNode.size * .5f;
            pos = levelNode.parent.TransformPoint(pos,GRoot.inst);
            SkeletonAnimation ani = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_732");
            GRoot.inst.AddChild(ani.graph);
            ani.meshRenderer.sortingLayerName = "30";
            ani.graph.xy = pos;
            ani.runRemoveActionByAnimation("ui1", true);

            var levelUpNode = LevelUpNode.CreateInstance();

            // The banner uses state 1 when the language is Chinese and state 0 otherwise.
            levelUpNode.status.selectedIndex = Common.IsChineseLanguage() ? 1 : 0;
            GRoot.inst.AddChild(levelUpNode);
            levelUpNode.touchable = false;
            // The banner is centered on this node and is not touchable. It removes and disposes
            // itself when its animation ends.
            levelUpNode.xy = this.size * .5f;
            levelUpNode.ani.Play(1, 0, ()=>
            {
                GRoot.inst.RemoveChild(levelUpNode,true);
            });
        }
        #endregion
        #region gem

        /// <summary>
        /// Same effect and pulse as the gold animation, but it uses animation "ui2" placed at the
        /// center of the top gem node.
        /// </summary>
        public void runGemAnimation(GComponent gemNode = null, float angle = 30)
        {
            GemAddNode addGemNode = topNode.gemNode;
            Vector2 pos = addGemNode.xy +  addGemNode.size * .5f;
            pos = topNode.gemNode.parent.TransformPoint(pos,GRoot.inst);
            SkeletonAnimation ani = SkeletonAnimation_Init.getSkeletonAnimationGGraph("eft_ui_417");
            GRoot.inst.AddChild(ani.graph);
            Common.ChangeGraphicsLayer(addGemNode.displayObject, "21");
            ani.meshRenderer.sortingLayerName = "30";
            ani.graph.xy = pos;
            ani.runRemoveActionByAnimation("ui2", true);

            var seq = FairyGUIAction.CreateSequence(topNode.gemNode.countLabel, true);

            seq.Append(topNode.gemNode.countLabel.DoTweenScale(Vector2.one*1.3f, 0.1f, true));//顶部 棒棒糖 大小弹动曲线
            seq.Append(topNode.gemNode.countLabel.DoTweenScale(Vector2.one*1.0f, (4f/30f), true));

            seq.SetLoops(3);
        }
        #endregion

        #region 商店
        //	进入商店
        public void shopProductEvent()
        {
            ShopProductWindow popNode = new ShopProductWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(popNode);
        }

        /// <summary>
        /// When the balance is short, nothing is spent, the shop opens and false is returned.
        /// Otherwise the gems are deducted and true is returned.
        /// </summary>
        public bool costGem(double count)
        {
            if(!mainData.checkGemEnough(count))
            {				
                shopProductEvent();
                
                return false;
            }
            
            mainData.costGem(count);
            
            return true;
        }
        #endregion

        #region 活动
        void eventRebirthBtnEvent()
        {
            // Guides hear about the tap before the rebirth window opens.
            GuideDataHandler.PostNotification("EventRebirthBtnTouchNotification", null, null);

            SingletonData<PopupManager>.Instance.ShowWindow<EventRebirthWindow>();    //以弹窗形式显示EventRebirthWindow
        }
        #endregion
        #region data 数据
        public EducationData mainData { get; private set; }

        /// <summary>
        /// One meter is a fifth of this node's width, e.g. 200 for a width of 1000.
        /// </summary>
        public float meter { get { return this.width / 5.0f; } }

        /// <summary>
        /// The data is created, linked back to this node and preloaded before any handler is
        /// attached, so events raised during preload never reach this node.
        /// </summary>
        void startData()
        {
            mainData = new EducationData();

            mainData.mainNode = this;

            mainData.preload();

            mainData.changeResourceEvent += onChangeResource;
            mainData.changeUserDataEvent += onChangeUserData;

            mainData.changeLevelEvent += onChangeLevelEvent;

            mainData.expireChangeEvent += onExpireChangeEvent;
            mainData.expireOverEvent += onExpireOverEvent;
            mainData.upgradeDisasterCountEvent += onUpgradeDisasterCountEvent;
            mainData.upgradeDisasterSpeedEvent += onUpgradeDisasterSpeedEvent;
            mainData.upgradeDisasterSkillEvent += onUpgradeDisasterSkillEvent;
            mainData.upgradeDisasterOutputEvent += onUpgradeDisasterOutputEvent;

            mainData.updateDisasterAdEvent += updateDisasterAdEvent;
            mainData.updateDisasterBuffEvent += updateDisasterBuffEvent;

            mainData.prepareAppearAdProp += onPrepareAppearAdProp;
            mainData.disappearAdProp += onDisappearAdProp;

            mainData.multipleOutputEvent += multipleOutputEvent;

            mainData.expChangeEvent += expChangeEvent;

            mainData.completeTaskEvent += completeTaskEvent;
            mainData.startTaskEvent += startTaskEvent;
            mainData.stopTaskEvent += stopTaskEvent;

            mainData.unlockAdTapHouseAction += updateMenuUI;
            mainData.unlockAdDisasterAction += updateMenuUI;

            // Brings the offline duration up to date for the event that is current after preload.
            DataHandler<EventDataHandler>.Instance.updateOfflineDuration(mainData.currentEventData);
        }


        void startDataOver()
        {
            // Finishes loading once the UI, guides and purchases are started, passing whether this
            // is the first login.
            mainData.preloadOver(SingletonData<SettingManager>.Instance.firstLogin);
            //加工资源 速度加成
            mainData.updateResourceStatus();
        }

        void stopData()
        {
            mainData.stop();
        }

        void onChangeResource(int id)
        {
            // Only the gold and gem ids queue a refresh. Other resource ids are ignored.
            if(id == ResourceData.ResourceGold)
            {
                updateResourceGoldUI();
                return;
            }

            if(id == ResourceData.ResourceGem)
            {
                updateResourceGemUI();
                return;
            }
        }

        void onChangeUserData()
        {
            updateLvUI();
        }


        void onChangeLevelEvent(int level)
        {
            updateLevelView();
            updateMenuUI();
        }

        void onExpireChangeEvent(ResourceMultipleData multipleData)
        {
            // The change handler and the over handler both redraw the indicator from isExpired, so
            // the view matches the current state whichever event fires. Both then queue a menu
            // refresh under key 12.
            if(multipleData.type == (int)ResourceMultipleData.MultipleType.HumanExplosion)
            {
                topNode.outputingShowView(!mainData.multipleHumanExplosionData.isExpired);
                addUpdateUI(12);
            }
            else if(multipleData.type == (int)ResourceMultipleData.MultipleType.SpaceSkill)
            {
                topNode.spaceSkillingShowView(!mainData.multipleSpaceSkillData.isExpired);
                addUpdateUI(12);
            }
        }

        void onExpireOverEvent(ResourceMultipleData multipleData)
        {
            if(multipleData.type == (int)ResourceMultipleData.MultipleType.HumanExplosion)
            {
                topNode.outputingShowView(!mainData.multipleHumanExplosionData.isExpired);
                addUpdateUI(12);
            }
            else if(multipleData.type == (int)ResourceMultipleData.MultipleType.SpaceSkill)
            {
                topNode.spaceSkillingShowView(!mainData.multipleSpaceSkillData.isExpired);
                addUpdateUI(12);
            }
        }

        /// <summary>
        /// The four upgrade handlers and the disaster ad handler only queue a menu refresh. Several
        /// of them in one tick collapse into a single refresh.
        /// </summary>
        void onUpgradeDisasterCountEvent(DisasterData disasterData)
        {    
            updateMenuUI();
        }

        void onUpgradeDisasterSpeedEvent(DisasterData disasterData)
        {    
            updateMenuUI();
        }
        void onUpgradeDisasterSkillEvent(DisasterData disasterData)
        {
            updateMenuUI();
        }
        void onUpgradeDisasterOutputEvent(DisasterData disasterData)
        {    
            updateMenuUI();
        }

        void updateDisasterAdEvent(DisasterData disasterData)
        {
            updateMenuUI();
        }

        void updateDisasterBuffEvent(DisasterData disasterData)
        {
            // Buff changes are applied during the flush under key 16.
            addUpdateUI(16);
        }

        void onPrepareAppearAdProp(AdPropConfig config)
        {
            // Ad prop id 3 toggles the output view and id 4 toggles the space skill view. Other
            // ids change nothing.
            if(config.id == 3)
            {
                topNode.outputShowView(true);
            }
            else if(config.id == 4)
            {
                topNode.spaceSkillShowView(true);                
            }
        }

        void onDisappearAdProp(AdPropConfig config)
        {
            if(config.id == 3)
            {
                topNode.outputShowView(false);
            }
            else if(config.id == 4)
            {
                topNode.spaceSkillShowView(false);                
            }
        }

        void multipleOutputEvent()
        {
            addUpdateUI(12);
        }

        void freeUpgradeTriggerEvent()
        {
            addUpdateUI(12);
        }

        /// <summary>
        /// Each completed task opens a new EventAlibabaWindow.
        /// </summary>
        void completeTaskEvent(EventTaskData taskData)
        {
            EventAlibabaWindow popNode = new EventAlibabaWindow();
            SingletonData<PopupManager>.Instance.ShowWindow(popNode);
        }

        void startTaskEvent(EventTaskData taskData)
        {
            // Creating the task's units is deferred to the flush under key 14. The menu and the
            // top task view are refreshed as well.
            addUpdateUI(14);
            updateMenuUI();

            topNode.updateEventTaskView();
        }

        void stopTaskEvent(EventTaskData taskData)
        {
            // Under key 15, the flush marks the task's disaster units for deletion.
            addUpdateUI(15);
            updateMenuUI();
            
            topNode.updateEventTaskView();
        }
        #endregion
        #region menu 侧边栏
        void startMenu()
        {
            // These three registrations are removed by name in stopMenu.
            noticeCenter.Register("BuyProductResult",this, BuyShopProduct);
            noticeCenter.Register("PurchaseInitialized",this, PurchaseInitialized);
            noticeCenter.Register("PurchaseFailed",this, PurchaseFailed);

            bottonNode.startUI(mainData);


            // The bottom menu is refreshed once right away instead of waiting for a queued key.
            lateUpdateMenuUI();
        }

        void stopMenu()
        {
            bottonNode.stopUI();

            noticeCenter.RemoveRegister("BuyProductResult", this);
            noticeCenter.RemoveRegister("PurchaseInitialized", this);
            noticeCenter.RemoveRegister("PurchaseFailed", this);
        }

        void PurchaseInitialized(NotificationMessage msg)
        {
            updateMenuUI();
        }

        void PurchaseFailed(NotificationMessage msg)
        {
            // A failure message without a Product source is logged and ignored. When there is one,
            // UserInfo must hold the PurchaseFailureReason, because the cast below relies on it.
            if(!(msg.Source is Product))
            {
                UnityEngine.Debug.Log("Product is Null!!!");
                return;
            }
            
            PurchaseFailureReason failReason = (PurchaseFailureReason)msg.UserInfo;
            switch(failReason)
            {
            // Unavailable purchasing and a user cancel stay silent. Any other reason shows a
            // localized connection alert.
            case PurchaseFailureReason.PurchasingUnavailable:
            case PurchaseFailureReason.UserCancelled://用户取消		
                break;
            default:
                {
                    CommonUI.SimpleAlertWindow popNode = new CommonUI.SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
                    SingletonData<PopupManager>.Instance.ShowWindow(popNode);

                    break;
                }
            }
        }

        void BuyShopProduct(NotificationMessage msg)
        {
            // This handler only logs. Rewards are granted through BuyProductResult and the pending
            // queue.
            ShopProductConfig configData = msg.UserInfo as ShopProductConfig;
            if(configData == null)
            {
                UnityEngine.Debug.Log("Product Data is Null!!!");
                return;
            }
            if(configData.Type == "resourceGem")
            {
            }
            else if(configData.Type == "removeAds")
            {
                UnityEngine.Debug.Log("购买 removeAds");
            }
        }
        #endregion

        void lateUpdateMenuUI()
        {
            bottonNode.lateUpdateMenuUI();
        }

        public void updateBuoyShow(bool show)
        {
            // Shows or hides the node of every disaster unit.
            foreach(Unit unit in unitMgr.disasters)
            {
                unit.node.visible = show;
            }
        }

        public void startEntrance()
        {
            // Shows whatever popups have been queued so far, such as a level-up queued with popup
            // false.
            SingletonData<PopupManager>.Instance.TriggerPopupOption();
        }

        #region guide
        ExtendList<EducationGuideObject> _guideObjects;

        void startGuide()
        {
            _guideObjects = new ExtendList<EducationGuideObject>();
            // Guides 7, 8, 5 and 9 are created only in the event whose config key is "main". In
            // other events the list stays empty.
            if(mainData.currentEventData.config.Key == "main")
            {
                EducationGuideObject go1 = new EducationGuideObject();
                // Each guide gets its number, the notification name it is bound to, and a check
                // that reports through a ref flag whether its condition holds.
                go1.start(7, "Guide7CheckNotification", guide7CheckAction);
                _guideObjects.Add(go1);

                EducationGuideObject go2 = new EducationGuideObject();
                go2.start(8, "Guide8CheckNotification", guide8CheckAction);
                _guideObjects.Add(go2);

                EducationGuideObject go4 = new EducationGuideObject();
                go4.start(5, "Guide5CheckNotification", guide5CheckAction);
                _guideObjects.Add(go4);

                EducationGuideObject go5 = new EducationGuideObject();
                go5.start(9, "Guide9CheckNotification", guide9CheckAction);
                _guideObjects.Add(go5);
            }
        }

        void updateGuide(float dt)
        {
            // Runs only in Progress state, from progressUpdate.
            foreach(EducationGuideObject guide in _guideObjects.ToArray)
            {
                guide.update(dt);
            }
        }

        void stopGuide()
        {
            _guideObjects.Clear();
            _guideObjects = null;
        }

        void guide7CheckAction(ref bool success)
        {
            // Passes once total gold covers the human output cost. For example, with a cost of
            // 500, 499 gold fails and 500 passes.
            if(mainData.humanData.outputCost > mainData.getTotalGold)
            {
                success = false;
                return;
            }
            success = true;
        }

        void guide8CheckAction(ref bool success)
        {
            // Needs disasterDatas to have at least one entry. Passes only when the first
            // disaster's output cost is affordable and the user is level 6 or higher.
            if(mainData.disasterDatas[0].outputData.cost > mainData.getTotalGold)
            {
                success = false;
                return;
            }

            if(mainData.userData.userLevel < 6)
            {
                success = false;
                return;
            }

            success = true;
        }

        void guide5CheckAction(ref bool success)
        {
            // Passes exactly when the ad tap house is unlocked.
            success = mainData.unlockAdTapHouse;
        }

        void guide9CheckAction(ref bool success)
        {
            // Needs a second disaster entry. Passes only while that disaster's count is 0 and the
            // user is level 10 or higher.
            if(mainData.disasterDatas[1].count != 0)
            {
                success = false;
                return;
            }

            if(mainData.userData.userLevel < 10)
            {
                success = false;
                return;
            }

            success = true;            
        }
        #endregion
        #region house
        List<HouseBtn> _houseBtns;

        void startHouse()
        {
            // Houses are found by naming: the container is eventNode{id} for the current event.
            // For each house, the button is houseBtn{id} on the world node and the node is
            // houseNode{id} in that container.
            string eventName = string.Format("eventNode{0}", mainData.currentEventData.id);
            GComponent eventComp = worldNode.GetChild(eventName).asCom;
            _houseBtns = new List<HouseBtn>();
            foreach(HouseData houseData in mainData.houseDatas)
            {
                string btnName = string.Format("houseBtn{0}", houseData.id);
                HouseBtn houseBtn = worldNode.GetChild(btnName) as HouseBtn;
                
                string nodeName = string.Format("houseNode{0}", houseData.id);
                HouseNode houseNode = eventComp.GetChild(nodeName) as HouseNode;

                // Only buttons that are found get bound to data and kept. A house without a button
                // is skipped.
                if(houseBtn != null)
                {
                    houseBtn.reloadData(houseData, mainData);

                    _houseBtns.Add(houseBtn);
                }

                if(houseBtn != null && houseNode != null)
                {                
                    // The button takes the size of the house node's btnSizeNode times the house
                    // node's scale, e.g. 100x80 at scale 1.5 gives 150x120. Its position is
                    // converted into world-node coordinates.
                    houseBtn.SetSize(houseNode.btnSizeNode.width * houseNode.scale.x, houseNode.btnSizeNode.height * houseNode.scale.y);
                    var pos = houseNode.TransformPoint(houseNode.btnSizeNode.xy, worldNode);
                    houseBtn.xy = pos;
                }
            }
        }

        void stopHouse()
        {
        }

        #endregion

        #region iap
        List<ShopProductConfig> _pendingProductConfigs;

        void startIap()
        {
            // Purchase results are queued, not handled here, so they are processed by the tick
            // loop once the game is in Progress.
            noticeCenter.Register("BuyProductResult",this, BuyProductResult);

            _pendingProductConfigs = new List<ShopProductConfig>();

            // Verified purchases held by the IAP manager are queued at start. Each productId is
            // converted to an int to find its shop config, and ids without a config are dropped.
            var cachedIAP = SingletonData<IAPManager>.Instance.GetVerifiedIAPData();
            if(cachedIAP != null && cachedIAP.Count > 0)
            {
                foreach(GamePurchasing.IAPData data in cachedIAP)
                {
                    var configData = DataHandler<ShopDataHandler>.Instance.GetConfigData(ObjectConvert.toInt(data.productId));
                    if(configData != null)
                    {
                        _pendingProductConfigs.Add(configData);
                    }
                }
            }
        }

        void updateIap(float dt)
        {
            // Handles every queued product in order, then empties the queue.
            if(_pendingProductConfigs.Count == 0)
            {
                return;
            }

            foreach(var product in _pendingProductConfigs)
            {
                handleIap(product);
            }

            _pendingProductConfigs.Clear();
        }
        
        void stopIap()
        {
            _pendingProductConfigs.Clear();
            noticeCenter.RemoveRegister("BuyProductResult", this, BuyProductResult);
        }

        void BuyProductResult(NotificationMessage msg)
        {
            // Messages whose UserInfo is not a ShopProductConfig are ignored.
            var configData = msg.UserInfo as ShopProductConfig;
            if(configData != null)
            {
                _pendingProductConfigs.Add(configData);
            }
        }

        void handleIap(ShopProductConfig productConfig)
        {
            // Product id 1 takes the subscription path whatever its type, and other products are
            // matched by type. Every product, even one of an unknown type, still gets the followup
            // notification and has its verified record removed.
            if(productConfig.ProductId == 1)
            {
                handleIapSubscription(productConfig);
            }
            else if(productConfig.Type == "removeAds")
            {
                handleIapRemoveAds(productConfig);
            }
            else if(productConfig.Type == "resourceGem")
            {
                handleIapGem(productConfig);
            }
            else if(productConfig.Type == "giftPack")
            {
                handleIapGiftPack(productConfig);
            }

            // The followup sits between the grant step and the thank-you step. For gems and gift
            // packs, listeners run after the reward is claimed and before the alert window opens.
            noticeCenter.Post("BuyProductResultFollowup", null, productConfig);
            
            if(productConfig.Type == "removeAds")
            {
                handleIapRemoveAdsOver(productConfig);
            }
            else if(productConfig.Type == "resourceGem")
            {
                handleIapGemOver(productConfig);
            }
            else if(productConfig.Type == "giftPack")
            {
                handleIapGiftPackOver(productConfig);
            }
            
            // The verified record is removed only after every step above has run.
            DataHandler<ShopDataHandler>.Instance.removeVerifiedIAPData(productConfig.ProductId);
        }

        void handleIapSubscription(ShopProductConfig productConfig)
        {
            showBuyResult(0);
        }

        void handleIapPiggyBankOver(ShopProductConfig productConfig)
        {
            showBuyResult(1);
        }

        void handleIapRemoveAds(ShopProductConfig productConfig)
        {

        }
        void handleIapRemoveAdsOver(ShopProductConfig productConfig)
        {
            showBuyResult(1);
        }

        void handleIapGem(ShopProductConfig productConfig)
        {
            // The gem and gift pack grants both go through claimShopProductReward with the
            // product's config.
            mainData.claimShopProductReward(productConfig);
        }

        void handleIapGemOver(ShopProductConfig productConfig)
        {
            showBuyResult(1);
        }

        //礼包
        void handleIapGiftPack(ShopProductConfig productConfig)
        {
            mainData.claimShopProductReward(productConfig);
        }

        void handleIapGiftPackOver(ShopProductConfig productConfig)
        {
            showBuyResult(1);
        }

        void showBuyResult(int index = 0)
        {   
            // Index 0 shows a short-lived notice. Any other index opens a thank-you alert window.
            if(index == 0)
            {
                showNoticeInformationNodeByString(Common.LocalizedStringForKey("BUY SUCCESS!"));
            }
            else
            {
                CommonUI.SimpleAlertWindow popNode = new CommonUI.SimpleAlertWindow(
                    Common.LocalizedStringForKey("THANK YOU"),
                    Common.LocalizedStringForKey("BUY SUCCESS! YOU ARE THE REAL TYCOON!"));
                SingletonData<PopupManager>.Instance.ShowWindow(popNode);
            }
        }
        #endregion
        #region construct

        public override void ConstructFromResource()
        {
            // Base construction runs ConstructFromXML, which fills the child fields, so Awake can
            // use topNode, worldNode and the rest.
            base.ConstructFromResource();
            
            Common.PropertyTestLog("Profile EducationNode base ConstructFromResource ");
            Awake();
        }

        public override void Dispose()
        {
            UnityEngine.Debug.Log("EducationNode Dispose");

            base.Dispose();
        }

        /// <summary>
        /// Order matters here. The pools and the data exist before the UI, and the UI queue exists
        /// before the handlers that use it. startRule runs before the first status assignment
        /// because the status setter calls ruleMgr, and startDataOver runs after purchases and
        /// guides are set up.
        /// </summary>
        void Awake()
        {
            Instance = this;
            Global.Instance.OnFocus += OnApplicationFocus;
            onAddedToStage.Add(AddedToStage);
            onRemovedFromStage.Add(RemovedFromStage);
            
            //气泡通知启动
            startNotification();
            startAds();

            startStack();
            startData();
            startUI();

            startRule();

            startButton();
            
            startMenu();

            startSwipe();

            startIap();

            startGuide();

            startDataOver();

            // Prepare makes the first tick call battleBegin. The timer runs GameUpdate every frame
            // until OnDestroy removes it.
            status = GameStatus.Prepare;
            Timers.inst.AddUpdate(GameUpdate);
        }

        /// <summary>
        /// Creates the unit manager, which update uses every tick, then the house buttons, then
        /// shows queued popups.
        /// </summary>
        public void start()
        {       
            startUnit();

            startHouse();

            startEntrance();
        }


        void AddedToStage()
        {
            UnityEngine.Debug.Log("AddedToStage");
            // On first login, notification registration runs only once, remembered by the
            // "RegisterNotifcation" user-defaults flag, while HandleLogin runs on every
            // first-login add. checkPopup runs every time the node is added to the stage.
            if(SingletonData<SettingManager>.Instance.firstLogin)
            {
                string key = "RegisterNotifcation";
                if(!Common.BoolFromUserDefaults(key))
                {
                    SingletonData<NotificationManager>.Instance.Register();
                    Common.SetBoolToUserDefaults(true, key);
                }
                SingletonData<NotificationManager>.Instance.HandleLogin();
            }
            mainData.checkPopup();
        }
        void RemovedFromStage()
        {

        }

        public void OnDestroy()
        {
            // A second call returns at once, because status is set to Over below.
            if(status == GameStatus.Over)
            {
                return;
            }

            // The tick is removed first, so no update runs against subsystems that are being
            // stopped.
            Timers.inst.Remove(GameUpdate);

            // Over is set before stopRule, so the rule manager and overGame see the final status
            // while they are still running.
            status = GameStatus.Over;
            
            stopGuide();

            stopIap();

            stopUI();

            stopButton();

            stopUnit();

            stopRule();

            stopData();

            stopNotification();

            stopStack();
            
            stopMenu();

            stopSwipe();

            stopAds();

            stopHouse();
            
            onAddedToStage.Remove(AddedToStage);
            onRemovedFromStage.Remove(RemovedFromStage);
            Global.Instance.OnFocus -= OnApplicationFocus;

            // Clears the static pointer that Awake set.
            Instance = null;

            
            UnityEngine.Debug.Log("EducationNode OnDestroy");
        }
        #endregion
        #region sound
        void playShopSFX()
        {
            GameSoundManager.playSFX(CommonDefine.ShopBGMSFX, 1.0f);           
        }
        #endregion
        #region notification
        void OnApplicationFocus(bool focusStatus)
        {
            //离开
            if(!focusStatus && SingletonData<NotificationManager>.Instance.GetNotificationsAllowed())
            {
                // When the app loses focus, a login reminder is scheduled, but only if
                // notifications are allowed.
                SingletonData<NotificationManager>.Instance.ScheduleLogin();
            }
        }

        public NotificationCenter noticeCenter
        {
            get
            {
                // Every registration and post in this class goes through the shared default
                // center.
                return NotificationCenter.Default;
            }
        }

        void startNotification()
        {
            noticeCenter.Register("UpdateSubscriptionExpireTime", this, (param) => {

            });
        }

        void stopNotification()
        {
            noticeCenter.RemoveRegister(this);
            noticeCenter.RemoveRegister("UpdateSubscriptionExpireTime", this);
        }
        #endregion
        #region free
        public RuleManager ruleMgr { get; private set; }

        void startRule()
        {
            // Each name in ruleList is resolved to a type and created through getSkillActivator.
            // The rules are added to the rule manager in list order.
            ruleMgr = new RuleManager();
            ruleMgr.mainNode = this;

            string[] ruleList = new string[]
            {
            };
            for(int i = 0; i < ruleList.Length; i++)
            {
                Type typeTemp = DataUtils.getType(ruleList[i]);
                Rule ruleTemp = SingletonData<DataUtils>.Instance.getSkillActivator<Rule>(typeTemp, null) as Rule;
                ruleMgr.addRule(ruleTemp);
            }
        }

        void stopRule()
        {
            ruleMgr.stop();
        }
        #endregion
        #region template
        Stack<GObject>[] _gObjectStacks;
        
        void startStack()
        {
            // One stack for each GObjectStack index from 0 to GObjectStack.Max - 1.
            _gObjectStacks = new Stack<GObject>[GObjectStack.Max];
            for(int i = 0; i < GObjectStack.Max; i++)
            {
                _gObjectStacks[i] = new Stack<GObject>();
            }
        }
        
        void stopStack()
        {
            // Every pooled object is disposed when the pools are stopped.
            foreach(Stack<GObject> stack in _gObjectStacks)
            {
                foreach(GObject pooled in stack)
                {
                    pooled.Dispose();
                }
                
                stack.Clear();
            }
        }
        
        public void pushGoldDropNode(GObject goldDropNode)
        {
            pushGObject(goldDropNode, GObjectStack.GoldDropNode);
        }
        
        public GoldDropNode popGoldDropNode()
        {
            Stack<GObject> stack = getStack(GObjectStack.GoldDropNode);
            // An empty pool creates a new node. A stored object that is not a GoldDropNode would
            // come back as null from the cast.
            if(stack.Count == 0)
            {
                return GoldDropNode.CreateInstance();
            }
            return stack.Pop() as GoldDropNode;
        }
        
        public void pushGObject(GObject o, int index)
        {
            // Objects that are already disposed, or whose display object is disposed, are not
            // pooled.
            if(o.isDisposed || o.displayObject.isDisposed)
            {
                return;
            }
            
            _gObjectStacks[index].Push(o);
            
            // Pooled objects are reparented under the global game object's transform when that
            // object exists.
            if(Global.Instance.gameObject != null)
            {
                ToolSet.SetParent(o.displayObject.cachedTransform, Global.Instance.gameObject.transform);
            }
        }
        
        public Stack<GObject> getStack(int index)
        {
            return _gObjectStacks[index];
        }
        #endregion
        #region status manager    
        GameStatus _status;
        
        public GameStatus status
        {
            get
            {
                return _status;
            }
            set
            {
                // Assigning the same status again does nothing, so hooks run only on a real
                // change. The rule manager hears the new status before the matching hook runs.
                if(_status == value)
                {
                    return;
                }
                _status = value;
                
                ruleMgr.updateStatus(_status);
                
                if(_status == GameStatus.Start)
                {
                    startGame();
                }
                else if(_status == GameStatus.Progress)
                {
                    progressGame();    
                }
                else if(_status == GameStatus.Stop)
                {
                    stopGame();
                }
                else if(_status == GameStatus.Over)
                {
                    overGame();
                }
            }
        }
        
        void startGame()
        {
        }
        
        void progressGame()
        {    
        }
        
        void stopGame()
        {
        }
        void overGame()
        {
        }
        
        void battleBegin()
        {
            status = GameStatus.Start;
        }
        #endregion
        #region circle
        /// <summary>
        /// Each tick runs update, then lateUpdate, then the throttled offline check, all using
        /// Unity's frame time as dt.
        /// </summary>
        void GameUpdate(object param = null)
        {
            float dt = Time.deltaTime;
            
            update(dt);
            
            lateUpdate(dt);

            checkOfflineStatus(dt);
        }
        
        void update(float dt)
        {
            mainData.update(dt);
            
            unitMgr.update(dt);
            
            ruleMgr.update(dt);
            // State flow over ticks: in Prepare, battleBegin sets Start, and the next tick's
            // startUpdate sets Progress. From then on, progressUpdate runs guides and pending
            // purchases every tick.
            if(_status == GameStatus.Prepare)
            {
                battleBegin();
            }
            else if(_status == GameStatus.Start)
            {   
                startUpdate(dt);
            }
            else if(_status == GameStatus.Progress)
            {   
                progressUpdate(dt);
            }
            else if(_status == GameStatus.Stop)
            {   
                stopUpdate(dt);
            }
            else if(_status == GameStatus.Over)
            {   
                overUpdate(dt);
            }
        }
        
        void lateUpdate(float dt)
        {
            // Queued UI refreshes flush after mainData.lateUpdate and before the label animations
            // step. A count-up started in this tick therefore takes its first step in the same
            // tick.
            mainData.lateUpdate(dt);
            lateUpdateUI(dt);
            lateUpdateAnimation(dt);
            lateUpdateAds(dt);
        }

        void startUpdate(float dt)
        {
            status = GameStatus.Progress;
        }

        void progressUpdate(float dt)
        {
            updateGuide(dt);
            updateIap(dt);
        }

        void stopUpdate(float dt)
        {
        }

        void overUpdate(float dt)
        {
        }
        #endregion
        #region swipe
        public EducationAdapterNode parentNode;
        public SwipeGesture swipeGesture;
        UnityEngine.Rect swipeBox;

        public GameObject touchObject;
        public TrailRenderer trailRenderer;
        public GameObject trailParticleObject;
        public ParticleSystem trailParticleRenderer;
        public AimNode _aimNode;

        void startSwipe()
        {
            // A plain click sends a touch box to the unit manager. A touch start places the aim
            // marker while the space skill is active.
            worldNode.onClick.Add(onWorldNodeClick);
            worldNode.onTouchBegin.Add(onWorldNodeTouchBegin);

            // The swipe gesture is attached to the world node, and its host is used later to turn
            // touch points into local coordinates.
            swipeGesture = new SwipeGesture(worldNode);
            swipeGesture.onBegin.Add(onBegin);
            swipeGesture.onMove.Add(onMove);
            swipeGesture.onEnd.Add(onEnd);

            // The touch trail and particle objects are found by their scene names. The trail is
            // enabled and the particle object deactivated.
            touchObject = GameObject.Find("TouchObject");
            trailRenderer = touchObject.GetComponent<TrailRenderer>();
            trailRenderer.enabled = true;

            trailParticleObject = GameObject.Find("TouchParticle");
            trailParticleRenderer =  trailParticleObject.GetComponent<ParticleSystem>();
            trailParticleObject.SetActive(false);

            // The aim marker lives in disasterEffectNode1 and is not touchable, so it never takes
            // the touches meant for the world.
            _aimNode = AimNode.CreateInstance();
            worldNode.disasterEffectNode1.AddChild(_aimNode);
            _aimNode.touchable = false;
        }

        void stopSwipe()
        {
            swipeGesture.onBegin.Remove(onBegin);
            swipeGesture.onMove.Remove(onMove);
            swipeGesture.onEnd.Remove(onEnd);
            swipeGesture = null;
            if(_aimNode != null)
            {
                worldNode.disasterEffectNode1.RemoveChild(_aimNode, true);
                _aimNode = null;
            }
        }

        void onWorldNodeClick(EventContext eventContext)
        {
            updateSwipeBox(eventContext);
            unitMgr.clickEnd(swipeBox);
        }

        void onWorldNodeTouchBegin(EventContext eventContext)
        {
            // The aim marker appears only while the space skill multiple has not expired. The
            // touch point goes from screen space to GRoot local, through this node's LocalToRoot,
            // then into disasterEffectNode1 coordinates.
            if(!mainData.multipleSpaceSkillData.isExpired)
            {                
                _aimNode.showIn();
                var input = eventContext.inputEvent;
                var inputPos = new Vector2(input.x, input.y);
                var localPos = GRoot.inst.GlobalToLocal(inputPos);
                var rootPos = LocalToRoot(localPos, GRoot.inst);
                var finalPos = GRoot.inst.TransformPoint(rootPos, worldNode.disasterEffectNode1);
                _aimNode.xy = finalPos; 
            }
        }

        void onBegin(EventContext eventContext)
        {
            // Each gesture phase rebuilds the touch box first, then hands it to the unit manager.
            updateSwipeBox(eventContext);
            unitMgr.swipeBegin(swipeBox);
            if(parentNode != null)
            {
                parentNode.touchGuideEvent();
            }
        }

        void onMove(EventContext eventContext)
        {
            updateSwipeBox(eventContext);
            unitMgr.swipeMove(swipeBox);
            swipeExtraMove(eventContext);
        }

        void onEnd(EventContext eventContext)
        {
            updateSwipeBox(eventContext);
            unitMgr.swipeEnd(swipeBox);
        }

        void updateSwipeBox(EventContext eventContext)
        {
            Vector2 globalPos = new Vector2(eventContext.inputEvent.x, eventContext.inputEvent.y);

            // The box is 200x200 and centered on the touch in the swipe host's local space. A
            // touch at (500, 300) gives a box at (400, 200) of size 200x200.
            Vector2 swipePos = swipeGesture.host.GlobalToLocal(globalPos);
            Vector2 swipeOffset = Vector2.one * 100;
            Vector2 swipeSize = swipeOffset*2;
            swipeBox = new UnityEngine.Rect
            {
                position = swipePos - swipeOffset,
                size = swipeSize,
            };
        }
        //滑动距离阈值
        float swipeMinLength = 50;
        //滑动方向改变阈值
        float swipeChangeAngle = 120;
        
        void swipeExtraMove(EventContext context)
        {
        }
        #endregion
        #region ui
        void startUI()
        {
            // Creates the UI queue before queuing the first refreshes. Those refreshes flush on
            // the first tick.
            Global.Instance.UpdateLoadingNodeView();
            _uiCounts = new Dictionary<int, int>();
            updateResourceGoldUI();
            updateResourceGemUI();
            updateOutputUI();
            updateLvUI();

            updateUserNameUI();
            updateLevelView();

            topNode.start(mainData);

            EventData nextEvent = mainData.getNextEventData(mainData.currentEventData);
            // The guide 6 notification is posted only in event 0, when the next event is event 1
            // and is unlocked.
            if(mainData.currentEventData.id == 0 && nextEvent != null && nextEvent.id == 1 && nextEvent.status == EventStatus.Unlock)
            {
                GuideDataHandler.PostNotificationGuide6();
            }            
        }
        
        void stopUI()
        {
        }

        void addUpdateUI(int ui)
        {
            // The dictionary works as a set, so queuing a key again before the flush changes
            // nothing.
            _uiCounts[ui] = 1;
        }
        Dictionary<int, int> _uiCounts;
        
        void lateUpdateUI(float dt)
        {
            if(_uiCounts.Count == 0)
            {
                return;
            }
            // Key to refresh: 1 output, 2 gold label, 3 gem label, 5 level, 12 menu, 14 create
            // task units, 15 mark task units, 16 disaster buffs. The whole queue is cleared after
            // one pass.
            foreach(var ui in _uiCounts)
            {
                if(ui.Key == 2)
                {
                    lateUpdateResourceGoldUI();
                }
                else if(ui.Key == 3)
                {
                    lateUpdateResourceGemUI();
                }
                else if(ui.Key == 1)
                {
                    lateUpdateOutputUI();
                }
                else if(ui.Key == 5)
                {
                    lateUpdateLvUI();
                }
                else if(ui.Key == 12)
                {
                    lateUpdateMenuUI();
                }
                else if(ui.Key == 14)
                {
                    lateUpdateStartTaskUI();
                }
                else if(ui.Key == 15)
                {
                    lateUpdateStopTaskUI();
                }
                else if(ui.Key == 16)
                {
                    lateUpdateDisasterBuffUI();
                }
            }
            //Clear ui
            _uiCounts.Clear();
        }
        #endregion

        #region addUpdateUI

        public void updateOutputUI()
        {
            addUpdateUI(1);            
        }

        public void updateResourceGoldUI()
        {
            addUpdateUI(2);            
        }

        public void updateResourceGemUI()
        {
            addUpdateUI(3);            
        }

        public void updateLvUI()
        {
            addUpdateUI(5);            
        }

        public void updateUserNameUI()
        {
            addUpdateUI(11);            
        }

        public void updateMenuUI()
        {
            addUpdateUI(12);            
        }
        #endregion

        #region lateUpdateUI
        void lateUpdateResourceGoldUI()
        {
            // The count-up starts before listeners hear the event.
            startGoldLabelAnimation();
            if(lateUpdateResourceGoldEvent != null)
            {
                lateUpdateResourceGoldEvent();
            }
        }

        void lateUpdateResourceGemUI()
        {
            startGemLabelAnimation();
        }

        void lateUpdateOutputUI()
        {
        }
        
        void lateUpdateLvUI()
        {
            GameUserData userData = mainData.userData;
            // The level label uses the localized "Lv.{0}" format, and the level-up animation
            // follows needUpgradeLevel.
            topNode.levelNode.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"), userData.userLevel);

            topNode.playLevelUpAni(userData.needUpgradeLevel);
        }

        void updateLevelView()
        {
            GameUserData userData = mainData.userData;
            topNode.levelNode.levelLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"), userData.userLevel);
            topNode.expBarNode.max = 100;
            // The experience bar shows the percent of the level's required experience, capped at
            // 100. For example, 30 of 200 shows 15, and 150 exp with 100 needed is capped at 100.
            var value = 100.0f * (float)userData.exp / mainData.getNeedExp(userData.userLevel);
            if(value > 100)
            {
                value = 100;
            }
            topNode.expBarNode.value = value;
            topNode.playLevelUpAni(userData.needUpgradeLevel);

            // The rebirth button's new icon follows isEventRebirthAppear.
            rebirthBtn.newIcon.visible = mainData.isEventRebirthAppear;
        }

        void expChangeEvent(double addExp)
        {
            // A bar that is already full is left alone.
            if(topNode.expBarNode.value >= 100)
            {
                return;
            }

            GameUserData userData = mainData.userData;
            var needExp = mainData.getNeedExp(userData.userLevel);
            var value = Mathf.Floor(100.0f * (float)userData.exp / (float)needExp);
            var speed = 0.2f;
            // The tween takes 0.2 s, or 0.3 s when the gain is at least 3 percent of the level's
            // need; e.g. 10 exp of 200 needed is 5 percent, so 0.3 s. The target is floored, so
            // 29.9 percent shows 29.
            if(100d * (addExp / needExp) >= 3)
            {
                speed = 0.3f;
            }
            if(value > 100)
            {
                value = 100;
            }
            topNode.expBarNode.TweenValue(value, speed);
        }

        void lateUpdateStartTaskUI()
        {
            foreach(DisasterData config in mainData.eventTaskDisasterDatas)
            {
                // Creates one unit for each task disaster listed in the data.
                unitMgr.createDisaster(config);
            }
        }

        void lateUpdateStopTaskUI()
        {
            foreach(Disaster unit in unitMgr.disasters)
            {
                if(unit.disasterData.isEventTask)
                {
                    // Task disasters are flagged with deleteLater instead of being removed while
                    // the list is being walked.
                    unit.deleteLater = true;
                }
            }
        }

        void lateUpdateDisasterBuffUI()
        {
            foreach(DisasterData config in mainData.disasterDatas)
            {
                // Only disasters that have units are handled. Speed and skill ads both active
                // gives All, only speed gives Speed, only skill gives Auto, and neither leaves
                // Normal.
                if(config.count != 0)
                {
                    var buffType = BuffType.Normal;
                    var speedExpired = config.ad.speedupMultipleData.isExpired;
                    var skillExpired = config.ad.skillMultipleData.isExpired;
                    if((speedExpired == false) && (skillExpired == false) )
                    {
                        buffType = BuffType.All; //加速 + 全部技能广告
                    }
                    else if((speedExpired == false) && (skillExpired == true) )
                    {
                        buffType = BuffType.Speed; //只有加速广告
                    }
                    else if((speedExpired == true) && (skillExpired == false) )
                    {
                        buffType = BuffType.Auto; //只有全部技能广告
                    }

                    foreach(Disaster unit in unitMgr.disasters)
                    {
                        // Matches units to data by reference, then redraws the buff and the skill
                        // tips.
                        if(unit.disasterData == config)
                        {
                            ((DisasterNode)unit.node).UpdateBuffUI(buffType);
                            unit.skillManager.showTipsStatus();
                        }
                    }
                }

            }
        }
        #endregion

        #region unit
        public UnitManager unitMgr { get; private set; }
        
        void startUnit()
        {
            unitMgr = new UnitManager();
            unitMgr.mainNode = this;
            // The unit manager is linked back to this node before preloading.
            unitMgr.preloadUnit();
        }
        
        void stopUnit()
        {
            unitMgr.stop();
        }
        #endregion
        #region view
        public EducationWorldNode worldNode;
        public UFONode ufoNode;
        public TopNode topNode;
        public GButton testButton;
        public BottomNode bottonNode;
        public GGraph guideNode;
        public EventRebirthBtn rebirthBtn;

        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);

            // Children are taken by index 0 to 6 in the package layout, so each cast depends on
            // that order.
            worldNode = (EducationWorldNode)GetChildAt(0);
            ufoNode = (UFONode)GetChildAt(1);
            topNode = (TopNode)GetChildAt(2);
            testButton = (GButton)GetChildAt(3);
            bottonNode = (BottomNode)GetChildAt(4);
            guideNode = (GGraph)GetChildAt(5);
            rebirthBtn = (EventRebirthBtn)GetChildAt(6);
        }
        #endregion
        #region instance

        public static EducationNode Instance = null;

        public static EducationNode CreateInstance()
        {
            // Builds the component from the "EducationUI" package. Construction then runs
            // ConstructFromXML and Awake.
            return (EducationNode)UIPackage.CreateObject("EducationUI", "EducationNode");
        }
        #endregion
    }
}
