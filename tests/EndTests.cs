/*
 * Plays rounds through to the end screen and checks its coin count-up, best score, goal chain,
 * rate dialog, ads, replay recording, frame-time overlay and debug helpers. EndScene supplies the
 * click prefixes. Round starts simulation, lands the hips at a given speed, stops the doll and
 * waits for a given time. Restart rebuilds the game on the same prefs and re-enters play. Coin
 * payouts are checked as TotalScore / 50 plus any extra the flow adds; with a total of 1400 the
 * label shows 28.
 */
using UnityEngine;
using Xunit;

public abstract class EndScene : SceneTest
{
    /// <summary>
    /// E prefixes clicks on the end screen, Ui is the path root of its widgets, and Play is the
    /// menu's start click.
    /// </summary>
    protected const string E = "click UI/EndgameUI ", Ui = "UI/EndgameUI/thisUI/", Play = "click UI/MenuUI StartGame";

    protected void Restart()
    {
        Start();
        Run(Play);
    }

    /// <summary>
    /// The default wait of 10 seconds lets the countdown and the end screen's count-up both finish.
    /// Shorter waits are used where a test needs to act mid-count.
    /// </summary>
    protected void Round(int speed = 40, float wait = 10)
    {
        Run("click Game/GameplayController StartSimulate 20", "collide Doll0(Clone)/Hips Map0(Clone)/Ground " + speed, "stop Doll0(Clone)", "wait " + wait);
    }

    protected static int Coin => GameData.Instance.Coin;
}

public class EndScreen : EndScene
{
    [Fact]
    public void CountsUpThenPaysAndSavesBest()
    {
        Run(Play);
        Round(40, 1);
        // Polls in 0.1-second steps until the damage row appears, so the coin check below lands
        // while the count-up is still running.
        while (!On(Ui + "damage"))
        {
            Run("wait 0.1");
        }
        Assert.Equal(0, Coin);
        // After five more seconds the payout is final. A total of 1400 shows 28 on the label and
        // leaves a balance of 38, because the balance also gets 10 more than the label shows.
        Run("wait 5");
        int total = gc.currentplayerscore.TotalScore;
        Assert.Equal(gc.currentplayerscore.DamageScore + "", Label(Ui + "damage"));
        Assert.Equal(total / 50 + "", Label(Ui + "totalCoin"));
        Assert.Equal(total / 50 + 10, Coin);
        Assert.Equal(total, GameData.Instance.getMapBest(0));
        Assert.True(On(Ui + "highScore"));
    }

    [Fact]
    public void BestOnlyWhenBeaten()
    {
        Run(Play);
        Round();
        int best = GameData.Instance.getMapBest(0);
        Run(E + "Again");
        // A second round at the same speed of 40 only ties the best, so no high-score badge is
        // shown and the stored best is kept.
        Round();
        Assert.False(On(Ui + "highScore"));
        Assert.Equal(best, GameData.Instance.getMapBest(0));
        Run(E + "ToMenu", Play);
        // A hit at 60 beats the earlier best. The menu's best label must then show the new value.
        Round(60);
        Assert.True(On(Ui + "highScore"));
        Assert.True(GameData.Instance.getMapBest(0) > best);
        Assert.Equal(GameData.Instance.getMapBest(0) + "", Label("UI/ScoreUI/lbBestScore"));
    }

