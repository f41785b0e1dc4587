/*
 * Checks the main menu against saved state: settings toggles, daily bonus, sale bundle,
 * feed-driven prices, online reward, persistence across restarts, map best and the coin label.
 * Most facts change GameData, GameConfig or PlayerPrefs, then call Start to rebuild on the same
 * prefs file, the way a relaunch would. Date-based cases set the stored day to Yesterday to force
 * a new day. Label, Sprite and Find all read the live UI hierarchy by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// M prefixes menu clicks, T is the menu's widget root, and D is the first daily tile.
    /// Appending #n addresses a later tile, so #6 is the seventh.
    /// </summary>
    const string M = "click UI/MenuUI ", T = "UI/MenuUI/thisUI/", D = T + "bgContainer/grDailyScroll/grDaily/dailyItem(Clone)";
    /// <summary>
    /// B is the bundle popup, P the coin pack amount, O the online reward timer, and L the third
    /// map tile in the level list.
    /// </summary>
    const string B = "UI/BundleUI/thisUI", P = "UI/ShopCoinUI/thisUI/pack/lbAmount", O = "UI/OnlineReward/lbTimeOutSide", L = T + "MenuLevel/grShopScroll/grShop/mapItem(Clone)#2/";
    /// <summary>
    /// Evaluated once when the class is first used, so it stays fixed across all facts in a run.
    /// </summary>
    static readonly DateTime Yesterday = DateTime.Today.AddDays(-1);

    static string Sprite(string path)
    {
        return Find(path).GetComponent<UISprite>().spriteName;
    }

    /// <summary>
    /// Joins with commas and no spaces, which matches the saved-data string asserted below.
    /// </summary>
    static string J<X>(IEnumerable<X> list)
    {
        return string.Join(",", list);
    }

    [Fact]
    public void StartShowsSavedState()
    {
        GameData.Instance.Coin = 250;
        GameData.Instance.SaveMapBest(0, 777);
        GameConfig.Instance.sound = false;
        Start();
        Run("wait 2");
        Assert.Equal("Play", Label("UI/LanguageController/play"));
        Assert.Equal("volum2 vible", Sprite(T + "sprSound2") + " " + Sprite(T + "sprViple1"));
        Assert.Equal("250 777", Label("UI/ShopCoinUI/lbCoin") + " " + Label("UI/ScoreUI/lbBestScore"));
        // Two seconds after start-up, the online reward timer reads 00:03.
        Assert.Equal("00:03", Label(O));
    }

    [Fact]
    public void SettingsFlipAndStayFlipped()
    {
        Run(M + "Sound");
        Assert.False(gc.bgMusic.isPlaying);
        Run(M + "Sound");
        Assert.True(gc.bgMusic.isPlaying);
        // Sound, vibrate, slow motion and particles are each toggled once and then reloaded. After
        // the reload, both sprites of every setting must show the second name in its pair.
        Run(M + "Sound", M + "Vibrate", M + "Slow", M + "ParticleEffect");
        Start();
        foreach (string[] s in new[] { new[] { "Sound", "volum2" }, new[] { "Viple", "vible2" }, new[] { "Slow", "oc-sen2" }, new[] { "ParticleEff", "k2" } })
        {
            Assert.Equal(s[1] + s[1], Sprite(T + "spr" + s[0] + "1") + Sprite(T + "spr" + s[0] + "2"));
        }
    }

    [Fact]
    public void GameObeysSettings()
    {
        // The first pass runs on the default settings and expects every effect. At its end all
        // four settings are toggled and the game restarted, so the second pass expects none of
        // them.
        foreach (bool on in new[] { true, false })
        {
            Assert.Equal(on, gc.bgMusic.isPlaying);
            Run(M + "CollectPrize", M + "StartGame", "click Game/GameplayController StartSimulate 20", "collide Doll0(Clone)/Hips Map0(Clone)/Ground 40");
            Assert.Equal(on ? 0.5f : 1f, Time.timeScale);
            Assert.Equal(on, Engine.Roots.Any(g => g.name == "bloodyDust(Clone)"));
            Run("collide Map0(Clone)/Bomb Doll0(Clone)/Head 30");
            // Vibration is seen through the log line, and the bomb's sound through its AudioSource
            // having played a one-shot.
            Assert.Equal(on, log.Contains("Handheld.Vibrate"));
            Assert.Equal(on, Find("Map0(Clone)/Bomb").GetComponent<AudioSource>().lastOneShot != null);
            Run(M + "Sound", M + "Vibrate", M + "Slow", M + "ParticleEffect");
            Start();
        }
    }

    [Fact]
    public void DailyBonusPaysToday()
    {
        // The seventh tile offers 1000 on day 7. Today's tile and the next one show different
        // sprites.
        Assert.Equal("DAY 7 1000", Label(D + "#6/lbDay") + " " + Label(D + "#6/lbReward"));
        Assert.Equal("chamday chamrong", Sprite(D + "/sprCham") + " " + Sprite(D + "#1/sprCham"));
        Run(M + "CollectPrize");
        Assert.Equal(100, GameData.Instance.Coin);
        Assert.False(Find(T + "bgContainer").activeInHierarchy);
    }

    [Fact]
    public void DailyBonusAdvancesWrapsOncePerDay()
    {
        Run(M + "CollectPrize");
        Start();
        Assert.False(Find(T + "bgContainer").activeInHierarchy);
        // Day index 0 pays 200 and moves to 1, because 200 / 200 is 1. Day index 6 pays 100 and
        // wraps to 0, because 100 / 200 is 0. Each pass backdates the last claim to Yesterday, so
        // a claim is allowed again.
        foreach (int pay in new[] { 200, 100 })
        {
            GameData.currentTimeDailyBonus = Yesterday;
            GameData.currentDayDailyBonus = pay == 200 ? 0 : 6;
            Start();
            Assert.False(Find(D + (pay == 200 ? "#1" : "") + "/mask").activeInHierarchy);
            int coin = GameData.Instance.Coin;
            Run(M + "CollectPrize");
            Assert.Equal(coin + pay, GameData.Instance.Coin);
            Assert.Equal(pay / 200, GameData.currentDayDailyBonus);
        }
    }

    [Fact]
    public void SaleBundleAfterDaily()
    {
        // The bundle popup stays closed until the daily prize is collected.
        Assert.False(Find(B).activeInHierarchy);
        Run(M + "CollectPrize");
        Assert.Equal("Bundle 2 Stairs Ninja Wheelchair", Label(B + "/lbBundle") + " " + Label(B + "/lbMap") + " " + Label(B + "/lbChar") + " " + Label(B + "/lbVehicle"));
        Run("click UI/BundleUI Hide", M + "showBundleButton");
        Assert.True(Find(B + "/lbMap").activeInHierarchy);
        Run("click UI/BundleUI Hide", M + "Play");
        Assert.Equal("30%", Label(T + "MenuLevel/grShopScroll/grShop/mapItem(Clone)#1/lbSale"));
    }

    [Fact]
    public void FeedReachesMenuAndShop()
    {
        // Locking gear "1:0" makes the bundle advertise Ramp and the third map tile show a 30%
        // sale at 1400.
        GameData.Instance.listLockGear = new List<string> { "0:0", "1:0" };
        Run(M + "CollectPrize", M + "Play");
        Assert.Equal("Ramp", Label(B + "/lbMap"));
        Assert.Equal("30%", Label(L + "lbSale"));
        Assert.Equal("1400", Label(L + "lbPrice"));
        Assert.Equal("-1:20 -1:40", GameData.CharacterSale + " " + GameData.VehicleSale);
        Assert.Equal("+1200", Label(P));
        // A MapSale set by hand survives a restart while the discount date is still current.
        GameData.MapSale = "-1:5";
        Start();
        Assert.Equal("-1:5", GameData.MapSale);
        GameData.discountDate = Yesterday;
        // Builds without Start so the feed address can be changed before the first frame runs.
        // With an expired discount and an unreachable feed, MapSale is kept but the coin pack
        // drops from +1200 to +1000.
        gc = Scene.Build(prefs);
        GlobalVariable.FEED_URL = "file:///nowhere/feed.json";
        Engine.Run(0.1f);
        Assert.Equal("-1:5", GameData.MapSale);
        Assert.Equal("+1000", Label(P));
    }

    [Fact]
    public void OnlineRewardPaysStageOncePerDay()
    {
        // Only the collect after 601 seconds pays, giving 100 coins. After a restart the timer
        // reads 10:01.
        Run("click UI/OnlineReward Collect", "wait 601", "click UI/OnlineReward Collect");
        Assert.Equal(100, GameData.Instance.Coin);
        Start();
        Assert.Equal("10:01", Label(O));
        // The pref holds day, month, year and stage joined by colons. Backdating it to Yesterday
        // at stage 3 resets the timer to 00:01.
        PlayerPrefs.SetString("OnlineReward", string.Join(":", Yesterday.Day, Yesterday.Month, Yesterday.Year, 3));
        Start();
        Assert.Equal("00:01", Label(O));
    }

    [Fact]
    public void SavedDataReadBackAfterRestart()
    {
        GameData g = GameData.Instance;
        g.Coin = 42;
        g.listLockGear = new List<string> { "0:0", "3:0" };
        // All four lists share one instance, so each must read back as 0,2.
        g.unlockCharacter = g.unlockVehicle = g.unlockProp = g.buycoinforthefirsttime = new List<int> { 0, 2 };
        g.goalid = 5;
        g.progressstep = 2;
        g.instantGoal = 1;
        g.goalProgress = 12.5f;
        GameConfig.Instance.MODEL_CURRENT_VEHICLE = 2;
        // Setting tomorrow's date checks that the date itself round-trips, not today's default.
        GameData.currentTimeDailyBonus = DateTime.Today.AddDays(1);
        GameData.CharacterSale = "3:15";
        Start();
        g = GameData.Instance;
        Assert.Equal("42 0:0,3:0 0,2 0,2 0,2 0,2 5 2 1 12.5 2 3:15", string.Join(" ", g.Coin, J(g.listLockGear), J(g.unlockCharacter), J(g.unlockVehicle), J(g.unlockProp), J(g.buycoinforthefirsttime), g.goalid, g.progressstep, g.instantGoal, g.goalProgress, GameConfig.Instance.MODEL_CURRENT_VEHICLE, GameData.CharacterSale));
        Assert.Equal(DateTime.Today.AddDays(1), GameData.currentTimeDailyBonus);
    }

    [Fact]
    public void MapBestKeepsHighest()
    {
        GameData g = GameData.Instance;
        Assert.True(g.SaveMapBest(1, 500));
        // Both calls must return false: 400 is lower and 500 only ties. A best changes only when a
        // score is strictly higher, as 501 is.
        Assert.False(g.SaveMapBest(1, 400) || g.SaveMapBest(1, 500));
        Assert.True(g.SaveMapBest(1, 501));
        Assert.Equal(501, g.getMapBest(1));
    }

    [Fact]
    public void CoinEventMovesLabel()
    {
        int seen = -1;
        // The handler receives the new balance at the moment of assignment. The label catches up
        // within a second.
        GameData.Instance.OnChangeCoin += c => seen = c;
        GameData.Instance.Coin += 300;
        Assert.Equal(300, seen);
        Run("wait 1");
        Assert.Equal("300", Label("UI/ShopCoinUI/lbCoin"));
        GameData.Instance.Coin += 6;
        Run("wait 1");
        Assert.Equal("306", Label("UI/ShopCoinUI/lbCoin"));
    }
}
