/*
 * Runs the bottom tab bar and the horizontal menu list under it. startUI builds one cell-data list
 * per tab: events first, then human upgrades, then five upgrade cells for each disaster. A tab
 * click picks that list, filters out ad cells that are not unlocked, and re-renders the list. Gold
 * and level events from EducationData refresh the badges on tabs that are not selected, and each
 * tab switch posts that tab's guide notification. startUI must follow ConstructFromResource, and
 * stopUI must be called to unsubscribe.
 */
using System.Collections.Generic;
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace EducationUI {
	public class BottomNode : GComponent {
		public const string URL = "ui://i5c3g3lsb09ptadj2t";

		/// <summary>
		/// Indexed by tab number minus one: slot 0 is tab 1 (events), slot 1 is tab 2 (human), and
		/// slot 2 onward are the disaster tabs in disasterDatas order.
		/// </summary>
		private List<List<MenuUIData>> _menuCellList;
		private int _currentMenuIndex;
		private List<MenuUIData> _currentMenuCellList;

		public Controller status;
		public GImage bg;
		public TabBtn tabBtn5;
		public TabBtn tabBtn4;
		public TabBtn tabBtn3;
		public TabBtn tabBtn2;
		public TabBtn tabBtn1;
		public GList cellList;

		public int currentMenuIndex {
			get { return _currentMenuIndex; }
		}

		public EducationData mainData { get; private set; }

		public override void ConstructFromResource () {
			base.ConstructFromResource ();
			_menuCellList = new List<List<MenuUIData>> ();
			cellList.itemProvider = cellItemProvider;
			cellList.itemRenderer = cellItemRenderer;

			cellList.onClickItem.Add (cellClickItemEvent);
			tabBtn1.setTitleLabel (Common.LocalizedStringForKey ("tabTitle1"));
			tabBtn2.setTitleLabel (Common.LocalizedStringForKey ("tabTitle2"));
			tabBtn1.onClick.Add (tabBtn1Event);
			tabBtn2.onClick.Add (tabBtn2Event);
			tabBtn3.onClick.Add (tabBtn3Event);
			tabBtn4.onClick.Add (tabBtn4Event);
			tabBtn5.onClick.Add (tabBtn5Event);
		}

		public void startUI (EducationData mainData) {
			this.mainData = mainData;
			// Disaster tabs start at tabBtn3; with two disasters, tabBtn3 and tabBtn4 get their
			// titles.
			int index = 3;
			foreach (DisasterData item in this.mainData.disasterDatas) {
				((TabBtn)GetChild (string.Format ("tabBtn{0}", index))).setTitleLabel (Common.LocalizedStringForKey (item.objectConfig.Title));
				index++;
			}
			this.mainData.changeResourceEvent += changeResourceEvent;
			this.mainData.changeLevelEvent += changeLevelEvent;

			List<MenuUIData> eventCellList = new List<MenuUIData> ();
			_menuCellList.Add (eventCellList);
			foreach (EventData item in this.mainData.allEventDataList) {
				MenuUIData data = new MenuUIData {
					type = MenuCellNodeType.ChangeScene,
					eventData = item
				};
				eventCellList.Add (data);
			}
			List<MenuUIData> humanCellList = new List<MenuUIData> ();
			_menuCellList.Add (humanCellList);
			{
				MenuUIData data = new MenuUIData {
					type = MenuCellNodeType.AdTapHouse
				};
				humanCellList.Add (data);
				data = new MenuUIData {
					type = MenuCellNodeType.HumanOutput,
					humanData = this.mainData.humanData
				};
				humanCellList.Add (data);
				data = new MenuUIData {
					type = MenuCellNodeType.HumanSpeed,
					humanData = this.mainData.humanData
				};
				humanCellList.Add (data);
				data = new MenuUIData {
					type = MenuCellNodeType.HumanExtraCount,
					humanData = this.mainData.humanData
				};
				humanCellList.Add (data);
				foreach (DisasterData disasterData in this.mainData.disasterDatas) {
					List<MenuUIData> disasterCellList = new List<MenuUIData> ();
					_menuCellList.Add (disasterCellList);
					data = new MenuUIData {
						type = MenuCellNodeType.DisasterCount,
						disasterData = disasterData
					};
					disasterCellList.Add (data);
					data = new MenuUIData {
						type = MenuCellNodeType.DisasterAd,
						disasterData = disasterData
					};
					disasterCellList.Add (data);
					data = new MenuUIData {
						type = MenuCellNodeType.DisasterOutput,
						disasterData = disasterData
					};
					disasterCellList.Add (data);
					data = new MenuUIData {
						type = MenuCellNodeType.DisasterSpeed,
						disasterData = disasterData
					};
					disasterCellList.Add (data);
					data = new MenuUIData {
						type = MenuCellNodeType.DisasterSkill,
						disasterData = disasterData
					};
					disasterCellList.Add (data);
				}
			}
			// On the first launch the stored count is 0, so the controller switches to page 1 and
			// tab 2 opens; on later launches tab 1 opens. The count then goes up by one.
			string showCountString = "menuShowCount";
			int showCount = Common.IntegerFromUserDefaults (showCountString);
			if (showCount == 0) {
				status.selectedIndex = 1;
				tabBtn2Event ();
			} else {
				tabBtn1Event ();
			}
			Common.SetIntegerToUserDefaults (showCount + 1, showCountString);
			statusOnChangedEvent ();
		}

		public void stopUI () {
			mainData.changeResourceEvent -= changeResourceEvent;
			mainData.changeLevelEvent -= changeLevelEvent;
		}

		public override void Dispose () {
			base.Dispose ();
		}

		/// <summary>
		/// Every cell uses the same MenuCellNode resource.
		/// </summary>
		private string cellItemProvider (int index) {
			return "ui://i5c3g3lslv78tadiya";
		}

		/// <summary>
		/// The index refers to the filtered _currentMenuCellList and not to the stored per-tab
		/// list.
		/// </summary>
		private void cellItemRenderer (int index, GObject obj) {
			MenuCellNode item = (MenuCellNode)obj;
			MenuUIData data = _currentMenuCellList [index];
			item.reloadData (data, mainData);
		}


		private void cellClickItemEvent (EventContext context) {
			MenuCellNode node = context.data as MenuCellNode;
			if (node != null) {
				node.buttonEvent ();	
			}
		}

		/// <summary>
		/// Re-runs the current tab's filtering and rendering, for example after an unlock changes
		/// which ad cells should appear.
		/// </summary>
		public void lateUpdateMenuUI () {
			tabBtnEvent (_currentMenuIndex);
		}

		private void tabBtn1Event () {
			tabBtnEvent (1);
		}

		private void tabBtn2Event () {
			tabBtnEvent (2);
		}

		private void tabBtn3Event () {
			tabBtnEvent (3);
		}

		private void tabBtn4Event () {
			tabBtnEvent (4);
		}

		private void tabBtn5Event () {
			tabBtnEvent (5);
		}


		private void tabBtnEvent (int index) {
			// The scroll position is kept when the same tab is chosen again, and reset to the
			// start only when the tab changes.
			if (_currentMenuIndex != index) {
				cellList.scrollPane.SetPosX (0, false);
			}
			_currentMenuIndex = index;
			updateMenuCellList ();
			cellList.numItems = _currentMenuCellList.Count;
			statusOnChangedEvent ();
		}

		/// <summary>
		/// Only gold changes affect the badges.
		/// </summary>
		private void changeResourceEvent (int id) {
			if (id == ResourceData.ResourceGold) {
				checkDisasterTips ();
				checkHumanTipsNode ();
			}
		}

		private void checkDisasterTips () {
			// The index is raised before each use, so the first disaster maps to tabBtn3.
			int index = 2;
			foreach (DisasterData item in mainData.disasterDatas) {
				index++;
				checkCanUpgrade (item, index);
			}
		}

		private void checkHumanTipsNode () {
			// The selected tab never shows its own badge.
			if (_currentMenuIndex == 2) {
				tabBtn2.tipsNode.visible = false;
				return;
			}
			bool canUpgrade = mainData.checkGoldEnough (mainData.humanData.extraCountCost)
			                 || mainData.checkGoldEnough (mainData.humanData.speedCost)
			                 || mainData.checkGoldEnough (mainData.humanData.outputCost);
			tabBtn2.tipsNode.visible = canUpgrade;
		}

		/// <summary>
		/// Badges for the selected tab stay hidden. For an unowned disaster (count 0), the "new"
		/// badge shows when its count cost is affordable. Otherwise an affordable count upgrade
		/// below max level shows the "new" badge. Failing that, the tips badge shows when some
		/// other upgrade is affordable and the user level reaches the speed or skill unlock level.
		/// </summary>
		private void checkCanUpgrade (DisasterData item, int i) {
			TabBtn tabBtn = ((TabBtn)GetChild (string.Format ("tabBtn{0}", i)));
			tabBtn.tipsNode.visible = false;
			tabBtn.newNode.visible = false;
			if (_currentMenuIndex != i) {
				tabBtn.tipsNode.visible = false;
				tabBtn.newNode.visible = false;
				if (item.count == 0) {
					tabBtn.newNode.visible = mainData.checkGoldEnough (item.countData.cost);
					return;
				}
				bool outputCanUpgrade = mainData.checkGoldEnough (item.outputData.cost) && !item.isOutputMaxLevel;
				bool speedCanUpgrade = mainData.checkGoldEnough (item.speedData.cost) && !item.isSpeedMaxLevel;
				bool skillCanUpgrade = mainData.checkGoldEnough (item.skillData.cost) && !item.isSkillMaxLevel;
				bool countCanUpgrade = mainData.checkGoldEnough (item.countData.cost) && !item.isCountMaxLevel;
				if (countCanUpgrade) {
					tabBtn.newNode.visible = countCanUpgrade;
					return;
				}
				bool canUpgrade = outputCanUpgrade || speedCanUpgrade || skillCanUpgrade;
				bool checkLevel = mainData.userData.userLevel >= item.speedConfig.unlockLevel || mainData.userData.userLevel >= item.skillConfig.unlockLevel;
				tabBtn.tipsNode.visible = canUpgrade && checkLevel;
			}
		}

		/// <summary>
		/// The level argument is unused, which is why other methods call this with 0.
		/// </summary>
		private void changeLevelEvent (int level) {
			checkDisasterTips ();
			if (_currentMenuIndex == 1) {
				tabBtn1.newNode.visible = false;
				return;
			}
			// For a locked event that follows an earlier event, the level used is the one recorded
			// for the earlier event's key. The first locked event whose unlock level is reached
			// shows the "new" badge on tab 1.
			foreach (EventData item in mainData.allEventDataList) {
				if (item.status != EventStatus.Unlock) {
					int userLevel = mainData.userData.userLevel;	
					EventData lastEvent = mainData.getLastEventData (item);
					if (lastEvent != null) {
						userLevel = DataHandler<UserDataHandler>.Instance.getOtherEventUserLevel (lastEvent.config.Key);
					}
					if (userLevel >= item.config.UnlockLevel) {
						tabBtn1.newNode.visible = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Tab 2 posts two guide notifications, and tab 5 posts none.
		/// </summary>
		private void statusOnChangedEvent () {
			if (_currentMenuIndex == 1) {
				tabBtn1.tipsNode.visible = false;
				changeLevelEvent (0);
				checkDisasterTips ();
				checkHumanTipsNode ();
				GuideDataHandler.PostNotification ("Guide3ChangeTabNotification");
			} else if (_currentMenuIndex == 2) {
				tabBtn2.tipsNode.visible = false;
				changeLevelEvent (0);
				checkDisasterTips ();
				checkHumanTipsNode ();
				GuideDataHandler.PostNotification ("Guide5ChangeTabNotification");
				GuideDataHandler.PostNotification ("Guide7ChangeTabNotification");
			} else if (_currentMenuIndex == 3) {
				tabBtn3.tipsNode.visible = false;
				changeLevelEvent (0);
				checkDisasterTips ();
				checkHumanTipsNode ();
				GuideDataHandler.PostNotification ("Guide8ChangeTabNotification");
			} else if (_currentMenuIndex == 4) {
				tabBtn4.tipsNode.visible = false;
				changeLevelEvent (0);
				checkDisasterTips ();
				checkHumanTipsNode ();
				GuideDataHandler.PostNotification ("Guide9ChangeTabNotification");
			} else if (_currentMenuIndex == 5) {
				tabBtn5.tipsNode.visible = false;
				changeLevelEvent (0);
				checkDisasterTips ();
				checkHumanTipsNode ();
			}
		}

		/// <summary>
		/// Returns null unless the events tab is showing, and searches only the list's current
		/// children.
		/// </summary>
		public MenuCellNode getEventCellNode (int eventId) {
			if (_currentMenuIndex != 1) return null;
			foreach (MenuCellNode item in cellList.GetChildren ()) {
				if ((item.uiData.eventData != null) && (item.uiData.eventData.id == eventId)) {
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first child of the matching type, or null.
		/// </summary>
		public MenuCellNode getCellNode (MenuCellNodeType type) {
			foreach (MenuCellNode item in cellList.GetChildren ()) {
				if ((item.uiData != null) && (item.uiData.type == type)) {
					return item;
				}
			}
			return null;
		}

		public void updateMenuCellList () {
			_currentMenuCellList = _menuCellList [_currentMenuIndex - 1];
			if ((_currentMenuIndex == 2) && !mainData.unlockAdTapHouse) {
				// FindAll returns a new list, so the stored per-tab list keeps its ad cell for
				// when the ad unlocks.
				_currentMenuCellList = _currentMenuCellList.FindAll (x => x.type != MenuCellNodeType.AdTapHouse);
				return;
			}
			if (_currentMenuIndex > 2) {
				// The ad-need flag is read from the first cell, because all five cells of a
				// disaster tab share one DisasterData.
				MenuUIData firstData = _currentMenuCellList [0];
				if (!mainData.unlockAdDisaster || !(firstData.disasterData.needShowAd)) {
					_currentMenuCellList = _currentMenuCellList.FindAll (x => x.type != MenuCellNodeType.DisasterAd);
				}
			}
		}

		public new static BottomNode CreateInstance () {
			return (BottomNode)UIPackage.CreateObject ("EducationUI", "BottomNode");
		}

		public override void ConstructFromXML (XML xml) {
			base.ConstructFromXML (xml);
			status = GetControllerAt (0);
			bg = (GImage)GetChildAt (0);
			// Tab buttons are laid out in reverse: tabBtn5 is child 1 and tabBtn1 is child 5.
			// Children 6 and 7 are not bound.
			tabBtn5 = (TabBtn)GetChildAt (1);
			tabBtn4 = (TabBtn)GetChildAt (2);
			tabBtn3 = (TabBtn)GetChildAt (3);
			tabBtn2 = (TabBtn)GetChildAt (4);
			tabBtn1 = (TabBtn)GetChildAt (5);
			cellList = (GList)GetChildAt (8);
		}
	}
}
