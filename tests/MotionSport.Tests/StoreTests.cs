/*
 * Checks that the settings panel's restore records the full game as bought only after the billing
 * store reports it owned, and that the network status raises its change event only when internet
 * reachability flips.
 */
using System.Collections.Generic;
using GameCore;
using UnityEngine;
using Xunit;

/// <summary>Job 13 (store side: the purchase itself goes through MenuTests' buy panel) and the network status.</summary>
public class StoreTests
{
    const string FullGame = "com.selmelix.motionsport.fullgame";

    public StoreTests()
    {
        // xUnit builds a new instance for each test, so every test starts from a freshly reset
        // world.
        TestWorld.Reset();
    }

    static GameContext Context => ServiceLocator<GameContext>.Instance;

    [Fact]
    public void SettingsRestoreRecordsOnlyWhatTheStoreSaysIsOwned()
    {
        MenuSettingsPanel settings = Ui.Add<MenuSettingsPanel>("MenuSettings");
        settings.SendMessage("RestorePushed");
        Assert.False(Context.Profile.GetGameModeState().IsBought());

        BillingStore.TestMarkBought(FullGame);
        settings.SendMessage("RestorePushed");
        Assert.True(Context.Profile.GetGameModeState().IsBought());
    }

    [Fact]
    public void NetworkStatusTellsWhenTheInternetGoesAndComesBack()
    {
        List<bool> changes = new List<bool>();
        Context.Network.StatusChanged += changes.Add;

        // The expected list shows that this first Update, while reachable, raises nothing.
        Context.Network.Update();
        Host.InternetReachability = NetworkReachability.NotReachable;
        Context.Network.Update();
        // A repeated unreachable Update must add no second false.
        Context.Network.Update();
        Host.InternetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        Context.Network.Update();

        Assert.Equal(new[] { false, true }, changes);
        Assert.True(Context.Network.CanReachInternet);
    }
}