    [Fact]
    public void GoalChainWrapsAndKeepsProgress()
    {
        // Goal 12 with progress 30 is already full, showing 30/30. Finishing the round wraps the
        // chain to goal 1, step 1, with progress 0, and pays 120 above the end-screen share.
        GameData.Instance.goalid = 12;
        GameData.Instance.goalProgress = 30;
        Start();
        Assert.Equal("30/30", Label("UI/IngameUI/thisUI/lbGoalAmount"));
        Run(Play);
        Round();
        Assert.Equal(1, GameData.Instance.goalid);
        Assert.Equal(1, GameData.Instance.progressstep);
        Assert.Equal(0, GameData.Instance.goalProgress);
        Assert.Equal(gc.currentplayerscore.TotalScore / 50 + 120, Coin);
        Assert.StartsWith("Score 1250 points", Label(Ui + "goalUI/goalName"));
        // The loop runs once with instantGoal 0 and once with 1. Goal 10 is not met in either
        // round, and its progress of 5 is zeroed only when instantGoal is 1.
        foreach (byte reset in new byte[] { 0, 1 })
        {
            GameData.Instance.goalid = 10;
            GameData.Instance.goalProgress = 5;
            GameData.Instance.instantGoal = reset;
            Restart();
            Round();
            Assert.Equal(10, GameData.Instance.goalid);
            Assert.Equal(reset == 1 ? 0 : 5, GameData.Instance.goalProgress);
        }
        // A quick Again still finds the next goal loaded.
        GameData.Instance.goalid = 1;
        GameData.Instance.goalProgress = 0;
        Restart();
        // A wait of 5.3 seconds puts the Again click just after the round ends. The ready screen
        // must already show the next goal, whose name starts with Break.
        Round(40, 5.3f);
        Run(E + "Again");
        Assert.StartsWith("Break", Label("UI/IngameUI/thisUI/pnlGoal/goalUI/goalName"));
    }

    /// <summary>
    /// Plays the given number of rounds, asserting that the dialog stays hidden before each one.
    /// Again is clicked between rounds but not after the last, and the result is whether the dialog
    /// is up at the end.
    /// </summary>
    bool DialogAfter(int rounds)
    {
        for (int i = 0; i < rounds; i++)
        {
            Assert.False(On(Ui + "dialog"));
            Round(40, 6);
            Run(i < rounds - 1 ? E + "Again" : "wait 0");
        }
        return On(Ui + "dialog");
    }

    [Fact]
    public void RateDialogEveryTenthRound()
    {
        Run(Play);
        Assert.True(DialogAfter(10));
        int coins = Coin;
        // Later dismisses the dialog, and it comes back after another ten rounds.
        Run(E + "Later", E + "Again");
        Assert.True(DialogAfter(10));
        // Rate pays 1000 coins, and the dialog stays away even after a restart.
        Run(E + "Rate");
        Assert.Equal(coins + 1000, Coin);
        Assert.False(On(Ui + "dialog"));
        Restart();
        Assert.False(DialogAfter(10));
        // Deleting the RateGame pref brings the dialog back after ten rounds, and Never then
        // suppresses it again.
        PlayerPrefs.DeleteKey("RateGame");
        Restart();
        Assert.True(DialogAfter(10));
        Run(E + "Never");
        Restart();
        Assert.False(DialogAfter(10));
    }
}

public class EndAds : EndScene
{
    [Fact]
    public void BannerInterstitialAndRewardedVideo()
    {
        // These checks read the log filled during the constructor's start-up, before any command
        // has run.
        Assert.Contains(log, l => l.StartsWith("Banner loaded"));
        Assert.Contains(log, l => l.StartsWith("Interstitial loaded"));
        Assert.Contains(log, l => l.StartsWith("Rewarded video loaded"));
        Run("click Game/ShowAdmob showBanner", "click Game/ShowAdmob hideBanner");
        Assert.Matches("Banner shown.*\nBanner hidden", string.Join("\n", log));
        Run(Play);
        Round();
        int coins = Coin, x = gc.currentplayerscore.TotalScore / 50;
        // X2Coin credits the end-screen share x a second time: a share of 28 adds 28 more coins
        // and shows 56. The button then hides, so it cannot be used twice.
        Run(E + "X2Coin");
        Assert.Equal(coins + x, Coin);
        Assert.Equal(x * 2 + "", Label(Ui + "totalCoin"));
        Assert.False(On(Ui + "X2Button"));
        Run(E + "Again");
        Assert.Contains("Interstitial shown", log);
    }

