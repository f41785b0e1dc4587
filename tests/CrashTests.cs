/*
 * Drives crash rounds through command strings and checks the scoring, goal, daily-goal, particle,
 * slow-motion and ejection results they produce. CrashScene holds the path prefixes and shortcuts
 * shared by the two fixtures. Play opens a round and starts simulation. Goal swaps in a fresh
 * current goal and zeroes lastgoal, so a later lastgoal of 1 or 2 can only come from hits made
 * after that call. Each fact relies on the new scene and prefs file that SceneTest builds for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class CrashScene : SceneTest
{
    /// <summary>
    /// G prefixes a click on the gameplay controller, D and M prefix paths under the spawned doll
    /// and map, and Again leaves a round for the level list. The doll and map paths are always the
    /// first clones, Doll0 and Map0.
    /// </summary>
    protected const string G = "click Game/GameplayController ", D = "Doll0(Clone)/", M = "Map0(Clone)/", Again = "click UI/IngameUI ToLevels";

    protected PlayerScore Score
    {
        get { return gc.currentplayerscore; }
    }

    /// <summary>
    /// Reads the velocity of the doll's root rigidbody, so limbs flung on their own do not move it.
    /// </summary>
    protected Vector3 V
    {
        get { return gc.activeDoll.rootRigid.velocity; }
    }

    /// <summary>
    /// Goes from the menu straight into a simulating round, with 20 as the StartSimulate argument.
    /// </summary>
    protected void Play()
    {
        Run("click UI/MenuUI StartGame", G + "StartSimulate 20");
    }

    /// <summary>
    /// Sets a new Goal of the given type with zero arguments and resets lastgoal to 0. Callers
    /// assert lastgoal afterwards to see how many times the goal was met.
    /// </summary>
    protected void Goal(GOALTYPE type)
    {
        gc.CurrentGoal = new Goal(type, 0, false);
        GameData.Instance.lastgoal = 0;
    }

    /// <summary>
    /// True while a clone of the named particle prefab still exists in the scene.
    /// </summary>
    protected static bool Shown(string particle)
    {
        return Engine.Find(particle + "(Clone)") != null;
    }

    /// <summary>
    /// Counts only root objects named Arrow(Clone), so arrows under another parent are not
    /// included.
    /// </summary>
    protected static int Arrows()
    {
        return Engine.Roots.Count(g => g.name == "Arrow(Clone)");
    }
}

public class CrashRound : CrashScene
{
    [Fact]
    public void LaunchCrashRestEnd()
    {
        Play();
        // A single hip hit at 40 on the ground is enough for the score label to read 1400 and the
        // HUD to report bone breaking.
        Run("collide " + D + "Hips " + M + "Ground 40");
        Assert.Equal("1400", Label("UI/ScoreUI/ScoreData/lbScore"));
        Assert.Equal("Bone breaking", Label("UI/HUD/smallHudPrefab(Clone)/lbScoreType"));
        // Once the doll is stopped, the countdown label reads 3 after two seconds, and the round
        // reaches ENDGAME three seconds after that.
        Run("stop Doll0(Clone)", "wait 2");
        Assert.Equal("3", Label("UI/IngameUI/thisUI/Count"));
        Run("wait 3");
        Assert.Equal(GAMEPLAYSTATE.ENDGAME, gc.gameplayState);
    }

    [Fact]
    public void BoneBreakOnceWithBloodAndSlowMotion()
    {
        // This head hit comes before StartSimulate, so it must not score: the total is still 250
        // after the next two hits.
        Run("click UI/MenuUI StartGame", "collide " + D + "Head " + M + "Ground 40");
        Goal(GOALTYPE.BONE);
        // The hits at 4 and 25 bring the total to 250, and the hit at 6 takes it to 1310. That
        // third hit completes the BONE goal and turns on blood and half-speed time.
        Run(G + "StartSimulate 20", "collide " + D + "Head " + M + "Ground 4", "collide " + D + "Head " + M + "Ground 25");
        Assert.Equal(250, Score.TotalScore);
        Run("collide " + D + "Head " + M + "Ground 6");
        Assert.Equal(1310, Score.TotalScore);
        Assert.Equal(1, GameData.Instance.lastgoal);
        Assert.True(Shown("bloodyDust"));
        Assert.Equal(0.5f, Time.timeScale);
        Run("collide " + D + "Head " + M + "Ground 40");
        Assert.Equal(1, Daily(DAILYGOAL.BREAKBONE));
        // With speed changes and particle effects turned off, a later spine break still counts
        // toward the daily goal. It leaves timeScale at 1 and no blood clone in the scene, even
        // though blood was shown earlier.
        GameConfig.Instance.changeSpeed = false;
        GameConfig.Instance.isParticleEffect = false;
        Run("wait 4", "collide " + D + "Spine " + M + "Ground 40");
        Assert.Equal(2, Daily(DAILYGOAL.BREAKBONE));
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Shown("bloodyDust"));
    }

    [Fact]
    public void AirFlipTearAndVehicleParts()
    {
        // The left arm is torn before simulation starts. Then 3.5 seconds in the air yield 300 air
        // and 500 flip, and the two head breaks end with a tear score of 3000.
        Run("click UI/MenuUI StartGame", "breakjoint " + D + "LeftArm 300000", G + "StartSimulate 20");
        Run("wait 3.5", "breakjoint " + D + "Head 2000", "breakjoint " + D + "Head 300000");
        Assert.Equal(300, Score.AirScore);
        Assert.Equal(500, Score.FlipScore);
        Assert.Equal(3000, Score.TearScore);
        Assert.Equal(3, Daily(DAILYGOAL.HOLDAIR));
        Assert.Equal(1, Daily(DAILYGOAL.MAKEFLIP));
        GameConfig.Instance.MODEL_CURRENT_VEHICLE = 1;
        // Restarts on the same prefs with vehicle 1. The wheel break before Play must not count,
        // so the vehicle score of 25 comes only from the two breaks made after the VEHICLEPART
        // goal is set.
        Start();
        Run("breakjoint Vehicle1(Clone)/WheelFL 5000");
        Play();
        Goal(GOALTYPE.VEHICLEPART);
        Run("breakjoint Vehicle1(Clone)/WheelFL 1000", "breakjoint Vehicle1(Clone)/WheelFL 5000");
        Assert.Equal(25, Score.VehicleScore);
        Assert.Equal(1, GameData.Instance.lastgoal);
        Assert.Equal(1, Daily(DAILYGOAL.BREAKVEHICLE));
        Assert.True(Shown("gearParticle"));
    }

    [Fact]
    public void EjectByKeyButtonOrHardHit()
    {
        GameConfig.Instance.MODEL_CURRENT_VEHICLE = 1;
        Start();
        Play();
        Run("wait 3");
        Assert.Equal(GAMEPLAYSTATE.SIMULATING, gc.gameplayState);
        // While seated in the vehicle, the doll's root stays at rest even after three seconds of
        // simulation.
        Assert.Equal(Vector3.zero, V);
        Run("key A", "wait 0.1");
        Assert.True(V.magnitude > 10);
        // Eject is clicked both before and after StartSimulate. The test only requires the launch
        // to show once simulation runs, as a speed above 10.
        Run(Again, "click UI/MenuUI StartGame", G + "Eject", G + "StartSimulate 20", G + "Eject", "wait 0.1");
        Assert.True(V.magnitude > 10);
        // A hip hit on the chassis at 25, followed by 1.5 seconds, starts the end countdown at 3.
        // After that, key A leaves the doll at rest.
        Run(Again, "click UI/MenuUI StartGame", G + "StartSimulate 20", "wait 0.5", "collide " + D + "Hips Vehicle1(Clone)/Chassis 25", "wait 1.5", "key A");
        Assert.Equal("3", Label("UI/IngameUI/thisUI/Count"));
        Assert.Equal(Vector3.zero, V);
    }
}

public class CrashHazards : CrashScene
{
    [Fact]
    public void ArrowsBombSawDust()
    {
        Play();
        Goal(GOALTYPE.ARROW);
        // The launcher is triggered by the hips, and its arrow then strikes the spine. That
        // completes the ARROW goal, counts one HITARROW and adds damage score.
        Run("trigger " + M + "ArrowLauncher " + D + "Hips", "wait 0.5", "trigger Arrow(Clone) " + D + "Spine");
        Assert.Equal(1, GameData.Instance.lastgoal);
        Assert.Equal(1, Daily(DAILYGOAL.HITARROW));
        Assert.True(Score.DamageScore > 0);
        Goal(GOALTYPE.SAW);
        // The bomb, saw and ground hits each bump their own daily count once, and the saw hit
        // completes the SAW goal.
        Run("collide " + M + "Bomb " + D + "Hips 20", "collide " + M + "Saw " + D + "LeftArm 1", "collide " + D + "LeftLeg " + M + "Ground 40");
        Assert.Equal(1, Daily(DAILYGOAL.EXPLODETNT));
        Assert.Equal(1, Daily(DAILYGOAL.HITSAW));
        Assert.Equal(1, GameData.Instance.lastgoal);
        Assert.True(Shown("dustParticle"));
    }

    [Fact]
    public void BombBlowsHardPushesChainsShakesAndRearms()
    {
        // Clicking NextCamera twice from the default view lands on the cinematic camera. The
        // asserts below then check that its position matches the map's CinematicView.
        Run("click UI/MenuUI StartGame", G + "NextCamera", G + "NextCamera");
        Obstacle ob = gc.activeMap.Obstacles[2];
        ob.PlaceProp(gc.GetProp(1, ob.transform));
        gc.activeDoll.transform.position = new Vector3(0, 0, 20);
        Transform cam = gc.followplayer.transform, bomb = Find(M + "Bomb").transform;
        // A bomb hit at 14 sets nothing off: the daily count stays 0 and the camera does not move.
        // The hit at 15 explodes and lifts lastgoal to 2.
        Run(G + "StartSimulate 20", "collide " + M + "Bomb " + D + "Hips 14");
        Goal(GOALTYPE.TNT);
        Vector3 v = V;
        Assert.Equal(0, Daily(DAILYGOAL.EXPLODETNT));
        Assert.Equal(gc.activeMap.CinematicView.position, cam.position);
        Run("collide " + M + "Bomb " + D + "Hips 15");
        Assert.Equal(2, GameData.Instance.lastgoal);
        // A positive dot product means the change in root velocity points away from the bomb. The
        // camera must shake off the cinematic spot and then settle back within 1.5 seconds.
        Assert.True(Vector3.Dot(V - v, gc.activeDoll.rootRigid.position - bomb.position) > 0);
        Assert.NotEqual(gc.activeMap.CinematicView.position, cam.position);
        Run("wait 1.5");
        Assert.Equal(gc.activeMap.CinematicView.position, cam.position);
        Run(Again, "click UI/MenuUI StartGame", G + "StartSimulate 20", "trigger " + M + "ArrowLauncher " + D + "Hips", "wait 0.2", "trigger Arrow(Clone) " + M + "Bomb");
        // An arrow reaching the bomb also counts as an explosion, bringing the daily count for
        // this test to 4.
        Assert.Equal(4, Daily(DAILYGOAL.EXPLODETNT));
    }

    [Fact]
    public void ArrowsFireOncePerRoundAndPadThrowsBack()
    {
        // Neither a trigger before simulation nor the bomb entering the launcher fires anything.
        // Only the doll's hips during simulation release arrows.
        Run("click UI/MenuUI StartGame", "trigger " + M + "ArrowLauncher " + D + "Hips", G + "StartSimulate 20");
        Run("trigger " + M + "ArrowLauncher " + M + "Bomb", "wait 3");
        Assert.Equal(0, Arrows());
        Run("trigger " + M + "ArrowLauncher " + D + "Hips", "wait 3", "trigger " + M + "ArrowLauncher " + D + "Hips", "wait 3");
        // Fifteen arrows exist after two hip triggers on the same launcher within one round.
        Assert.Equal(15, Arrows());
        Run("trigger " + M + "ArrowRain " + D + "Head", "wait 0.1");
        Assert.Equal(6, Find(M + "ArrowRain").transform.childCount);
        Run(Again);
        // Leaving for the levels removes both the loose arrows and the rain's children.
        Assert.Equal(0, Arrows() + Find(M + "ArrowRain").transform.childCount);
        Play();
        Run("trigger " + M + "ArrowLauncher " + D + "Hips", "wait 0.1");
        Assert.Equal(1, Arrows());
        // An arrow hitting the bouncy pad sticks there: its position one second later is
        // unchanged.
        Run("trigger Arrow(Clone) " + M + "Bouncy");
        Vector3 stuck = Find("Arrow(Clone)").transform.position;
        Run("wait 1");
        Assert.Equal(stuck, Find("Arrow(Clone)").transform.position);
        Vector3 pad = Find(M + "Bouncy").transform.position;
        Run("collide " + D + "Head " + M + "Bouncy 3");
        // The head hits the pad at 3 while the root stays still. The positive dot product shows
        // the head alone being thrown away from the pad.
        Assert.Equal(Vector3.zero, V);
        Assert.True(Vector3.Dot(Find(D + "Head").GetComponent<Rigidbody>().velocity, Find(D + "Head").transform.position - pad) > 0);
    }
}
