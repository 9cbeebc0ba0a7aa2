using System;
using System.Collections.Generic;
using System.IO;
using GameHTTP;
using GameLib.NotificationCenter;
using GamePurchasing;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// The service stand-ins (notification center, game server, ads, billing), stepped frame by frame.
/// </summary>
[Collection("Engine")]
public class ServicesTests
{
    private class Listener
    {
        public readonly List<NotificationMessage> received = new List<NotificationMessage>();

        public void Start()
        {
            NotificationCenter.Default.Register("ServicesTestNotification", this, OnNotification);
        }

        public void Stop()
        {
            NotificationCenter.Default.RemoveRegister("ServicesTestNotification", this);
        }

        private void OnNotification(NotificationMessage msg)
        {
            received.Add(msg);
        }
    }

    private class Poster
    {
        public void Send(object userInfo)
        {
            NotificationCenter.Default.Post("ServicesTestNotification", this, userInfo);
        }
    }

    private static void StepSeconds(float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            Engine.Step(0.1f);
        }
    }

    [Fact]
    public void NotificationFromOneClassReachesAnothersHandler()
    {
        var listener = new Listener();
        var poster = new Poster();
        listener.Start();

        poster.Send(42);

        Assert.Single(listener.received);
        Assert.Same(poster, listener.received[0].Source);
        Assert.Equal(42, listener.received[0].UserInfo);

        listener.Stop();
        poster.Send(43);
        Assert.Single(listener.received);
    }

    [Fact]
    public void HttpRequestEndsWithNetworkErrorFromTheFrameLoop()
    {
        HTTPMessage reply = null;
        var request = new HTTPRequest("User", "login", (req, msg) => reply = msg);
        request.RequestStart();
        Assert.Null(reply);

        Engine.Step(0.1f);

        Assert.NotNull(reply);
        Assert.NotEqual(HTTPErrorCode.Ok, reply.ErrorCode);
    }

    [Fact]
    public void RewardedAdNeverFillsAndEndsFalseAfterTheWait()
    {
        var network = new AdMopub();
        network.InitData();
        network.ScheduleRequestVideoAd();
        var results = new List<bool>();

        network.ShowVideoAd(AdsType.RewardVideo, results.Add);
        StepSeconds(4f);
        Assert.Empty(results);
        StepSeconds(2f);

        Assert.Equal(new List<bool> { false }, results);
        network.OnDestroy();
    }

    [Fact]
    public void RewardedAdFillsOnlyWhenTheTestSaysSo()
    {
        var network = new AdMopub();
        network.InitData();
        network.ScheduleRequestVideoAd();
        var results = new List<bool>();
        try
        {
            AdStandInPlacement.FillForTest();
            Assert.True(network.rewardedVideoAd.HasVideoAd);

            network.ShowVideoAd(AdsType.RewardVideo, results.Add);
            StepSeconds(3.5f);

            Assert.Equal(new List<bool> { true }, results);
        }
        finally
        {
            AdStandInPlacement.FillForTest(false);
            network.OnDestroy();
        }
    }

    [Fact]
    public void PurchaseEndsInTheFailurePathAndNothingIsVerified()
    {
        var failures = new List<NotificationMessage>();
        object owner = new object();
        NotificationCenter.Default.Register("PurchaseFailed", owner, failures.Add);
        try
        {
            Assert.Null(IAPManager.Instance.GetProduct("com.example.idletycoon.gem1"));
            IAPManager.Instance.PurchaseProduct("com.example.idletycoon.gem1");
            Engine.Step(0.1f);

            Assert.Single(failures);
            Assert.IsType<Product>(failures[0].Source);
            Assert.Equal(PurchaseFailureReason.PurchasingUnavailable, (PurchaseFailureReason)failures[0].UserInfo);
            Assert.Empty(IAPManager.Instance.GetVerifiedIAPData());

            bool? restored = null;
            IAPManager.Instance.RestorePurchasedProducts(ok => restored = ok);
            Engine.Step(0.1f);
            Assert.False(restored);
        }
        finally
        {
            NotificationCenter.Default.RemoveRegister(owner);
        }
    }

    [Fact]
    public void SimulatedPurchaseIsNotDeliveredWithoutTheServersOk()
    {
        Engine.resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        ModuleManager.Instance.LoadConfig();
        ModuleManager.Instance.moduleConfigs["shop"].LoadConfig();

        var results = new List<NotificationMessage>();
        var delivered = new List<NotificationMessage>();
        object owner = new object();
        NotificationCenter.Default.Register("PurchaseResult", owner, results.Add);
        NotificationCenter.Default.Register("BuyProductResult", owner, delivered.Add);
        try
        {
            IAPManager.Instance.SimulatePurchaseForTest("com.example.idletycoon.gem1");
            Engine.Step(0.1f);

            Assert.Single(results);
            Assert.Equal(3, (int)((HTTPRequest)results[0].Source).userData);
            Assert.NotEqual(HTTPErrorCode.Ok, ((HTTPMessage)results[0].UserInfo).ErrorCode);
            Assert.Empty(delivered);
            Assert.Empty(IAPManager.Instance.GetVerifiedIAPData());
        }
        finally
        {
            NotificationCenter.Default.RemoveRegister(owner);
        }
    }
}
