/*
 * One product tile in the shop list. ShopProductNode's item renderer passes a config to
 * ReloadData, which keeps it in Config for the click handler and fills the price, icon, bonus
 * badge, hot badge and reward count. ConstructFromXML binds the controllers and children that
 * ReloadData writes to, so it must run first.
 */
using FairyGUI;

using UnityEngine;
using ShopProductUI;

using UnityEngine.Purchasing;

namespace ShopProductUI{
    public class ShopProductCellNode : GButton {
        public ShopProductConfig Config;

        public Controller discountStatus;
        public Controller hotStatus;

        public GImage badgeBg1;
        public GImage badgeBg2;
        public GImage bg;
        public GImage badgeBg;

        public GTextField discountLabel;
        public GTextField priceLabel;

        public ShopProductGemNode gemNode;
        public GImage badgeBg3;
        public GTextField hotLabel;
        public GGroup hotGrounp;

        public const string URL = "ui://ga8a8pe0h2766";

        public void ReloadData(ShopProductConfig config) {
            Config = config;
            //getPrice
            Product product = SingletonData<GamePurchasing.IAPManager>.Instance.GetProduct(Config.ProductIdentifier);
            // The store product's localized price is used when IAPManager returns one. When
            // ObjectConvert.isNull reports none, the config Price fills the localized "$ {0}"
            // pattern; for example, a Price of 4.99 goes into {0}.
            priceLabel.text = ObjectConvert.isNull(product) ? string.Format(Common.LocalizedStringForKey("$ {0}"), Config.Price) : product.metadata.localizedPriceString;
            icon = Config.Url;

            // Controller index 0 is used when the bonus is zero and index 1 otherwise.
            discountStatus.selectedIndex = FloatConvert.isZero(Config.Bonus) ? 0 : 1;
            // The text is set even when the badge is hidden. The cast truncates, so a Bonus of
            // 0.25 shows "+25%" and 0.155 shows "+15%".
            discountLabel.text = string.Format("+{0}%",(int)(Config.Bonus * 100));
            hotStatus.selectedIndex = Config.IsHot ? 1 : 0;
            gemNode.countLabel.text = Config.RewardKeyCount.Count.ToString();
        }

        public static ShopProductCellNode CreateInstance() {
            return (ShopProductCellNode)UIPackage.CreateObject("ShopProductUI", "ShopProductCellNode");
        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml) {
            base.ConstructFromXML(xml);

            // These are positional bindings; child 3 is not bound, and reordering the layout
            // breaks these casts.
            discountStatus = GetControllerAt(0);
            hotStatus = GetControllerAt(1);
            badgeBg1 = (GImage)GetChildAt(0);
            badgeBg2 = (GImage)GetChildAt(1);
            bg = (GImage)GetChildAt(2);
            badgeBg = (GImage)GetChildAt(4);
            discountLabel = (GTextField)GetChildAt(5);
            priceLabel = (GTextField)GetChildAt(6);
            gemNode = (ShopProductGemNode)GetChildAt(7);
            badgeBg3 = (GImage)GetChildAt(8);
            hotLabel = (GTextField)GetChildAt(9);
            hotGrounp = (GGroup)GetChildAt(10);
        }
    }
}
