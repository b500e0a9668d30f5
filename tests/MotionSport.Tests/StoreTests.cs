using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

/// <summary>Job 13 (store side) and the network status.</summary>
public class StoreTests
{
    const string FullGame = "com.selmelix.motionsport.fullgame";

    readonly List<string> m_purchases = new List<string>();

    public StoreTests()
    {
        TestWorld.Reset();
        ServiceLocator<StoreServices>.Instance.EventPurchase += m_purchases.Add;
    }

    static GameContext Context => ServiceLocator<GameContext>.Instance;

    [Fact]
    public void PurchaseEndsUnpaidUnlessTheStoreWasPaid()
    {
        Assert.True(Context.PlatformMgr.buying);

        Context.PlatformMgr.RequestPurchase(FullGame);
        Assert.False(Context.Profile.GetGameModeState().IsBought());
        Assert.Empty(m_purchases);
        Assert.Contains(Host.Log, line => line.Contains("Purchase failed or cancelled: " + FullGame));

        BillingStore.TestMarkBought(FullGame);
        Context.PlatformMgr.RequestPurchase(FullGame);
        Assert.True(Context.Profile.GetGameModeState().IsBought());
        Assert.Equal(new[] { "FullGame" }, m_purchases);
    }

    [Fact]
    public void RestoreRecordsOnlyWhatTheStoreSaysIsOwned()
    {
        Context.PlatformMgr.RestorePurchases();
        Assert.False(Context.Profile.GetGameModeState().IsBought());

        BillingStore.TestMarkBought(FullGame);
        Context.PlatformMgr.RestorePurchases();
        Assert.True(Context.Profile.GetGameModeState().IsBought());
    }

    [Fact]
    public void NetworkStatusTellsWhenTheInternetGoesAndComesBack()
    {
        List<bool> changes = new List<bool>();
        Context.Network.StatusChanged += changes.Add;

        Context.Network.Update();
        Host.InternetReachability = NetworkReachability.NotReachable;
        Context.Network.Update();
        Context.Network.Update();
        Host.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Context.Network.Update();

        Assert.Equal(new[] { false, true }, changes);
        Assert.True(Context.Network.CanReachInternet);
    }
}
