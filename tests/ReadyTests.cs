/*
 * Tests the ready screen that follows StartGame: goal display, cameras, poses, steering limits,
 * map overview, pause, and buying and placing props on obstacles. The ReadyScene constructor runs
 * after SceneTest has built the scene, so every fact starts half a second into the ready state.
 * Tap turns a world point into a screen touch and sends the pad click. Pick taps an obstacle and
 * then clicks an item in the prop panel that the tap opens.
 */
using System;
using UnityEngine;
using Xunit;

public abstract class ReadyScene : SceneTest
{
    /// <summary>
    /// G prefixes clicks on the gameplay controller, and Props is the root of the prop shop panel.
    /// </summary>
    protected const string G = "click Game/GameplayController ", Props = "UI/IngameUI/thisUI/pnlShopProp";

    protected ReadyScene()
    {
        Run("click UI/MenuUI StartGame", "wait 0.5");
    }

    protected float Yaw(Component c)
    {
        // Euler angles read back in the range 0 to 360, so a steer of −30 degrees shows as 330.
        return Mathf.Round(c.transform.localEulerAngles.y);
    }

    protected void Tap(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // The coordinates are formatted with the invariant culture, so the decimal point stays a
        // period whatever the machine's locale.
        Run(FormattableString.Invariant($"touch {s.x} {s.y}"), "click UI/IngameUI OnClickPad");
    }

    protected void Pick(Obstacle ob, int item)
    {
        Tap(ob.transform.position);
        // The item index is the #n suffix of the prop clone, so 0 addresses the first item.
        Run("click " + Props + "/grPropScroll/grProp/itemProp(Clone)#" + item + " ClickItem");
    }
}

public class ReadyScreen : ReadyScene
{
    [Fact]
    public void GoalCamerasAndUiKey()
    {
        GameData.Instance.goalProgress = 250;
        // Starting again after goalProgress is set to 250 makes the goal panel show 250/1000.
        Run("click UI/MenuUI StartGame");
        Assert.Equal("score", Find("UI/IngameUI/thisUI/pnlGoal/goalUI/goalIconSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal("Score 1000 points", Label("UI/IngameUI/thisUI/pnlGoal/goalUI/goalName"));
        Assert.Equal("250/1000", Label("UI/IngameUI/thisUI/lbGoalAmount"));
        // From the default view, NextCamera steps through first person, cinematic and stickman, in
        // that order.
        foreach (string cam in new[] { "First Person Camera", "Cinematic Camera", "Stickman Camera" })
        {
            Run(G + "NextCamera");
            Assert.Equal(cam, Label("UI/IngameUI/thisUI/lbCameraType"));
        }
        Assert.Equal(CAMERAFOLLOWTYPE.STICKMAN, gc.followplayer.CameraType);
        // Key B hides the whole UI root, and a second press shows it again.
        Run("key B");
        Assert.False(Find("UI").activeSelf);
        Run("key B");
        Assert.True(Find("UI").activeSelf);
    }

    [Fact]
    public void PoseStepsAndWrapsPerVehicle()
    {
        Func<string> arm = () => gc.activeDoll.ListPart[3].transform.localEulerAngles.ToString();
        Run(G + "NextPose");
        // Without a vehicle, the first NextPose sets the arm to (320, 0, 60).
        Assert.Equal("(320.0, 0.0, 60.0)", arm());
        // With vehicle 1 the same step gives pose 1 and a different angle, and the next step gives
        // a third one. Spawning vehicle 2 resets the pose to 0.
        Run(G + "SpawnVehicle 1", G + "NextPose");
        Assert.Equal(1, GameConfig.Instance.MODEL_CURRENT_POSE);
        Assert.Equal("(290.0, 0.0, 30.0)", arm());
        Run(G + "NextPose");
        Assert.Equal("(330.0, 0.0, 70.0)", arm());
        Run(G + "NextPose", G + "SpawnVehicle 2");
        Assert.Equal(0, GameConfig.Instance.MODEL_CURRENT_POSE);
    }

    [Fact]
    public void SteerWithinLimitOnVehicleOnly()
    {
        // Steering has no effect without a vehicle. On vehicle 1, both doll and vehicle turn to
        // 20.
        Run(G + "SteerChange 20");
        Assert.Equal(0, Yaw(gc.activeDoll));
        Run(G + "SpawnVehicle 1", G + "SteerChange 20");
        Assert.Equal(20, Yaw(gc.activeDoll));
        Assert.Equal(20, Yaw(gc.activeVehicle));
        // A request for 45 leaves the yaw at 20, and NextSteer moves it to 15.
        Run(G + "SteerChange 45");
        Assert.Equal(20, Yaw(gc.activeVehicle));
        Run(G + "NextSteer");
        Assert.Equal(15, Yaw(gc.activeVehicle));
        Run(G + "StartSteer", G + "StartTweenSteer", "wait 0.5", G + "EndTweenSteer");
        // After half a second the tween ends with the doll between 320 and 340, which is −40 to
        // −20 degrees, and the vehicle at the same yaw.
        Assert.InRange(Yaw(gc.activeDoll), 320, 340);
        Assert.Equal(Yaw(gc.activeDoll), Yaw(gc.activeVehicle));
        // Clicking the pad without a touch keeps the round in READY rather than starting it.
        Run("click UI/IngameUI OnClickPad");
        Assert.Equal(GAMEPLAYSTATE.READY, gc.gameplayState);
    }

    [Fact]
    public void OverviewTapPauseAndLevels()
    {
        Run(G + "NextCamera", G + "ShowMapOverview");
        Assert.Equal(CAMERAFOLLOWTYPE.MAPOVERVIEW, gc.followplayer.CameraType);
        // Tapping the screen centre during the overview returns the camera to first person and
        // does not start the round.
        Run("touch 640 360", "click UI/IngameUI OnClickPad");
        Assert.Equal(GAMEPLAYSTATE.READY, gc.gameplayState);
        Assert.Equal(CAMERAFOLLOWTYPE.FIRSTPERSON, gc.followplayer.CameraType);
        Run("click UI/IngameUI PauseGame");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("UI/IngameUI/thisUI/pnl_Pause").activeSelf);
        Run("click UI/IngameUI ResumeGame");
        Assert.Equal(1, Time.timeScale);
        // Leaving for the levels from pause restores timeScale to 1 and shows the level list
        // instead of the in-game UI.
        Run("click UI/IngameUI PauseGame", "click UI/IngameUI ToLevels");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("UI/IngameUI/thisUI").activeSelf);
        Assert.True(Find("UI/MenuUI/thisUI/MenuLevel").activeSelf);
    }
}

