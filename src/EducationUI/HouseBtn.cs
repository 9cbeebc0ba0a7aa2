/*
 * Shows one house's unlock state as a button and lets the player unlock it with gold or through an
 * ad window. reloadData stores the house and the shared EducationData, subscribes to its unlocking
 * and unlock events, and draws the view. reloadView picks the "lock", "gold", "ad" or "unlock"
 * page from the house status and attaches only the level or gold listener that this status needs.
 * btnEvent then reads the goldStatus index that reloadView set to decide between paying now and
 * opening the ad window.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI
{
    public class HouseBtn : GButton
    {
		public Controller status;
		public HouseBtnNode goldNode;
		public HouseLockNode lockNode;
		public HouseAdNode adNode;

		public const string URL = "ui://i5c3g3lssfcytadj2l";

		private HouseData _houseData;
		private EducationData _mainData;

        public override void ConstructFromResource()
        {
            base.ConstructFromResource();

            onClick.Add(btnEvent);
        }
		
        public override void Dispose()
        {
			onClick.Remove(btnEvent);
			base.Dispose();
        }

		public void reloadData(HouseData houseData, EducationData mainData)
		{
			_houseData = houseData;
			_mainData = mainData;

			_mainData.unlockingHouseEvent += unlockingHouseEvent;
			_mainData.unlockHouseEvent += unlockHouseEvent;
			
			reloadView();
		}

		/// <summary>
		/// Both optional listeners are detached before the page is chosen, so repeated calls leave
		/// at most one of each attached, matching the current status.
		/// </summary>
		private void reloadView()
		{
			visible = true;
			_mainData.changeLevelEvent -= changeLevelEvent;
			_mainData.changeResourceEvent -= changeResourceEvent;
			
			if (_houseData.status == HouseStatus.Lock)
			{
				status.selectedPage = "lock";
				lockNode.titleLabel.text = string.Format(Common.LocalizedStringForKey("Lv.{0}"), _houseData.config.unlock.level);
				_mainData.changeLevelEvent += changeLevelEvent;
				// Not touchable, so btnEvent's first guard drops clicks on a locked house.
				touchable = false;
			}
			else if (_houseData.status == HouseStatus.Unlocking)
			{
				// Example: if the unlock costs 500 and checkGoldEnough(500) is true, the gold page
				// shows with goldStatus 1, which btnEvent treats as pay now.
				goldNode.titleLabel.text = ObjectConvert.toMPString(_houseData.config.unlock.gold);
				_mainData.changeResourceEvent += changeResourceEvent;
				// If gold is short the ad page shows and goldStatus goes back to 0.
				if (_mainData.checkGoldEnough(_houseData.config.unlock.gold))
				{
					status.selectedPage = "gold";
					goldNode.goldStatus.selectedIndex = 1;
				}
				else
				{
					status.selectedPage = "ad";
					goldNode.goldStatus.selectedIndex = 0;
				}
				
				touchable = true;
			}
			else
			{
				status.selectedPage = "unlock";
				// Unlocked houses are hidden, with neither the level nor the gold listener
				// attached.
				visible = false;
			}
		}

		private void changeLevelEvent(int level)
		{
			reloadView();
		}

		private void changeResourceEvent(int id)
		{
			// Only gold affects affordability, so other resource ids cause no redraw.
			if (id == ResourceData.ResourceGold)
			{
				reloadView();
			}
		}

		private void btnEvent()
		{
			if (!touchable) return;
			if (DataHandler<GuideDataHandler>.Instance.IsGuiding) return;
			if (_houseData.status != HouseStatus.Unlocking) return;
			// goldStatus is 1 only if gold was enough at the last reloadView.
			if (goldNode.goldStatus.selectedIndex == 1)
			{
				// Gold is spent before the unlock, and the view is then redrawn from the updated
				// house.
				_mainData.costGold(_houseData.config.unlock.gold);
				_mainData.unlockHouse(_houseData);
				reloadView();
			}
			else
			{
				if (status.selectedPage == "ad")
				{
					AdUnlockHouseWindow houseWindow = new AdUnlockHouseWindow(_houseData);
					SingletonData<PopupManager>.Instance.ShowWindow(houseWindow);
				}

			}
		}

		/// <summary>
		/// A rewarded ad is tracked and then unlocks the house without spending gold; an unrewarded
		/// result changes nothing.
		/// </summary>
		private void playAdResult(bool rewarded)
		{
			if (rewarded)
			{
				AdsManager.TrackingAds(EducationNode.Instance.mainData.currentEventData.id, "unlockhouse");
				_mainData.unlockHouse(_houseData);
				reloadView();
			}
		}

		private void unlockingHouseEvent(HouseData houseData)
		{
			// The shared data raises this event for any house, so only a matching reference
			// triggers a redraw.
			if (houseData == _houseData)
			{
				reloadView();
			}
		}

		private void unlockHouseEvent(HouseData houseData)
		{
			if (houseData == _houseData)
			{
				reloadView();
			}
		}

		public static HouseBtn CreateInstance()
        {
            return (HouseBtn)UIPackage.CreateObject("EducationUI", "HouseBtn");
        }

		public override void ConstructFromXML(XML xml)
		{
			base.ConstructFromXML(xml);

			// Fields are bound by child index, so the component's child order must stay as listed
			// here.
			status = GetControllerAt(0);
			goldNode = (HouseBtnNode)GetChildAt(0);
			lockNode = (HouseLockNode)GetChildAt(1);
			adNode = (HouseAdNode)GetChildAt(2);
		}
    }
}
