// Stand-in for the maker's in-app purchase manager (GamePurchasing.IAPManager): no store here, so it answers unpaid and never marks a purchase verified.
using System;
using System.Collections.Generic;
using GameLib.NotificationCenter;
using UnityEngine;
using UnityEngine.Purchasing;

namespace GamePurchasing
{
    public class IAPData
    {
        // The game's ProductId as text, not the store identifier.
        public string productId;
    }

    public class IAPManager : SingletonData<IAPManager>
    {
        // Purchases the game's server has validated and the game has not yet consumed. Only that
        // validation may add to it, and there is no server here, so it stays empty.
        private readonly List<IAPData> _verifiedIAPData = new List<IAPData>();

        // The store cannot be reached, so initialisation never succeeds and "PurchaseInitialized"
        // is not posted.
        public static void InitIap()
        {
            Debug.Log("IAPManager: no store on this device, purchasing unavailable");
        }

        // No product was fetched from the store, so callers show the price from the shop config.
        public Product GetProduct(string productIdentifier)
        {
            return null;
        }

        // The store answers unpaid on a later frame through the game's own failure path: a declined
        // payment, for which the game shows its failure alert.
        public void PurchaseProduct(string productIdentifier)
        {
            Debug.Log("IAPManager: purchase " + productIdentifier + " failed, payment declined");
            Later(() => NotificationCenter.Default.Post("PurchaseFailed", new Product(new ProductMetadata(string.Empty)), PurchaseFailureReason.PaymentDeclined));
        }

        // Test use only: the store reports the product bought. As for any store purchase, the
        // receipt goes to the game's server for validation and the reply is posted as
        // "PurchaseResult"; ShopData delivers only if that reply is Ok.
        public void SimulatePurchaseForTest(string productIdentifier)
        {
            ShopProductConfig config = DataHandler<ShopDataHandler>.Instance.GetAllIAPProducts().Find(c => c.ProductIdentifier == productIdentifier);
            if (config == null)
            {
                Debug.Log("IAPManager: unknown product " + productIdentifier);
                return;
            }
            var request = new GameHTTP.HTTPRequest("Pay", "googleIapValidating", (req, msg) =>
            {
                NotificationCenter.Default.Post("PurchaseResult", req, msg);
            });
            request.userData = config.ProductId;
            request.RequestStart();
        }

        public List<IAPData> GetVerifiedIAPData()
        {
            return _verifiedIAPData;
        }

        public void RemoveTransaction(IAPData data)
        {
            _verifiedIAPData.Remove(data);
        }

        // The store has no past purchases to give back, so there is nothing to restore: the game
        // shows its no-subscription alert.
        public bool NeedRestoreButton()
        {
            return false;
        }

        // The store has no past purchases to give back.
        public void RestorePurchasedProducts(Action<bool> callback)
        {
            Later(() => callback(false));
        }

        public void SendMail(string subject, string body, string userInfo, string okTitle, string cancelTitle, string okTitle2)
        {
            Debug.Log("IAPManager: no mail client; feedback mail \"" + subject + "\" " + userInfo);
        }

        // Runs an action once from the engine's frame loop, as a store reply would arrive.
        private static void Later(Action action)
        {
            Action handler = null;
            handler = () =>
            {
                Engine.onFrame -= handler;
                action();
            };
            Engine.onFrame += handler;
        }
    }
}
