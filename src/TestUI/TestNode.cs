/*
 * A debug menu. The constructor fills _actions with title and action pairs. After the layout
 * loads, awake turns the adapter's list into a virtual list with one TestCellNode per entry and
 * shows the app version. A click maps the cell back to its entry and invokes the method named by
 * that entry's action on this node. The test methods change game data through EducationNode and
 * the data handlers, reload scenes, or open windows through PopupManager.
 */
using System.Collections.Generic;
using FairyGUI;

using UnityEngine;
using ShopProductUI;

using SettingUI;
using EducationUI;
using GameHTTP;

namespace TestUI{
    public class TestNode : GComponent {
        /// <summary>
        /// This reference is captured once in awake. testAlibaba and testRebirth use it, while the
        /// other methods read EducationNode.Instance at the time they are called.
        /// </summary>
        public EducationNode eduNode;

        /// <summary>
        /// Each entry holds a "title" shown on its cell and an "action" that names a method of this
        /// class; a list item's index equals its entry's index.
        /// </summary>
        private List<Dictionary<string, object>> _actions;

        public GGraph background;
        public TestMAdapterNode adapterNode;
        public const string URL = "ui://szy81fhdqqb0g";

        public override void ConstructFromResource() {
            // The base call builds the children and runs ConstructFromXML, so adapterNode is bound
            // before awake; _actions already exists because the constructor ran earlier.
            base.ConstructFromResource();
            awake();
        }

        public override void Dispose() {
            onGObjectDestroy();
            base.Dispose();
        }

        private void awake() {
            adapterNode.list.itemRenderer = listItemRenderer;
            // A virtual list reuses cells while scrolling, so listItemRenderer can run many times
            // on the same cell.
            adapterNode.list.SetVirtual();
            reload();

            eduNode = EducationUI.EducationNode.Instance;
        }

        private void onGObjectDestroy() {
        }

        private void reload() {
            adapterNode.versionLabel.text = string.Format("Application version {0}", Application.version);
            // The list gets one item per entry, so the 16 entries give 16 items; being virtual, it
            // creates cells only for visible rows.
            adapterNode.list.numItems = _actions.Count;
        }

        private void listItemRenderer(int index, GObject obj) {
            var itemDict = ListConvert.objectValue(_actions, index);
            var cellNode = obj as TestCellNode;
            cellNode.title = DictionaryConvert.stringValue<string, object>(itemDict, "title");
            // Removing the handler before adding it keeps exactly one handler on a reused cell.
            // Without the removal, every re-render would add another handler, and a single tap
            // would run the action several times.
            cellNode.onClick.Remove(DispatchTouchEvent);
            cellNode.onClick.Add(DispatchTouchEvent);

        }

        private void DispatchTouchEvent(EventContext context) {
            var node = context.sender as GButton;
            // Child indexes in a virtual list count only the cells that exist, so
            // ChildIndexToItemIndex converts them to entry indexes; for example, after scrolling,
            // the first child may show entry 5.
            var itemIndex = adapterNode.list.ChildIndexToItemIndex(adapterNode.list.GetChildIndex(node));
            string action = DictionaryConvert.stringValue<string, object>(_actions[itemIndex], "action");
            // The action strings match the private method names below, so renaming one of those
            // methods requires updating its entry as well.
            ObjectConvert.invokeMethod(this, action);
        }

        private void testAddGold() {

            // Mathf.Pow computes 10 to the power 25 as a float.
            EducationNode.Instance.mainData.addGold(Mathf.Pow(10,25));
        }

        private void testAddGem() {

            EducationNode.Instance.mainData.addGem(100000000);
        }

        private void popupBoostWindow() {
        }

        private void testRequest() {
            // Builds a request to the "Pay" service with fixed parameters and IAPValidatingHandler
            // as its callback, sets PopupType to ErrorPopupType.None, and then starts it.
            HTTPRequest request = new HTTPRequest("Pay", "googleIapValidating",this.IAPValidatingHandler);
            request.SetParams("userId", 111);
            request.SetParams("device", "android");
            request.SetParams("transactionId", 1234);
            request.SetParams("storeProductId", 12345);
            request.SetParams("price", "123");
            request.SetParams("currency", "currency");
            request.SetParams("receiptData", "receiptData");
            request.PopupType = ErrorPopupType.None;
            request.RequestStart();
        }

        private void IAPValidatingHandler(HTTPRequest request,HTTPMessage response){
        }

        private void testTestButton() {
            var button = EducationNode.Instance.testButton;
            // Only an alpha of exactly 0 counts as hidden: 0 becomes 1, and any other value, such
            // as 0.5, becomes 0.
            if(button.alpha == 0) {
                EducationNode.Instance.testButton.alpha = 1f;
            } else {
                EducationNode.Instance.testButton.alpha = 0;
            }
        }

        private void testRemoveAdsWindow() {

        }

        private void testReloadGame() {
            // The steps run in this order: drop the database, reload the game data, clear the
            // setting cache, then reload the loading scene.
            ConfigHandler<ModuleManager>.Instance.DropDB();
            ConfigHandler<ModuleManager>.Instance.ReloadGameData();
            SingletonData<SettingManager>.Instance.CleanCacheData();
            SingletonData<PopupManager>.Instance.ReloadLoadingScene();
        }

