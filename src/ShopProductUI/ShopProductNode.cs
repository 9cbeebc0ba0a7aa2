/*
 * The shop product list. After construction it wires the list's renderer and click handler.
 * reloadView stores the window, loads the "resourceGem" products and sets the item count, which
 * renders one ShopProductCellNode per product. A click on a cell starts a purchase of that cell's
 * product identifier through IAPManager, but only once reloadView has set the window.
 */
using System.Collections.Generic;
using FairyGUI;

using UnityEngine;
using ShopProductUI;

namespace ShopProductUI{
    public class ShopProductNode : GComponent {
        private List<ShopProductConfig> _list;
        public ShopProductWindow windowNode;

        public GImage titleBg;
        public GTextField title;
        public GList list;
        public const string URL = "ui://ga8a8pe0h276w";

        public override void ConstructFromResource() {
            // The base call builds the children and runs ConstructFromXML, so list is already
            // bound when awake uses it.
            base.ConstructFromResource();
            awake();
        }

        public override void Dispose() {
            onGObjectDestroy();
            base.Dispose();
        }
        private void onGObjectDestroy() {
        }
        private void awake() {
            list.itemRenderer = itemRenderer;
            list.onClickItem.Add(clickItemEvent);
        }
        public void reloadView(ShopProductWindow windowNode) {
            this.windowNode = windowNode;
            _list = DataHandler<ShopDataHandler>.Instance.GetShopProducts("resourceGem");
            // Setting numItems calls itemRenderer for indexes 0 through Count-1, so _list has to
            // be assigned first; an empty product list leaves the list empty.
            list.numItems = _list.Count;
        }

        private void itemRenderer(int index, GObject obj) {
            var productItem = obj as ShopProductCellNode;
            productItem.ReloadData(_list[index]);
        }

        private void clickItemEvent(EventContext context) {
            if(windowNode == null) {
                return;
            }
            var productItem = context.data as ShopProductCellNode;
            // Clicks on items that are not cells are ignored, as are products without an
            // identifier.
            if(productItem == null || ObjectConvert.isNull(productItem.Config.ProductIdentifier)) {
                return;
            }
            SingletonData<GamePurchasing.IAPManager>.Instance.PurchaseProduct(productItem.Config.ProductIdentifier);
        }
        public static ShopProductNode CreateInstance() {
            return (ShopProductNode)UIPackage.CreateObject("ShopProductUI", "ShopProductNode");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);
            titleBg = (GImage)GetChildAt(0);
            title = (GTextField)GetChildAt(1);
            list = (GList)GetChildAt(2);
        }
    }
}
