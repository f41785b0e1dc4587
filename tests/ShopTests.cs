/*
 * Drives the shop screens through scripted clicks on UI paths and checks labels, lock icons, coin
 * balances, rewarded-video counts and the active map, doll and vehicle. Each test seeds GameData
 * fields before running clicks. Start() is then called to check what a restart restores. The
 * shared base builds item paths and opens an in-game shop panel after starting a level.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public abstract class ShopTest : SceneTest
{
    protected const string Lv = "UI/MenuUI/thisUI/MenuLevel/grShopScroll/grShop/mapItem(Clone)";
    protected const string Ch = "UI/IngameUI/thisUI/pnlShopCharacter/grStickScroll/grStick/itemStick(Clone)";
    protected const string Vh = "UI/IngameUI/thisUI/pnlShopVehicle/grVehicleScroll/grVehicle/itemVehicle(Clone)";

    /// <summary>
    /// Opens the level list and clicks the unsuffixed level item, which starts play, as
    /// LevelsListAndOpen shows. It then clicks the named in-game shop button, so the panel is
    /// opened from gameplay.
    /// </summary>
    protected void Play(string shop)
    {
        Run("click UI/MenuUI Play", "click " + Lv + " ClickItem", "click UI/IngameUI " + shop);
    }
}

public class ShopLevelTests : ShopTest
{
    [Fact]
    public void LevelsListAndOpen()
    {
        // These entries are set so that level #1 shows its locker and #2 does not.
        GameData.Instance.listLockGear = new List<string> { "0:0", "2:0" };
        // With this sale value, level #1 shows "30%" and a price of 350.
        GameData.MapSale = "1:30";
        Run("click UI/MenuUI Play");
        Assert.Equal("Stairs", Label(Lv + "#1/lbName"));
        Assert.Equal("350", Label(Lv + "#1/lbPrice"));
        Assert.Equal("30%", Label(Lv + "#1/lbSale"));
        Assert.True(On(Lv + "#1/locker") && !On(Lv + "#2/locker") && On(Lv + "/isUsing"));
        Assert.Equal("Video: 3", Label(Lv + "#3/lbPrice"));
        Assert.Equal("Dollar: 2", Label(Lv + "#4/lbPrice"));
        // Clicking an unlocked level that is not selected only selects it and switches the camera
        // to the map overview. It does not start play.
        Run("click " + Lv + "#2 ClickItem");
        Assert.Equal(2, gc.activeMap.MapID);
        Assert.Equal(CAMERAFOLLOWTYPE.MAPOVERVIEW, gc.followplayer.CameraType);
        Assert.True(On(Lv + "#2/isUsing") && !On(Lv + "/isUsing"));
        Run("click UI/MenuUI HideLevels");
        Assert.False(On("UI/MenuUI/thisUI/MenuLevel"));
        Assert.Equal(CAMERAFOLLOWTYPE.STICKMAN, gc.followplayer.CameraType);
        // A second click on the level that is already selected leaves the menu and starts the
        // in-game UI.
        Run("click UI/MenuUI Play", "click " + Lv + "#2 ClickItem");
        Assert.True(On("UI/IngameUI/thisUI") && !On("UI/MenuUI/thisUI"));
    }

    [Fact]
    public void BuyLevelWithCoinsAndVideos()
    {
        GameData.Instance.Coin = 1000;
        GameData.MapSale = "1:30";
        Run("click UI/MenuUI Play", "click " + Lv + "#1 ClickItem");
        Assert.Equal("Do you want to buy Stairs?", Label("UI/ConfirmShopUI/thisUI/content"));
        Run("click UI/ConfirmShopUI Yes");
        // The confirmed buy charges the shown price: 1000 - 350 = 650.
        Assert.Equal(650, GameData.Instance.Coin);
        Assert.Equal(1, gc.activeMap.MapID);
        Assert.Equal(1, Daily(DAILYGOAL.UNLOCKMAP));
        // Each click on the video-priced level shows one rewarded video. After three clicks its
        // second locker is gone, which matches its "Video: 3" label.
        for (int i = 0; i < 3; i++)
        {
            Run("click " + Lv + "#3 ClickItem");
        }
        Assert.Equal(3, log.FindAll(l => l == "Rewarded video shown").Count);
        Assert.False(On(Lv + "#3/locker2"));
        // Restarts the scene, so the checks below see only the purchase and pick that were saved.
        Start();
        Run("click UI/MenuUI Play");
        Assert.Equal(1, gc.activeMap.MapID);
        Assert.True(!On(Lv + "#1/locker") && !On(Lv + "#3/locker2") && On(Lv + "#2/locker"));
    }

    [Fact]
    public void TooFewCoinsOrNoBuysNothing()
    {
        GameData.Instance.Coin = 100;
        Run("wait 1.5", "click UI/MenuUI Play", "click " + Lv + "#2 ClickItem");
        TweenScale tween = Find("UI/ShopCoinUI/lbCoin").GetComponent<TweenScale>();
        // The balance starts a scale tween instead of opening the confirm dialog. A tween factor
        // below 0.5 means the tween has only just started.
        Assert.True(tween.enabled && tween.tweenFactor < 0.5f);
        Assert.False(On("UI/ConfirmShopUI/thisUI"));
        Run("click " + Lv + " ClickItem", "click UI/IngameUI ShowCharacters", "click " + Ch + "#3 ClickItem");
        Assert.False(On("UI/ConfirmShopUI/thisUI"));
        GameData.Instance.Coin = 1000;
        Run("click " + Ch + "#3 ClickItem");
        Assert.Equal("Do you want to buy Zombie?", Label("UI/ConfirmShopUI/thisUI/content"));
        Run("click UI/ConfirmShopUI No");
        Assert.False(On("UI/ConfirmShopUI/thisUI"));
        Assert.Equal(1000, GameData.Instance.Coin);
        // Answering No closes the dialog with no charge and no unlock.
        Assert.Equal(new List<int> { 0 }, GameData.Instance.unlockCharacter);
    }
}

public class ShopCoinTests : ShopTest
{
    [Fact]
    public void CoinPacksPayOnlyWhenPaid()
    {
        Run("click UI/ShopCoinUI Show");
        Assert.Equal("0.99$", Label("UI/ShopCoinUI/thisUI/pack/lbPrice"));
        Assert.Equal("+1200", Label("UI/ShopCoinUI/thisUI/pack/lbAmount"));
        // Until the store is marked paid, a purchase adds no coins.
        Run("click UI/ShopCoinUI/thisUI/pack CallPurchase");
        Assert.Equal(0, GameData.Instance.Coin);
        Billing.Store.SetPaid(true);
        Run("click UI/ShopCoinUI/thisUI/pack CallPurchase");
        // One paid purchase adds 2400, which is twice the "+1200" shown. The sale icon on that
        // pack then turns off.
        Assert.Equal(2400, GameData.Instance.Coin);
        Assert.False(On("UI/ShopCoinUI/thisUI/pack/saleIcon"));
        Run("click UI/ShopCoinUI/thisUI/pack CallPurchase", "click UI/ShopCoinUI/thisUI/pack#1 CallPurchase");
        // The two further buys add 7200 in total, so the daily coin goal counts all three paid
        // purchases.
        Assert.Equal(9600, GameData.Instance.Coin);
        Assert.Equal(3, Daily(DAILYGOAL.BUYCOIN));
    }
}

public class ShopActorTests : ShopTest
{
    [Fact]
    public void CharacterShopBuysVideosAndSavesPick()
    {
        GameData.Instance.Coin = 1000;
        GameData.Instance.unlockVehicle = new List<int> { 0, 1 };
        Play("ShowCharacters");
        Assert.Equal("20%", Label(Ch + "#1/lbSale"));
        Assert.True(On(Ch + "/isUsing") && On(Ch + "#1/locker"));
        Run("click " + Ch + "#1 ClickItem", "click UI/ConfirmShopUI Yes");
        // Buying character #1 costs 240, from 1000 down to 760.
        Assert.Equal(760, GameData.Instance.Coin);
        Assert.Equal(1, gc.activeDoll.DollID);
        Run("click " + Ch + "#2 ClickItem");
        Assert.Contains("1[-][FFFFFFFF]/2", Label(Ch + "#2/itemCharacterWatch"));
        // The first click showed progress 1 of 2. After these two further clicks, doll 2 is
        // active.
        Run("click " + Ch + "#2 ClickItem", "click " + Ch + "#2 ClickItem");
        Assert.Equal(2, gc.activeDoll.DollID);
        Run("click " + Ch + "#1 ClickItem", "click UI/IngameUI HideCharacters");
        Assert.True(On("UI/IngameUI/thisUI/btnSwitchCam"));
        Start();
        Assert.Equal(1, gc.activeDoll.DollID);
        // Doll 1 is restored because it was picked last before the panel closed, and the saved
        // unlock list holds only 0 and 1.
        Assert.Equal(new List<int> { 0, 1 }, GameData.Instance.unlockCharacter);
    }

    [Fact]
    public void VehicleShopBuysVideosAndSavesPick()
    {
        GameData.Instance.Coin = 1000;
        GameData.Instance.unlockCharacter = new List<int> { 0, 1 };
        GameData.CharacterSale = "2:20";
        Play("ShowVehicle");
        Assert.Equal("40%", Label(Vh + "#1/lbSale"));
        // Vehicle #1 costs 240, matching the 1000 to 760 drop below.
        Assert.Equal("240", Label(Vh + "#1/itemVehiclePrice"));
        Assert.True(On(Vh + "/isUsing") && !On(Vh + "/locker"));
        Run("click " + Vh + "#1 ClickItem", "click UI/ConfirmShopUI Yes");
        Assert.Equal(760, GameData.Instance.Coin);
        Assert.Equal(1, gc.activeVehicle.VehicleID);
        Run("click " + Vh + "#3 ClickItem");
        Assert.Contains("1[-][FFFFFFFF]/3", Label(Vh + "#3/itemVehicleWatch"));
        // One click on vehicle #3 shows exactly one video and progress 1 of 3.
        Assert.Single(log.FindAll(l => l == "Rewarded video shown"));
        Run("click UI/IngameUI HideVehicle");
        Assert.True(On("UI/IngameUI/thisUI/btnSwitchCam"));
        Start();
        Assert.Equal(1, gc.activeVehicle.VehicleID);
        Play("ShowVehicle");
        // Clicking the unsuffixed vehicle item leaves no active vehicle, and that empty choice
        // still holds after the restart.
        Run("click " + Vh + " ClickItem");
        Assert.Null(gc.activeVehicle);
        Start();
        Assert.Null(gc.activeVehicle);
        Assert.Equal(new List<int> { 0, 1 }, GameData.Instance.unlockVehicle);
    }
}
