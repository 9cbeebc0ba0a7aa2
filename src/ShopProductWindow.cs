/*
 * Runs the gem shop popup. OnInit binds the list renderer and click handler, shows the gem total,
 * loads the "resourceGem" products, and subscribes to three purchase notifications and the
 * resource-change event, which Dispose all unsubscribes. Tapping a cell starts a purchase through
 * IAPManager using the product identifier. A result notification for a gem product sets _buyGem,
 * and CloseBtnEvent then plays a gem animation and a haptic. The constructor sets EducationNode's
 * StopReloadResourceGemUI flag, and CloseBtnEvent clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using FairyGUI;
using ShopProductUI;
using CommonUI;
using GamePurchasing;
using EducationUI;

public class ShopProductWindow : PopupWindow<ShopProductMainNode>
{
  private BaseUISource _uiSource;
  private List<ShopProductConfig> _list;
  private EducationUI.ResourceNode _gemNode;
  /// <summary>
  /// Set by buyGemResult or buyGiftPackResult and read in CloseBtnEvent.
  /// </summary>
  private bool _buyGem;

  public ShopProductWindow()
  {
    _uiSource = new BaseUISource(true, new string[] { "ShopProductUI" });
    AddUISource(_uiSource);
    PackageName = "ShopProductUI";
    ResourceName = "ShopProductMainNode";
    windowAniType = WindowAniType.Normal;

    EducationNode.Instance.StopReloadResourceGemUI = true;
  }

  public override void Dispose()
  {
    _uiSource.RemovePackage();
    GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("BuyProductResultFollowup", this);
    GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("PurchaseInitialized", this);
    GameLib.NotificationCenter.NotificationCenter.Default.RemoveRegister("PurchaseFailed", this);
    EducationNode.Instance.mainData.changeResourceEvent -= onChangeResource;
    base.Dispose();
  }

  protected override void OnInit()
  {
    base.OnInit();
    mainNode.adapterNode.mainNode.list.itemRenderer = itemRenderer;
    mainNode.adapterNode.mainNode.list.onClickItem.Add(clickItemEvent);
    // The resource node is cast so its countLabel can show the gem total.
    _gemNode = mainNode.adapterNode.resourceNode as EducationUI.ResourceNode;
    // Called once with 0 so the total shows before any change event arrives.
    onChangeResource(0);
    reloadList();

    GameLib.NotificationCenter.NotificationCenter.Default.Register("BuyProductResultFollowup", this, BuyProductResultFollowup);
    GameLib.NotificationCenter.NotificationCenter.Default.Register("PurchaseInitialized", this, PurchaseInitialized);
    GameLib.NotificationCenter.NotificationCenter.Default.Register("PurchaseFailed", this, PurchaseFailed);
    EducationNode.Instance.mainData.changeResourceEvent += onChangeResource;

    GameSDK.ChannelManager.Instance.TrackingPopupWindow(DataHandler<UserBaseDataHandler>.Instance.GameBaseUserData.userId, this.ResourceName);
  }

  private void reloadList()
  {
    _list = DataHandler<ShopDataHandler>.Instance.GetShopProducts("resourceGem");
    // Setting numItems makes the list render rows through itemRenderer, which indexes _list, so
    // _list must be assigned first.
    mainNode.adapterNode.mainNode.list.numItems = _list.Count;
  }

  private void onChangeResource(int id)
  {
    _gemNode.countLabel.text = ((ObjectConvert.toMPString(EducationNode.Instance.mainData.getTotalGem)));
  }

  public override void CloseBtnEvent()
  {
    EducationNode.Instance.StopReloadResourceGemUI = false;
    // The gem animation and haptic play only if a gem purchase completed while this window was
    // open.
    if (_buyGem)
    {
      EducationNode.Instance.runGemAnimation(null, 30.0f);
      TapticEngine.TriggerError();
    }
    base.CloseBtnEvent();
  }

  private string itemProvider(int index)
  {
    return "ui://ga8a8pe0h2766";
  }

  private void itemRenderer(int index, GObject obj)
  {
    (obj as ShopProductCellNode).ReloadData(_list[index]);
  }

  private void clickItemEvent(FairyGUI.EventContext context)
  {
    var item = context.data as ShopProductCellNode;
    // context.data is the clicked cell. The click is ignored when it is not a ShopProductCellNode
    // or when ObjectConvert.isNull reports no identifier.
    if (item == null || ObjectConvert.isNull(item.Config.ProductIdentifier))
      return;

    IAPManager.Instance.PurchaseProduct(item.Config.ProductIdentifier);
  }

  private void BuyProductResultFollowup(GameLib.NotificationCenter.NotificationMessage msg)
  {
    ShopProductConfig productConfig = msg.UserInfo as ShopProductConfig;
    if(productConfig == null)
    {
      Debug.Log("Product config is Null!!!");
      return;
    }

    // Only gem-type products set the purchase flag, but the verified IAP record is removed for any
    // type.
    if (productConfig.Type == "resourceGem")
    {
      buyGemResult(productConfig);
    }
    DataHandler<ShopDataHandler>.Instance.removeVerifiedIAPData(productConfig.ProductId);
  }

  public void buyGemResult(ShopProductConfig productConfig)
  {
    _buyGem = true;
  }
  
  public void buyGiftPackResult(ShopProductConfig productConfig)
  {
    List<ObjectKeyCount> rewards = ConfigHandler<RewardDataHandler>.Instance.GetRewardList(productConfig.RewardId);
    // A gift pack counts as a gem purchase if any of its rewards has the key "resourceGem". The
    // list is then reloaded.
    foreach (ObjectKeyCount item in rewards)
    {
      if (item.Key == "resourceGem")
      {
        _buyGem = true;
      }
    }

    reloadList();
  }
  
  private void PurchaseInitialized(GameLib.NotificationCenter.NotificationMessage msg)
  {
    // Rebuilds the list once purchasing is initialized.
    reloadList();
    _mainNode.adapterNode.mainNode.list.numItems = _list.Count;
  }

  private void PurchaseFailed(GameLib.NotificationCenter.NotificationMessage msg)
  {
    // Failures whose Source is not a Product are only logged. Otherwise UserInfo is unboxed as the
    // failure reason.
    if (!(msg.Source is Product))
    {
      Debug.Log("Product is Null!!!");
      return;
    }

    var Reason = (PurchaseFailureReason)(msg.UserInfo);
    switch (Reason)
    {
      // Unavailable purchasing and user cancellation close silently. Any other reason shows a
      // localized store connection alert.
      case PurchaseFailureReason.PurchasingUnavailable:
        break;
      case PurchaseFailureReason.UserCancelled:
        break;
      default:
      {
        SimpleAlertWindow window = new SimpleAlertWindow(string.Empty, Common.LocalizedStringForKey("Cannot connect to iTunes Store, please try it later."));
        PopupManager.Instance.ShowWindow(window);
        break;
      }
    }
  }

}