public class ReadyProps : ReadyScene
{
    [Fact]
    public void ObstacleTapBuyPlaceAndClear()
    {
        Obstacle[] obs = gc.activeMap.Obstacles;
        GameData.Instance.Coin = 150;
        Run(G + "ShowObstacles");
        Assert.True(obs[1].gameObject.activeSelf);
        // This point is not on any obstacle, so the prop panel stays closed.
        Tap(new Vector3(3, 0, 5));
        Assert.False(Find(Props).activeSelf);
        Pick(obs[1], 1);
        Assert.Equal("Do you want to buy Arrow launcher?", Label("UI/ConfirmShopUI/thisUI/content"));
        // The arrow launcher costs 100, so a balance of 150 drops to 50, and the launcher is
        // placed as prop 0.
        Run("click UI/ConfirmShopUI Yes");
        Assert.Equal(50, GameData.Instance.Coin);
        Assert.Equal(0, obs[1].CurrentPlaceProp.PropID);
        Assert.Equal(1, Daily(DAILYGOAL.USEPROP));
        // Item 1 on obs[0] is placed without a confirm dialog, at the obstacle's own position.
        Pick(obs[0], 1);
        Assert.True(On("UI/IngameUI/thisUI/btnSwitchCam"));
        Prop placed = obs[0].CurrentPlaceProp;
        Assert.Equal(obs[0].transform.position, placed.transform.position);
        // Item 0 removes the placed prop. Unity's overloaded == reports the destroyed object as
        // null, which Assert.Null would not. The daily prop count is now 3.
        Pick(obs[0], 0);
        Assert.Null(obs[0].CurrentPlaceProp);
        Assert.True(placed == null);
        Assert.Equal(3, Daily(DAILYGOAL.USEPROP));
        Pick(obs[2], 1);
        Run(G + "ClearProps");
        Assert.All(obs, o => Assert.Null(o.CurrentPlaceProp));
    }

    [Fact]
    public void VideoPropUnlocksAtPriceAndCoinPropNeedsCoins()
    {
        Obstacle ob = gc.activeMap.Obstacles[2];
        Run(G + "ShowObstacles");
        // Item 4 opens no confirm dialog, because the balance is zero here.
        Pick(ob, 4);
        Assert.False(Find("UI/ConfirmShopUI/thisUI").activeSelf);
        Run("click " + Props + "/grPropScroll/grProp/itemProp(Clone)#3 ClickItem");
        // The first video click shows 1 of 2 and places nothing. The second unlocks the item, and
        // the third places it as prop 2.
        Assert.Equal("[E20E08FF]1[-][FFFFFFFF]/2[-]", Label(Props + "/grPropScroll/grProp/itemProp(Clone)#3/itemPropWatch"));
        Assert.Null(ob.CurrentPlaceProp);
        Run("click " + Props + "/grPropScroll/grProp/itemProp(Clone)#3 ClickItem");
        Assert.False(Find(Props + "/grPropScroll/grProp/itemProp(Clone)#3/locker2").activeSelf);
        Run("click " + Props + "/grPropScroll/grProp/itemProp(Clone)#3 ClickItem");
        Assert.Equal(2, ob.CurrentPlaceProp.PropID);
        Assert.Equal(1, Daily(DAILYGOAL.USEPROP));
    }
}