        private void testNumberChange() {
            // Each 10^n for n from 3 to 12 is paired with 10^(n+1) - 1, for example 1000 and 9999,
            // and two very long digit strings follow. Each value is logged next to its
            // ObjectConvert.toMPString result.
            List<string> testStrList = new List<string>(){
                "1000",
                "9999",
                "10000",
                "99999",
                "100000",
                "999999",
                "1000000",
                "9999999",
                "10000000",
                "99999999",
                "100000000",
                "999999999",
                "1000000000",
                "9999999999",
                "10000000000",
                "99999999999",
                "100000000000",
                "999999999999",
                "1000000000000",
                "9999999999999",
                "12345678901234567890123456890",
                "1234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890123456789012345678901234568901234567890123456789012345689012345678901234567890123456890"
            };
            foreach(string str in testStrList) {
                UnityEngine.Debug.Log($"number {str}=>{ObjectConvert.toMPString(str)}");
            }
        }

        private void testPopupRateWindow() {
            // Creates a RateWindow and hands it to PopupManager to show.
            var rateWindow = new RateWindow();
            PopupManager.Instance.ShowWindow(rateWindow);
        }
        private void testAds(){
        }

        private void TestAddLevel() {
            // Adds 100 experience, then calls upgradeLevel with 0.
            EducationNode.Instance.mainData.addExp(100);
            EducationNode.Instance.mainData.upgradeLevel(0);
        }

        private void testchangeevent1() {
            // The method suffix is one higher than the event name: testchangeevent1 loads "main",
            // and testchangeevent2 loads "event1".
            testchangeevent("main");
        }

        private void testchangeevent2() {
            testchangeevent("event1");
        }

        private void testchangeevent3() {
            testchangeevent("event2");
        }

        private void testchangeevent4() {
            testchangeevent("event3");
        }

        private void testchangeevent(string eventName) {
            var eventData = DataHandler<EventDataHandler>.Instance.getEventData(eventName);

            // When getEventData returns null, nothing happens. Otherwise the event's key and
            // "currentSceneName" are passed to user defaults, the event is unlocked by id, and the
            // education scene reloads with that key.
            if(eventData != null) {
                Common.SetStringToUserDefaults(eventData.config.Key,"currentSceneName");
                DataHandler<EventDataHandler>.Instance.unlockEventById(eventData.id);
                PopupManager.Instance.ReloadEducationScene(eventData.config.Key);
            }
        }

        private void testoutput() {
            double rewardValue = EducationUI.EducationNode.Instance.mainData.getMaxOfflineReward();

            // The maximum offline reward fills both amount arguments and is paired with the
            // offline handler's gold resource key.
            var window = new OfflineRewardWindow(rewardValue,rewardValue,DataHandler<OfflineDataHandler>.Instance.resourceGoldKey);
            PopupManager.Instance.ShowWindow(window);
        }

        private void testAdProp() {
            // Returns when no EducationNode exists; each ad-prop data object is tested only if it
            // is present.
            if(EducationUI.EducationNode.Instance == null) {
                return;
            }

            if(EducationUI.EducationNode.Instance.mainData.humanExplosionAdPropUIData != null) {
                EducationUI.EducationNode.Instance.mainData.humanExplosionAdPropUIData.testAdProp();
            }
            if(EducationUI.EducationNode.Instance.mainData.spaceSkillAdPropUIData != null) {
                EducationUI.EducationNode.Instance.mainData.spaceSkillAdPropUIData.testAdProp();
            }
        }

        private void testAlibaba() {
            eduNode.mainData.updateEventTaskExpireTime(20);
        }

        // 测试 rebirth 重置
        private void testRebirth() {
            // The scene reload comes last, after the rebirth upgrade and after the current event's
            // clear data is updated with true.
            eduNode.mainData.upgradeEventRebirth();
            DataHandler<EventDataHandler>.Instance.updateEventClearData(eduNode.mainData.currentEventData, true);
            PopupManager.Instance.ReloadEducationScene(eduNode.mainData.currentEventData.config.Key);
        }

        public static TestNode CreateInstance() {
            return (TestNode)UIPackage.CreateObject("TestUI", "TestNode");
        }

        public TestNode() {
            // The order of the Add calls sets the menu order; titles are display text and need not
            // match the action names.
            this._actions = new List<Dictionary<string, object>>();
            {
                _actions.Add(new Dictionary<string, object>() {
                    {"title","添加金币100000000"}, {"action","testAddGold"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","添加宝石100000000"}, {"action","testAddGem"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","隐藏测试按钮"}, {"action","testTestButton"}});
                
                _actions.Add(new Dictionary<string, object>() {
                    {"title","重启游戏"}, {"action","testReloadGame"}});

                _actions.Add(new Dictionary<string, object>() {
                    {"title","testRequest"}, {"action","testRequest"}});

                _actions.Add(new Dictionary<string, object>() {
                    {"title","评价提醒"}, {"action","testPopupRateWindow"}});
            
                _actions.Add(new Dictionary<string, object>() {
                    {"title","广告"}, {"action","testAds"}});
                 _actions.Add(new Dictionary<string, object>() {
                    {"title","添加等级"}, {"action","TestAddLevel"}});
                 _actions.Add(new Dictionary<string, object>() {
                    {"title","测试离线奖励价值"}, {"action","testoutput"}});
                 _actions.Add(new Dictionary<string, object>() {
                    {"title","设置广告道具"}, {"action","testAdProp"}});

                _actions.Add(new Dictionary<string, object>() {
                    {"title","切换到区域0"}, {"action","testchangeevent1"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","切换到区域1"}, {"action","testchangeevent2"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","切换到区域2"}, {"action","testchangeevent3"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","切换到区域3"}, {"action","testchangeevent4"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","testAlibaba"}, {"action","testAlibaba"}});
                _actions.Add(new Dictionary<string, object>() {
                    {"title","Rebirth"}, {"action","testRebirth"}});
            }
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            background = (GGraph)GetChildAt(0);
            adapterNode = (TestMAdapterNode)GetChildAt(1);
        }
    }
}
