/*
 * Drives a header component: it queues gold gains and animates them as popups flying into the gold
 * display, toggles a looping level-up animation, shows a countdown for the event task, and runs
 * two ad-backed boost buttons, output and speed-up. start must run after the children are bound
 * and before any other call, because it creates the drop queues and registers the per-frame and
 * one-second timers. Each boost has an offer flag and an active flag; the ShowView methods set
 * them and add or remove per-frame callbacks that keep the button's visibility and countdown in
 * step. Dispose removes all of these timers and the ad-result subscription.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using FairyGUI.Utils;
using GameSDK;
using UnityEngine;

namespace EducationUI
{
	public class TopNode : GComponent
	{
		public override void ConstructFromResource()
		{
			base.ConstructFromResource();
			// Subscribes to ad results as soon as the component is built; onGObjectDestroy removes
			// the subscription on Dispose.
			this.awake();
		}

		public override void Dispose()
		{
			// Detaches timers and handlers before base.Dispose, while levelUpStatus and the child
			// nodes are still reachable.
			this.onGObjectDestroy();
			base.Dispose();
		}

		private void awake()
		{
			SingletonData<AdsManager>.Instance.requestAdResultEvent += this.requestRewardAdResult;
		}

		/// <summary>
		/// Creates fresh drop queues, so calling it again discards any popups still queued.
		/// </summary>
		public void start(EducationData mainData)
		{
			this.mainData = mainData;
			this._dropList = new List<TopDropData>();
			this._endDropList = new List<TopDropData>();
			// updateShowAni runs every frame to release queued popups; updateEventTaskStatus runs
			// every second, with repeat 0 meaning no limit in FairyGUI's Timers.
			Timers.inst.AddUpdate(new TimerCallback(this.updateShowAni));
			Timers.inst.Add(1f, 0, new TimerCallback(this.updateEventTaskStatus));
			this.levelUpStatus.onChanged.Add(new EventCallback0(this.levelUpStatusChangedEvent));
			this.outputPropNode.onClick.Add(new EventCallback0(this.outputBtnEvent));
			this.speedupPropNode.onClick.Add(new EventCallback0(this.spaceSkillBtnEvent));
			// The offer flags are still false here, so both buttons end up hidden unless the first
			// guide is active, in which case their visibility is left untouched.
			this.updateOutputPropNodeView();
			this.updateSpaceSkillPropNodeView();
			// Selects the eventStatus page whose name equals the current scene name.
			this.speedupPropNode.eventStatus.selectedPage = SingletonData<SettingManager>.Instance.currentSceneName;
			// The configured duration is truncated to an int, e.g. 30.7 is shown as 30 followed by
			// TimeUnitS.
			int outputDuration = (int)this.mainData.humanExplosionConfig.ad.duration;
			this.outputPropNode.titleLabel1.text = Common.LocalizedStringForKey("POPULATION", true);
			this.outputPropNode.titleLabel2.text = string.Format("{0} {1}", outputDuration, ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitS);
			// The multiplier label always shows the literal 5.
			this.outputPropNode.titleLabel3.text = string.Format("X{0}", 5);
			int speedupDuration = (int)this.mainData.spaceSkillConfig.ad.duration;
			this.speedupPropNode.titleLabel2.text = string.Format("{0} {1}", speedupDuration, ConfigHandler<LocalizableDataHandler>.Instance.TimeUnitS);
			// The icons are hidden exactly when ads are removed, which is also when the click
			// handlers skip the video and grant the boost at once.
			if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
			{
				this.outputPropNode.iconNode.visible = false;
				this.speedupPropNode.iconNode.visible = false;
			}
			else
			{
				this.outputPropNode.iconNode.visible = true;
				this.speedupPropNode.iconNode.visible = true;
			}
		}

		private void onGObjectDestroy()
		{
			// A new TimerCallback wrapping the same method on the same instance compares equal to
			// the registered one, so Remove finds it.
			Timers.inst.Remove(new TimerCallback(this.updateEventTaskStatus));
			Timers.inst.Remove(new TimerCallback(this.updateShowAni));
			this.outputOnGObjectDestroy();
			this.spaceSkillOnGObjectDestroy();
			this.levelUpStatus.onChanged.Remove(new EventCallback0(this.levelUpStatusChangedEvent));
			SingletonData<AdsManager>.Instance.requestAdResultEvent -= this.requestRewardAdResult;
		}

		/// <summary>
		/// Any rewarded-video result, success or failure, re-runs both visibility checks; other ad
		/// types are ignored and the result flag is never read.
		/// </summary>
		private void requestRewardAdResult(AdsType type, bool result)
		{
			if (type != AdsType.RewardedVideo)
			{
				return;
			}
			this.updateOutputPropNodeView();
			this.updateSpaceSkillPropNodeView();
		}

		/// <summary>
		/// When shown, a button is visible only if its offer flag is set and either ads are removed
		/// or its boost has not expired; e.g. output offered, ads on and boost expired gives
		/// hidden.
		/// </summary>
		public void guideEndBtnStatus(bool visible)
		{
			if (visible)
			{
				this.speedupPropNode.visible = (this.spaceSkillShow && (DataHandler<ShopDataHandler>.Instance.adsRemoved || !this.mainData.multipleSpaceSkillData.isExpired));
				this.outputPropNode.visible = (this.outputShow && (DataHandler<ShopDataHandler>.Instance.adsRemoved || !this.mainData.multipleHumanExplosionData.isExpired));
				return;
			}
			this.speedupPropNode.visible = false;
			this.outputPropNode.visible = false;
		}

		/// <summary>
		/// Releases at most one queued drop each time 0.1 s of frame time has built up; the counter
		/// resets to zero rather than keeping the remainder, and the played entry moves to
		/// _endDropList for reuse.
		/// </summary>
		private void updateShowAni(object param = null)
		{
			if (this._dropList.Count == 0)
			{
				return;
			}
			this._currentDelay += Time.deltaTime;
			if (this._currentDelay >= this._delay)
			{
				this._currentDelay = 0f;
				TopDropData topDropData = this._dropList[0];
				this.playGoldViewAni(topDropData.gold);
				this._dropList.Remove(topDropData);
				this._endDropList.Add(topDropData);
			}
		}

		/// <summary>
		/// Takes a pooled GoldDropNode, places it at one of the three tempXY markers, and fades it
		/// in and out while moving it to the centre of goldNode; it then returns the node to the
		/// pool and credits the gold.
		/// </summary>
		private void playGoldViewAni(double gold)
		{
			this._dropGoldIndex++;
			GoldDropNode node = this.mainData.mainNode.popGoldDropNode();
			base.AddChild(node);
			// The index is incremented first, so the markers cycle 2, 3, 1: the first call gives 1
			// % 3 + 1 = 2, then 2 % 3 + 1 = 3, then 3 % 3 + 1 = 1.
			int pointIndex = this._dropGoldIndex % 3 + 1;
			GObject startPoint = base.GetChild(string.Format("tempXY{0}", pointIndex));
			node.xy = startPoint.xy;
			node.alpha = 0f;
			node.countLabel.text = "+" + ObjectConvert.toMPString(gold);
			// Centre of goldNode in this component's coordinates, which is also the popup's parent
			// space.
			Vector2 target = this.goldNode.xy + this.goldNode.size * 0.5f;
			// The two sequences run in parallel: the fade takes 0.2 + 0.1 + 0.2 = 0.5 s, the same
			// as the move, so the popup is fully faded when it arrives.
			Sequence sequence = node.CreateSequence(true);
			sequence.Append(node.DoTweenFade(1f, 0.2f, true));
			sequence.AppendInterval(0.1f);
			sequence.Append(node.DoTweenFade(0f, 0.2f, true));
			Sequence sequence2 = node.CreateSequence(true);
			sequence2.Append(node.DoTweenMove(target, 0.5f, true));
			// Gold reaches the UI total only when the move completes, so the shown amount lags the
			// gain by the queue wait plus 0.5 s.
			sequence2.OnComplete(delegate()
			{
				node.RemoveFromParent();
				this.mainData.mainNode.pushGoldDropNode(node);
				this.mainData.addUIGold(gold);
			});
		}

		/// <summary>
		/// Gains with the same NTP time merge into one pending entry, e.g. gains of 10 and 5 at
		/// time 100 queue a single +15 popup. Only pending entries are searched, so a gain at a
		/// time already played starts a new entry. That entry reuses the oldest played one when
		/// there is one and is allocated only when none is left.
		/// </summary>
		public void playDropGoldAni(double gold)
		{
			int time = NTPManager.Instance.time;
			TopDropData topDropData = this._dropList.Find((TopDropData obj) => {
				return time == obj.time;
			});
			if (topDropData == null && this._endDropList.Count == 0)
			{
				topDropData = new TopDropData();
				topDropData.gold = gold;
				topDropData.time = time;
				this._dropList.Add(topDropData);
				return;
			}
			if (topDropData == null)
			{
				topDropData = this._endDropList[0];
				this._endDropList.Remove(topDropData);
				topDropData.gold = gold;
				topDropData.time = time;
				this._dropList.Add(topDropData);
				return;
			}
			topDropData.gold += gold;
		}

		/// <summary>
		/// Index 1 marks level-up as available; the controller's onChanged handler then starts or
		/// stops levelUpAni.
		/// </summary>
		public void playLevelUpAni(bool canLevelUp)
		{
			this.levelUpStatus.selectedIndex = (canLevelUp ? 1 : 0);
			this.levelUpBtn.effectGraph.visible = canLevelUp;
		}

		private void levelUpStatusChangedEvent()
		{
			if (this.levelUpStatus.selectedIndex == 1)
			{
				// A times value of -1 loops the transition until Stop is called in the other
				// branch.
				this.levelUpAni.Play(-1, 0f, null);
			}
			else
			{
				this.levelUpAni.Stop();
			}
		}

		private void updateEventTaskStatus(object param)
		{
			this.updateEventTaskView();
		}

		/// <summary>
		/// Reads the remaining event-task time from EducationNode.Instance's data, not from
		/// mainData. The node is shown with the time, truncated to an int and formatted as a minute
		/// clock, while it is positive, and hidden at zero or below.
		/// </summary>
		public void updateEventTaskView()
		{
			if (EducationNode.Instance.mainData.eventTaskRemainTime > 0.0)
			{
				string text = DateTimeFormatter.ClockMinute.GetFormatString((int)EducationNode.Instance.mainData.eventTaskRemainTime);
				this.alibabaNode.visible = true;
				this.alibabaNode.timeLabel.text = text;
				return;
			}
			this.alibabaNode.visible = false;
		}

		private void outputOnGObjectDestroy()
		{
			Timers.inst.Remove(new TimerCallback(this.outputAdPropShow));
			Timers.inst.Remove(new TimerCallback(this.outputingAdPropShow));
		}

		/// <summary>
		/// While the first guide is active this leaves visibility untouched; otherwise visibility
		/// follows outputShow.
		/// </summary>
		public void updateOutputPropNodeView()
		{
			if (DataHandler<GuideDataHandler>.Instance.IsGuide1)
			{
				return;
			}
			if (!this.outputShow)
			{
				this.outputPropNode.visible = false;
				return;
			}
			this.outputPropNode.visible = true;
		}

		/// <summary>
		/// Ignored while the boost is still running, so the offer flag cannot change then. Showing
		/// adds a per-frame check and resets status to page 0, and the direct call at the end syncs
		/// visibility in the same frame.
		/// </summary>
		public void outputShowView(bool show)
		{
			if (!this.mainData.multipleHumanExplosionData.isExpired)
			{
				return;
			}
			this.outputShow = show;
			if (show)
			{
				Timers.inst.AddUpdate(new TimerCallback(this.outputAdPropShow));
				this.outputPropNode.status.selectedIndex = 0;
			}
			else
			{
				Timers.inst.Remove(new TimerCallback(this.outputAdPropShow));
			}
			this.outputAdPropShow(null);
		}

		/// <summary>
		/// Per-frame while the button is offered; it hides the button once outputShow is false.
		/// </summary>
		private void outputAdPropShow(object param = null)
		{
			if (this.outputShow)
			{
				this.updateOutputPropNodeView();
				return;
			}
			this.outputPropNode.visible = false;
		}

		/// <summary>
		/// Unlike outputShowView, there is no expiry guard here. Showing sets status page 1 and
		/// starts a per-frame countdown, and it removes the offer check so only one per-frame
		/// callback sets visibility; hiding returns to page 0 and stops the countdown.
		/// </summary>
		public void outputingShowView(bool show)
		{
			this.updateOutputPropNodeView();
			this.outputingShow = show;
			if (show)
			{
				Timers.inst.AddUpdate(new TimerCallback(this.outputingAdPropShow));
				Timers.inst.Remove(new TimerCallback(this.outputAdPropShow));
				this.outputPropNode.status.selectedIndex = 1;
			}
			else
			{
				this.outputPropNode.status.selectedIndex = 0;
				Timers.inst.Remove(new TimerCallback(this.outputingAdPropShow));
			}
			this.outputingAdPropShow(null);
		}

		/// <summary>
		/// When the active flag is off it hides the button, even if the offer flag is still set.
		/// </summary>
		private void outputingAdPropShow(object param = null)
		{
			if (this.outputingShow)
			{
				string formatString = DateTimeFormatter.ClockMinute.GetFormatString((int)EducationNode.Instance.mainData.multipleHumanExplosionData.remainTime);
				this.outputPropNode.timeLabel.text = formatString;
				this.outputPropNode.visible = true;
				return;
			}
			this.outputPropNode.visible = false;
		}

		/// <summary>
		/// Grants the boost and logs the ad only when the video reports a reward; an unrewarded
		/// result changes nothing.
		/// </summary>
		private void playAdResultWithOutput(bool rewarded)
		{
			if (rewarded)
			{
				this.mainData.humanExplosionAddRemainTime(true);
				AdsManager.TrackingAds(this.mainData.currentEventData.id, "humanexplosion");
			}
		}

		/// <summary>
		/// Clicks do nothing while the boost is running. With ads removed the boost is granted at
		/// once and no click is tracked; otherwise a rewarded video is requested and the click is
		/// tracked right away, before the result arrives.
		/// </summary>
		private void outputBtnEvent()
		{
			if (!this.mainData.multipleHumanExplosionData.isExpired)
			{
				return;
			}
			if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
			{
				this.mainData.humanExplosionAddRemainTime(true);
				return;
			}
			EducationNode.Instance.playRewardedVideoAd(new Action<bool>(this.playAdResultWithOutput));
			ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_humanexplosion_click", EducationNode.Instance.mainData.currentEventData.id);
		}

		private void spaceSkillOnGObjectDestroy()
		{
			Timers.inst.Remove(new TimerCallback(this.spaceSkillAdPropShow));
			Timers.inst.Remove(new TimerCallback(this.spaceSkillingAdPropShow));
		}

		/// <summary>
		/// Mirrors updateOutputPropNodeView for speedupPropNode, driven by spaceSkillShow.
		/// </summary>
		public void updateSpaceSkillPropNodeView()
		{
			if (DataHandler<GuideDataHandler>.Instance.IsGuide1)
			{
				return;
			}
			if (!this.spaceSkillShow)
			{
				this.speedupPropNode.visible = false;
				return;
			}
			this.speedupPropNode.visible = true;
		}

		/// <summary>
		/// Mirrors outputShowView: it is ignored while the speed-up boost is running, and showing
		/// resets status to page 0.
		/// </summary>
		public void spaceSkillShowView(bool show)
		{
			if (!this.mainData.multipleSpaceSkillData.isExpired)
			{
				return;
			}
			this.spaceSkillShow = show;
			if (show)
			{
				Timers.inst.AddUpdate(new TimerCallback(this.spaceSkillAdPropShow));
				this.speedupPropNode.status.selectedIndex = 0;
			}
			else
			{
				Timers.inst.Remove(new TimerCallback(this.spaceSkillAdPropShow));
			}
			this.spaceSkillAdPropShow(null);
		}

		private void spaceSkillAdPropShow(object param = null)
		{
			if (this.spaceSkillShow)
			{
				this.updateSpaceSkillPropNodeView();
				return;
			}
			this.speedupPropNode.visible = false;
		}

		/// <summary>
		/// Mirrors outputingShowView: it moves the button to page 1 with a per-frame countdown and
		/// drops the offer check so the two callbacks do not both set visibility.
		/// </summary>
		public void spaceSkillingShowView(bool show)
		{
			this.updateSpaceSkillPropNodeView();
			this.spaceSkillingShow = show;
			if (show)
			{
				Timers.inst.AddUpdate(new TimerCallback(this.spaceSkillingAdPropShow));
				Timers.inst.Remove(new TimerCallback(this.spaceSkillAdPropShow));
				this.speedupPropNode.status.selectedIndex = 1;
			}
			else
			{
				this.speedupPropNode.status.selectedIndex = 0;
				Timers.inst.Remove(new TimerCallback(this.spaceSkillingAdPropShow));
			}
			this.spaceSkillingAdPropShow(null);
		}

		/// <summary>
		/// Hides the button whenever the active flag is off, regardless of spaceSkillShow.
		/// </summary>
		private void spaceSkillingAdPropShow(object param = null)
		{
			if (this.spaceSkillingShow)
			{
				string formatString = DateTimeFormatter.ClockMinute.GetFormatString((int)EducationNode.Instance.mainData.multipleSpaceSkillData.remainTime);
				this.speedupPropNode.timeLabel.text = formatString;
				this.speedupPropNode.visible = true;
				return;
			}
			this.speedupPropNode.visible = false;
		}

		/// <summary>
		/// Same flow as outputBtnEvent, for the speed-up boost.
		/// </summary>
		private void spaceSkillBtnEvent()
		{
			if (!this.mainData.multipleSpaceSkillData.isExpired)
			{
				return;
			}
			if (DataHandler<ShopDataHandler>.Instance.adsRemoved)
			{
				this.mainData.spaceSkillAddRemainTime(true);
				return;
			}
			EducationNode.Instance.playRewardedVideoAd(new Action<bool>(this.playAdResultWithSpaceSkill));
			ChannelManager.Instance.TrackingClickButton(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, "ad_spaceskill_click", EducationNode.Instance.mainData.currentEventData.id);
		}

		/// <summary>
		/// An unrewarded result grants nothing and logs nothing.
		/// </summary>
		private void playAdResultWithSpaceSkill(bool rewarded)
		{
			if (rewarded)
			{
				this.mainData.spaceSkillAddRemainTime(true);
				AdsManager.TrackingAds(this.mainData.currentEventData.id, "spaceskill");
			}
		}

		public static TopNode CreateInstance()
		{
			return (TopNode)UIPackage.CreateObject("EducationUI", "TopNode");
		}

		/// <summary>
		/// Child indices 0 to 11 must match the package order; the tempXY markers at 8 to 10 are
		/// also looked up by name in playGoldViewAni.
		/// </summary>
		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);
			this.levelUpStatus = base.GetControllerAt(0);
			this.goldNode = (GoldNode)base.GetChildAt(0);
			this.expBarNode = (LevelExpBarNode)base.GetChildAt(1);
			this.levelNode = (LevelNode)base.GetChildAt(2);
			this.levelUpBtn = (LevelUpBtn)base.GetChildAt(3);
			this.settingBtn = (GButton)base.GetChildAt(4);
			this.alibabaNode = (AlibabaNode)base.GetChildAt(5);
			this.outputPropNode = (AdPropNode)base.GetChildAt(6);
			this.speedupPropNode = (AdPropNode1)base.GetChildAt(7);
			this.tempXY1 = (GGraph)base.GetChildAt(8);
			this.tempXY2 = (GGraph)base.GetChildAt(9);
			this.tempXY3 = (GGraph)base.GetChildAt(10);
			this.gemNode = (GemAddNode)base.GetChildAt(11);
			this.levelUpAni = base.GetTransitionAt(0);
		}

		/// <summary>
		/// Minimum frame time, in seconds, between two popups.
		/// </summary>
		private float _delay = 0.1f;

		private float _currentDelay;

		private int _dropGoldIndex;

		/// <summary>
		/// Pending popups, oldest first.
		/// </summary>
		private List<TopDropData> _dropList;

		/// <summary>
		/// Played entries kept for reuse; it shrinks only when playDropGoldAni takes one back.
		/// </summary>
		private List<TopDropData> _endDropList;

		private EducationData mainData;

		public Controller levelUpStatus;

		public GoldNode goldNode;

		public LevelExpBarNode expBarNode;

		public LevelNode levelNode;

		public LevelUpBtn levelUpBtn;

		public GButton settingBtn;

		public AlibabaNode alibabaNode;

		public AdPropNode outputPropNode;

		public AdPropNode1 speedupPropNode;

		public GGraph tempXY1;

		public GGraph tempXY2;

		public GGraph tempXY3;

		public GemAddNode gemNode;

		public Transition levelUpAni;

		/// <summary>
		/// Offer and active flags for the output boost; the spaceSkill pair below works the same
		/// way for speedupPropNode.
		/// </summary>
		private bool outputShow;

		private bool outputingShow;

		private bool spaceSkillShow;

		private bool spaceSkillingShow;

		public const string URL = "ui://i5c3g3lslv78tadiy4";
	}
}
