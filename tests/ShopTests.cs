/*
 * Checks buying in the StartGame shop: ammo and its caps, upgrades and MAX, price ladders,
 * unlocks, the paired buy-button states, coin packs, paid offers and the remote config fetch.
 * Balances go in through World.Launch and come back through World.Pref. UIStartGame fields are
 * often read by name through reflection, so one Theory covers several weapons.
 * AndroidInAppPurchaseManager.Client.paying decides whether a purchase goes through and is set
 * only around the call it should affect.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

public class ShopTests
{
    static UIStartGame UI => UIStartGame.Instance;

    [Fact]
    public void AmmoIsBoughtForCoinsAndTooFewCoinsOpenTheCoinShop()
    {
        World.Launch("StartGame", ("coinsum", 20000));
        // The first clip costs 500 and counts 1 in countbigclip. The count label reads
        // countbigclip plus 6, here 7.
        World.Run("BigClip");
        Assert.Equal(19500, World.Pref("coinsum"));
        Assert.Equal(1, World.Pref("countbigclip"));
        Assert.Equal(("800", "7"), (UI.BigClipCoin.text, UI.BigClipText.text));
        Assert.Equal("19500", UI.CoinSum.text);
        Assert.True(UI.SumFlyText[0].activeSelf);
        Assert.Equal("-500", UI.SumFlyText[0].GetComponent<UnityEngine.UI.Text>().text);

        World.Launch("StartGame", ("coinsum", 100));
        // Too few coins fire the iap trigger and change neither the balance nor the ammo count.
        Assert.Contains("SetTrigger iap", World.Run("BuyAmmoUzi"));
        Assert.Equal(100, World.Pref("coinsum"));
        Assert.Equal(0, World.Pref("countgun2"));
    }

    /// <summary>
    /// In each pair the lower start still buys, reaching 480 for the Uzi and 420 for the M16, while
    /// the higher one is refused and unchanged. A refusal at the cap must not fire the iap trigger,
    /// since 20000 coins are enough.
    /// </summary>
    [Theory]
    [InlineData("BuyAmmoUzi", "countgun2", 448, 480)]
    [InlineData("BuyAmmoUzi", "countgun2", 460, 460)]
    [InlineData("BuyAmmoM16", "countgun3", 392, 420)]
    [InlineData("BuyAmmoM16", "countgun3", 400, 400)]
    [InlineData("BuyAmmoBoom", "countboom", 19, 20)]
    [InlineData("BuyAmmoFire", "countfire", 20, 20)]
    [InlineData("BuyAmmoTulanh", "counttulanh", 20, 20)]
    public void AmmoStopsAtItsCapWithoutOpeningTheCoinShop(string command, string key, int held, int after)
    {
        World.Launch("StartGame", ("coinsum", 20000), (key, held));
        Assert.DoesNotContain("SetTrigger iap", World.Run(command));
        Assert.Equal(after, World.Pref(key));
    }

    [Theory]
    [InlineData("UpgradeDame", "upgradeshotgun", 5, "TrasIGShotgun", nameof(UIStartGame.ShotUpgradeCoin), nameof(UIStartGame.XamShotGunUpgrade))]
    [InlineData("UziUpgrade", "upgradeuzi", 5, "TrasIgUzi", nameof(UIStartGame.uziUpgrade), nameof(UIStartGame.XamUziUpgrade))]
    [InlineData("M16Upgrade", "upgradem16", 5, "TrasIgM16", nameof(UIStartGame.m16Upgrade), nameof(UIStartGame.XamM16Upgrade))]
    [InlineData("BoomUpgrade", "upgradeboom", 4, "TrasIgBoom", nameof(UIStartGame.boomUpgrade), nameof(UIStartGame.XamBoomUpgrade))]
    [InlineData("FireUpgrade", "upgradefire", 4, "TrasIgFire", nameof(UIStartGame.fireUpgrade), nameof(UIStartGame.XamFireUpgrade))]
    [InlineData("TulanhUpgrade", "upgradetulanh", 4, "TrasIgTulanh", nameof(UIStartGame.tulanhUpgrade), nameof(UIStartGame.XamTulanhUpgrade))]
    public void UpgradesStopAtTheirCapShowingMax(string command, string key, int cap, string icons, string label, string greyed)
    {
        // From one below the cap, the first run reaches it and the second is refused: the cap is 5
        // for the three guns and 4 for boom, fire and tulanh.
        World.Launch("StartGame", ("coinsum", 100000), (key, cap - 1));
        World.Run(command, command);
        Assert.Equal(cap, World.Pref(key));
        Assert.Equal("MAX", ((UnityEngine.UI.Text)typeof(UIStartGame).GetField(label).GetValue(UI)).text);
        Assert.True(((UnityEngine.GameObject)typeof(UIStartGame).GetField(greyed).GetValue(UI)).activeSelf);
        var holder = (UnityEngine.Transform)typeof(UIStartGame).GetField(icons).GetValue(UI);
        // Children 1 to 5 of the holder are the upgrade marks, and exactly cap of them are active.
        Assert.Equal(cap, Enumerable.Range(1, 5).Count(i => holder.GetChild(i).gameObject.activeSelf));
    }

    [Fact]
    public void TheBigClipAndShotgunPricesClimbTheirLadders()
    {
        World.Launch("StartGame", ("coinsum", 100000));
        // Prices paid run 500, 800, 1000, 1000, 2000 and 3000, 8300 in all, and a seventh buy at
        // MAX leaves countbigclip at 6.
        var clip = Enumerable.Range(0, 6).Select(_ => { World.Run("BigClip"); return UI.BigClipCoin.text + "/" + UI.BigClipText.text; }).ToArray();
        Assert.Equal(new[] { "800/7", "1000/8", "1000/9", "2000/10", "3000/11", "MAX/12" }, clip);
        Assert.Equal(100000 - 500 - 800 - 1000 - 1000 - 2000 - 3000, World.Pref("coinsum"));
        World.Run("BigClip");
        Assert.Equal(6, World.Pref("countbigclip"));

        var shotgun = Enumerable.Range(0, 5).Select(_ => { World.Run("UpgradeDame"); return UI.ShotUpgradeCoin.text; }).ToArray();
        // Each label shows the next upgrade price, and MAX after the fifth.
        Assert.Equal(new[] { "1200", "3000", "6000", "10000", "MAX" }, shotgun);
    }

    [Fact]
    public void BuyButtonsAreGreyedOnlyWhenThePriceIsAboveTheBalance()
    {
        World.Launch("StartGame", ("coinsum", 1000));
        // With 1000 coins, a price of 999 or 1000 keeps the first object shown; only a price above
        // the balance switches to the second.
        UI.SetXanhXam(999, UI.XanhUziAmmom, UI.XamUziAmmo);
        Assert.Equal((true, false), (UI.XanhUziAmmom.activeSelf, UI.XamUziAmmo.activeSelf));
        UI.SetXanhXam(1000, UI.XanhUziAmmom, UI.XamUziAmmo);
        Assert.Equal((true, false), (UI.XanhUziAmmom.activeSelf, UI.XamUziAmmo.activeSelf));
        UI.SetXanhXam(1001, UI.XanhUziAmmom, UI.XamUziAmmo);
        Assert.Equal((false, true), (UI.XanhUziAmmom.activeSelf, UI.XamUziAmmo.activeSelf));
        UI.SetXanhXam(1000, UI.XanhUziAmmom, UI.XamUziAmmo);
        Assert.Equal((false, true), (UI.XanhUziAmmom.activeSelf, UI.XamUziAmmo.activeSelf));
    }

    [Theory]
    [InlineData("UziUnlock", "uziunlock", nameof(UIStartGame.UziUnlocknow), 2000)]
    [InlineData("M16Unlock", "m16unlock", nameof(UIStartGame.M16Unlocknow), 4000)]
    [InlineData("BoomUnlock", "boomunlock", nameof(UIStartGame.BoomUnlocknow), 3000)]
    [InlineData("FireUnlock", "fireunlock", nameof(UIStartGame.FireUnlocknow), 5000)]
    [InlineData("TulanhUnlock", "tulanhunlock", nameof(UIStartGame.TulanhUnlocknow), 6000)]
    public void WeaponsUnlockForCoinsAndTheBalanceShowsAtOnce(string command, string key, string panel, int price)
    {
        World.Launch("StartGame", ("coinsum", 20000));
        World.Run(command);
        Assert.Equal(1, World.Pref(key));
        Assert.Equal(20000 - price, World.Pref("coinsum"));
        // Both coin labels must show the new balance at once, without a scene reload.
        Assert.Equal((20000 - price).ToString(), UI.CoinSum.text);
        Assert.Equal((20000 - price).ToString(), UI.CoinSumMenu.text);
        Assert.False(((UnityEngine.GameObject)typeof(UIStartGame).GetField(panel).GetValue(UI)).activeSelf);
    }

    [Fact]
    public void AWeaponOwnedUnderItsGameKeyNeedsNoUnlock()
    {
        World.Launch("StartGame", ("gun2", 1));
        // gun2 alone, without uziunlock, hides the Uzi unlock panel, while the M16 one stays.
        Assert.False(UI.UziUnlocknow.activeSelf);
        Assert.True(UI.M16Unlocknow.activeSelf);
    }

    [Fact]
    public void CoinPacksAreCancelledUnpaidAndAddedWhenPaid()
    {
        World.Launch("StartGame", ("coinsum", 100));
        // Unpaid, the pack opens the purchase panel with a cancelled message and leaves the
        // balance alone. Closing resets the message to Pending....
        World.Run("OnClick_Buy:1");
        Assert.True(UI.ObjPurcher.activeSelf);
        Assert.Equal("Purchase Cancelled", UI.TextObj.text);
        Assert.Equal(100, World.Pref("coinsum"));
        World.Run("GameBillingManagerExample.CloseIAP");
        Assert.False(UI.ObjPurcher.activeSelf);
        Assert.Equal("Pending...", UI.TextObj.text);

        AndroidInAppPurchaseManager.Client.paying = true;
        UI.btn2.onClick.Invoke();
        AndroidInAppPurchaseManager.Client.paying = false;
        Assert.Equal("Purchase Successful", UI.TextObj.text);
        Assert.Equal(50100, World.Pref("coinsum"));
        // The paid pack adds 50000 to 100 and is consumed, so the inventory no longer holds it.
        Assert.False(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased("50000_gold"));
    }

    [Fact]
    public void AnOwnedCoinPackIsConsumedOnConnect()
    {
        // Reset without a scene lets the pack be owned before StartGame loads. That load consumes
        // it and credits 140000.
        World.Reset(("coinsum", 100));
        AndroidInAppPurchaseManager.Client.paying = true;
        AndroidInAppPurchaseManager.Client.Purchase("140000_gold");
        AndroidInAppPurchaseManager.Client.paying = false;
        Scenes.Load("StartGame");
        Assert.Equal(140100, World.Pref("coinsum"));
        Assert.Equal("Purchase Successful", UI.TextObj.text);
    }

    /// <summary>
    /// Returns the three view states of one offer under panelbuy. As the asserts trace, child 0 is
    /// the open view, 1 the success view and 2 the fail view.
    /// </summary>
    static bool[] Views(int offer) => Enumerable.Range(0, 3).Select(i => SellManager.Instance.panelbuy.transform.GetChild(offer).GetChild(i).gameObject.activeSelf).ToArray();

    [Fact]
    public void PaidOffersShowTheirOpenCloseSuccessAndFailViews()
    {
        World.Launch("StartGame");
        World.Run("OpenUnlock");
        Assert.True(SellManager.Instance.panelbuy.activeSelf);
        // OpenUnlock shows only offer 1, on its open view.
        Assert.Equal(new[] { false, true, false }, Enumerable.Range(0, 3).Select(i => SellManager.Instance.panelbuy.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { true, false, false }, Views(1));
        World.Run("CloseRemoveADS");
        Assert.False(SellManager.Instance.panelbuy.activeSelf);

        // A failed purchase reopens panelbuy on offer 0's fail view.
        Assert.Contains("Product Purchase Failed", World.Run("purchase:2"));
        Assert.True(SellManager.Instance.panelbuy.activeSelf);
        Assert.Equal(new[] { false, false, true }, Views(0));

        AndroidInAppPurchaseManager.Client.paying = true;
        World.Run("purchase:3");
        AndroidInAppPurchaseManager.Client.paying = false;
        // A paid purchase:3 leaves only offer 2 shown, on its success view. OpenUnlockADS then
        // returns it to the open view.
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => SellManager.Instance.panelbuy.transform.GetChild(i).gameObject.activeSelf));
        Assert.Equal(new[] { false, true, false }, Views(2));
        World.Run("OpenUnlockADS");
        Assert.Equal(new[] { true, false, false }, Views(2));
    }

    [Fact]
    public void AnOwnedOfferShowsItsSuccessOnConnect()
    {
        World.Reset();
        AndroidInAppPurchaseManager.Client.paying = true;
        AndroidInAppPurchaseManager.Client.Purchase(GameBillingManager.OPEN_SHOP);
        AndroidInAppPurchaseManager.Client.paying = false;
        Scenes.Load("StartGame");
        Assert.True(SellManager.Instance.panelbuy.activeSelf);
        // An offer owned at connect opens its success view with no command run.
        Assert.Equal(new[] { false, true, false }, Views(1));
    }

    [Fact]
    public void TheRemoteConfigIsFetchedFromItsLink()
    {
        string config = Path.Combine(Path.GetTempPath(), "game-tests-config.json");
        File.WriteAllText(config, "{\"shooter\": {\"admod\": {\"id\": {\"banner\": \"b1\", \"count\": 2}}}}");
        // A file URI makes WWW read the config from disk rather than over HTTP.
        Environment.SetEnvironmentVariable("API_LINK", new Uri(config).AbsoluteUri);
        try
        {
            World.Launch("StartGame");
            // The fetch leaves the WWW type name in the log, and a config with the shooter entry
            // logs no exception.
            Assert.Contains("UnityEngine.WWW", World.Log);
            Assert.DoesNotContain("Exception", World.Log);

            File.WriteAllText(config, "{\"another\": {}}");
            World.Launch("StartGame");
            // Without the shooter entry the KeyNotFoundException is logged, not thrown out of
            // Launch.
            Assert.Contains("KeyNotFoundException", World.Log);
        }
        finally
        {
            // Cleared in finally so later launches make no fetch, as the last asserts check.
            Environment.SetEnvironmentVariable("API_LINK", null);
        }
        World.Launch("StartGame");
        Assert.DoesNotContain("UnityEngine.WWW", World.Log);
        Assert.DoesNotContain("Exception", World.Log);
    }
}