    [Fact]
    public void ListenerKeptAndAdsRequestedAgain()
    {
        // The first scene's ShowAdmob is destroyed here and must not take the rewards.
        Start();
        // The #3 suffix picks the fourth map tile. Each click on it must show the running video
        // count, 1 to 3, and after the third click locker2 hides.
        const string tile = "UI/MenuUI/thisUI/MenuLevel/grShopScroll/grShop/mapItem(Clone)#3";
        Run("click UI/MenuUI Play");
        for (int i = 1; i <= 3; i++)
        {
            Run("click " + tile + " ClickItem");
            Assert.StartsWith("[E20E08FF]" + i + "[-]", Label(tile + "/lbVideoAmount"));
        }
        Assert.False(On(tile + "/locker2"));
        Assert.Equal(3, log.FindAll(l => l == "Rewarded video shown").Count);
        Run("click UI/MenuUI HideLevels", Play);
        Round();
        Run(E + "Again");
        Round();
        Run(E + "ToMenu");
        // Leaving two finished rounds, once by Again and once by ToMenu, shows two interstitials
        // in the rebuilt scene.
        Assert.Equal(2, log.FindAll(l => l == "Interstitial shown").Count);
    }
}

public class EndReplays : EndScene
{
    [Fact]
    public void RecordsPlayAndReplaysTheLast()
    {
        Run(Play);
        Assert.True(Everyplay.IsRecording());
        Round();
        Assert.False(Everyplay.IsRecording());
        log.Clear();
        // The first log line after the click is the playback of the last recording. Again then
        // starts recording a new round, and ToMenu stops it.
        Run(E + "WatchPrevEveryplay", E + "Again");
        Assert.Equal("Everyplay: playing the last recording", log[0]);
        Assert.True(Everyplay.IsRecording());
        Run(E + "ToMenu");
        Assert.False(Everyplay.IsRecording());
        log.Clear();
        Run("click UI/MenuUI Replays");
        // Clearing the log first makes the menu's Replays click produce exactly these two lines,
        // in this order.
        Assert.Equal(new[] { "Everyplay: shown", "Everyplay: playing the last recording" }, log);
    }
}

public class EndFpsOverlay : EndScene
{
    [Fact]
    public void ShowsFrameTimeUnscaled()
    {
        Run("wait 1");
        // The overlay still reads 16.7 ms at 60 fps after SlowTime halves timeScale, so the frame
        // time is measured unscaled.
        Assert.Contains("GUI: 16.7 ms (60 fps)", Program.Show());
        Run("click Game/GameplayController SlowTime", "wait 0.5");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Contains("GUI: 16.7 ms (60 fps)", Program.Show());
    }
}

public class EndDebugHelpers : EndScene
{
    /// <summary>
    /// Builds a bare object named name that carries only a VehiclePart, so AddAudioComponent sees
    /// no other setup.
    /// </summary>
    static VehiclePart Part(string name)
    {
        return new GameObject(name).AddComponent<VehiclePart>();
    }

    [Fact]
    public void LogsAndVehicleAudio()
    {
        Run("click Game/Test alo", "collide Game/ParentCheckCollider Map0(Clone)/Ground 5");
        // Only the last two log lines are compared, so lines logged earlier in start-up do not
        // matter.
        Assert.Equal(new[] { "1111", "collision: Ground" }, log.GetRange(log.Count - 2, 2));
        Vehicle v = new GameObject("Cart").AddComponent<Vehicle>();
        v.ListVehiclePart = new[] { Part("Body"), Part("Wheel") };
        // For each part, AddAudioComponent must add a VehicleAudio child whose first child is the
        // break audio and whose second is the crash audio.
        v.AddAudioComponent();
        foreach (VehiclePart p in v.ListVehiclePart)
        {
            Transform audio = p.transform.Find("VehicleAudio");
            Assert.Same(audio.GetChild(0).GetComponent<RandomAudio>(), p.BreakAudio);
            Assert.Same(audio.GetChild(1).GetComponent<RandomAudio>(), p.CrashAudio);
        }
        v.ListVehiclePart = new VehiclePart[0];
        // With an empty part list, the last log line must be an error.
        v.AddAudioComponent();
        Assert.StartsWith("Error: No Vehicle Part", log[log.Count - 1]);
    }
}
