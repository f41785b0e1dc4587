/*
 * Drives one physics run from the menu through setup, simulation and a timed end screen, and
 * tracks goal progress and the offers of unowned items. Maps, dolls, vehicles and props are
 * instantiated from prefab arrays by matching their ID fields. StartGame respawns the actors;
 * OnActorChange then re-places them and reloads poses and the camera after every spawn or steer
 * change. Each assignment to gameplayState fires OnGameplayStateChange. AddScore and AddGoal
 * collect progress in GData.lastgoal during a run, and EndGame folds it into GData.goalProgress.
 * CheckGoal then advances or resets the persisted goal in GData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach this controller from Start onward.
    /// </summary>
    public static GameplayController instance;

    /// <summary>
    /// Prefab arrays are searched by each item's ID field, not by array position, so IDs need not
    /// match indices.
    /// </summary>
    public Doll[] DollPool;
    public Vehicle[] VehiclePool;
    public Map[] ListMap;
    public Prop[] ListProp;

    public GameData GData;
    GameConfig config;

    SimpleJSON.JSONArray PoseArray;
    int PoseIndex;

    private GAMEPLAYSTATE _gameplayState;

    [SerializeField]
    private GameObject dustParticle;
    [SerializeField]
    private GameObject blastParticle;
    [SerializeField]
    private GameObject gearParticle;
    [SerializeField]
    private GameObject bloodyDust;

    float[] restSteers = new float[3] { 0, -12, 12 };
    /// <summary>
    /// Yaw angles in degrees that NextSteer cycles through: straight, then 15, then -15.
    /// </summary>
    public int[] steers = new int[3] { 0, 15, -15 };

    public event Action<GAMEPLAYSTATE> OnGameplayStateChange;
    public event Action<int> OnChangeCamera;
    public event Action<Goal, float> OnGoalChange;
    public event Action<Goal> OnGoalComplete;

    public Doll activeDoll { get; set; }
    public Vehicle activeVehicle { get; set; }
    public Map activeMap { get; set; }
    /// <summary>
    /// The setter raises the event on every assignment, even when the value does not change.
    /// </summary>
    public GAMEPLAYSTATE gameplayState
    {
        get
        {
            return this._gameplayState;
        }
        set
        {
            this._gameplayState = value;
            if (this.OnGameplayStateChange != null)
            {
                this.OnGameplayStateChange(value);
            }
        }
    }

    public FollowPlayer followplayer;

    public MenuUI PreGameUI;
    public IngameUI GamingUI;
    public EndgameUI PostGameUI;

    public GameObject ObstaclesButton;

    public ConfirmShopUI ComfirmPanel;

    public GameObject ScoreData;
    public GameObject skyObject;

    public PlayerScore currentplayerscore;
    Goal currenGoal;

    public AudioSource bgMusic;
    public GameObject uis;

    public bool OnLevelMenu;

    public GameObject buttonDismount;

    bool isGameRecord;

    public ScoreUI scrUI;

    public GameObject ButtonClearProps;

    /// <summary>
    /// Index into steers; StartGame does not reset it, so the chosen steer angle carries over to
    /// the next run.
    /// </summary>
    int steerIndex = 0;

    public TweenRotation steerRot;

    /// <summary>
    /// Latches once the end countdown has started so EndMove cannot restart it; StartMove clears
    /// it.
    /// </summary>
    public bool isEndingMove;

    public SmallHud smallHudPrefab;
    public UIGrid gridHud;

    /// <summary>
    /// Listeners receive only the stored goalProgress here, without the current run's lastgoal.
    /// </summary>
    public Goal CurrentGoal
    {
        get
        {
            return currenGoal;
        }
        set
        {
            currenGoal = value;

            if (OnGoalChange != null)
            {
                OnGoalChange(currenGoal, GData.goalProgress);
            }
        }
    }
    /// <summary>
    /// i selects the screen: 0 is the menu, 1 is gameplay and 2 is the end screen. Any other value
    /// changes nothing.
    /// </summary>
    public void ShowUI(int i, bool isforcepreviewlevel = false)
    {
        switch (i)
        {
            //Menu Show
            case 0:
                isGameRecord = false;
                if (GameConfig.Instance.sound)
                {
                    bgMusic.Play();
                }
                OnLevelMenu = true;
                Time.timeScale = 1;
                if (isforcepreviewlevel)
                {
                    PreGameUI.ShowLevels();
                }
                else
                {
                    PreGameUI.HideLevels();
                }
                PreGameUI.Show();
                GamingUI.Hide();
                PostGameUI.Hide();
                ScoreData.SetActive(false);
                // Passing true rebuilds the actors through StartGame without the ShowUI(1) call
                // that the default would make.
                ResetSimulate(true);
                followplayer.Inspect(true);
                StopRecordGame();
                break;
            //GamePlay Show
            case 1:
                isGameRecord = false;
                bgMusic.Stop();
                OnLevelMenu = false;
                Time.timeScale = 1;
                PreGameUI.Hide();
                GamingUI.Show();
                PostGameUI.Hide();
                ScoreData.SetActive(true);
                GamingUI.ShowGoalIngame();
                followplayer.onMenuInspecting = false;
                followplayer.Inspect(false);
                // Leaving the map overview camera here puts the view back on the stickman before
                // play.
                if (followplayer.CameraType == CAMERAFOLLOWTYPE.MAPOVERVIEW)
                {
                    SetCamera(0);
                }
                StartRecordGame();
                break;
            //EndGame Show
            case 2:
                isGameRecord = false;
                bgMusic.Stop();
                OnLevelMenu = false;
                Time.timeScale = 1;
                PreGameUI.Hide();
                GamingUI.Hide();
                PostGameUI.Show(currentplayerscore, CurrentGoal, GData.goalProgress);
                ScoreData.SetActive(true);
                followplayer.Inspect(false);
                break;
        }
    }
    /// <summary>
    /// Every frame-rate-dependent timing is capped at a target of 60 frames per second.
    /// </summary>
    void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
    }
    // Use this for initialization
    void Start()
    {
        // GData, config and currentplayerscore must exist before SpawnMap, which reads all three.
        // SetCamera(0) needs the doll that ShowUI(0) spawns through StartGame.
        GData = GameData.Instance;
        config = GameConfig.Instance;
        currentplayerscore = new PlayerScore();
        skyObject.SetActive(true);
        SpawnMap();
        ShowUI(0);
        SetCamera(0);
        config.MODEL_CURRENT_POSE = 0;
    }
    // Update is called once per frame
    void Update()
    {
        // B toggles the whole UI root; EndGame forces it visible again.
        if (Input.GetKeyDown(KeyCode.B))
        {
            if (uis.activeSelf)
            {
                uis.SetActive(false);
            }
            else
            {
                uis.SetActive(true);
            }
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            // Eject is only reachable from the keyboard while the simulation runs, so a doll
            // exists at that point.
            if (gameplayState == GAMEPLAYSTATE.SIMULATING)
            {
                activeDoll.Eject();
            }
        }
    }



    /// <summary>
    /// Replaces the map instance with the prefab whose MapID equals config.MODEL_CURRENT_MAP. Every
    /// later line assumes that a match exists.
    /// </summary>
    public void SpawnMap()
    {
        if (activeMap!=null&&activeMap.gameObject!=null)
        {
            Destroy(activeMap.gameObject);
        }
        activeMap = GetMap();
        activeMap.transform.position = Vector3.zero;
        activeMap.transform.localScale = Vector3.one;
        activeMap.followPlayer = followplayer;
        currentplayerscore.Reset();
        // The obstacles button is shown only when the map has obstacle slots.
        if (activeMap.Obstacles.Length==0)
        {
            ObstaclesButton.SetActive(false);
        }
        else
        {
            ObstaclesButton.SetActive(true);
        }
        // The overview camera position comes from the first child of the map's OverviewAnchor, so
        // that anchor needs at least one child.
        followplayer.SetMapOverviewPosition(activeMap.OverviewAnchor.GetChild(0).localPosition);
        followplayer.additionalAnchor = activeMap.CinematicView;
        CurrentGoal = CreateGoal(GData.goalid, GData.progressstep, GData.instantGoal == 1, 3);
        followplayer.ResetCamera();

        scrUI.ChangeBest(GData.getMapBest(activeMap.MapID));
    }

    /// <summary>
    /// Order matters: time is restored and coroutines stop first, so a pending end countdown cannot
    /// end the new run. The actors are rebuilt next, and READY is set last so listeners see the new
    /// doll and vehicle.
    /// </summary>
    void StartGame()
    {
        NormalTime();
        StartMove();
        activeMap.ResetMap();
        ResetActor();
        currentplayerscore.Reset();
        SpawnDoll(config.MODEL_CURRENT_BODY);
        if (config.MODEL_CURRENT_VEHICLE != 0)
        {
            // A vehicle value of 0 means the doll starts on foot.
            SpawnVehicle(config.MODEL_CURRENT_VEHICLE);
        }
        // Re-applies the stored steer angle; it is needed even without a vehicle, because
        // SpawnVehicle is the other path that calls it.
        setSteer();
        GData.lastgoal = 0;
        if (isGameRecord)
        {
            StartRecordGame();
        }
        // AddScore ignores score until StartSimulate moves the state on from here.
        gameplayState = GAMEPLAYSTATE.READY;

    }
    /// <summary>
    /// Clearing the references after Destroy stops the spawn methods from destroying the same
    /// objects again.
    /// </summary>
    void ResetActor()
    {
        if (activeDoll != null && activeDoll.gameObject != null)
        {
            Destroy(activeDoll.gameObject);
        }
        if (activeVehicle != null && activeVehicle.gameObject != null)
        {
            Destroy(activeVehicle.gameObject);
        }
        activeDoll = null;
        activeVehicle = null;

    }
    /// <summary>
    /// If no DollPool entry has this DollID, GetDoll returns null and the position line throws.
    /// </summary>
    public void SpawnDoll(int type)
    {
        if (activeDoll != null && activeDoll.gameObject != null)
        {
            Destroy(activeDoll.gameObject);
        }
        activeDoll = GetDoll(type);
        activeDoll.transform.position = Vector3.zero;
        OnActorChange();
    }
   
    public void SpawnVehicle(int index)
    {
        // Pose packs belong to a vehicle ID (see LoadPosePack), so switching vehicles sets the
        // pose index back to 0 to keep it in range.
        if (config.MODEL_CURRENT_VEHICLE != index)
        {
            Debug.Log("reset pose to 0");
            config.MODEL_CURRENT_POSE = 0;
        }
        config.MODEL_CURRENT_VEHICLE = index;
        if (activeVehicle != null && activeVehicle.gameObject != null)
        {
            Destroy(activeVehicle.gameObject);
        }
        // With no matching VehicleID, activeVehicle stays null and the doll is placed at the
        // on-foot spawn.
        activeVehicle = GetVehicle(index);
        if (activeVehicle != null)
        {
            activeVehicle.transform.position = Vector3.zero;
            activeVehicle.transform.localScale = Vector3.one;
        }
        setSteer();
        OnActorChange();
    }
    /// <summary>
    /// Moves the actors to the map's vehicle spawn or on-foot spawn, links the doll to its vehicle
    /// and reloads the pose pack. The camera is reapplied because SetCamera follows transforms of
    /// the current doll. activeDoll must not be null.
    /// </summary>
    public void OnActorChange()
    {
        if (activeVehicle != null)
        {

            activeVehicle.transform.position = activeMap.VehicleSpawn.position;
            activeDoll.transform.position = activeMap.VehicleSpawn.position;
        }
        else
        {
            activeDoll.transform.position = activeMap.NonVehicleSpawn.position;
        }
        activeDoll.DrivingVehicle = activeVehicle;
        InitDoll();
        SetCamera((int)followplayer.CameraType);
    }
    /// <summary>
    /// Returns a new instance of the first matching prefab, or null when none matches.
    /// </summary>
    public Doll GetDoll(int index)
    {
        foreach (Doll item in DollPool)
        {
            if (item.DollID == index)
            {
                return Instantiate(item);
            }
        }
        return null;
    }
    public Vehicle GetVehicle(int index)
    {
        foreach (Vehicle item in VehiclePool)
        {
            if (item.VehicleID == index)
            {
                return Instantiate(item);
            }
        }
        return null;
    }
    public Map GetMap()
    {
        foreach (Map item in ListMap)
        {
            if (item.MapID == config.MODEL_CURRENT_MAP)
            {
                return Instantiate(item);
            }
        }
        return null;
    }

    /// <summary>
    /// Poses come from the active vehicle's ID; with no vehicle, pose set 0 is used.
    /// </summary>
    void LoadPosePack()
    {
        if (activeVehicle != null)
        {
            PoseArray = GData.GetPoseData(activeVehicle.VehicleID);
        }
        else
        {
            PoseArray = GData.GetPoseData(0);
        }
    }
    void InitDoll()
    {
        LoadPosePack();
        activeDoll.LoadPose();
    }
    /// <summary>
    /// Returns null when the pack is empty or the index is out of range; for example, with 3 poses
    /// an index of 3 gives null.
    /// </summary>
    public JSONNode GetCurrentPose()
    {
        if (PoseArray.Count == 0)
        {
            return null;
        }
        if ((config.MODEL_CURRENT_POSE < 0 || config.MODEL_CURRENT_POSE >= PoseArray.Count))
        {
            return null;
        }
        return PoseArray[config.MODEL_CURRENT_POSE];
    }
    public void NextPose()
    {
        activeDoll.NextPose();
    }
    /// <summary>
    /// Steps through the follow cameras 0, 1, 2 and back to 0; the map overview is not part of the
    /// cycle.
    /// </summary>
    public void NextCamera()
    {
        int camtype = (int)followplayer.CameraType;
        camtype++;
        if (camtype > 2) camtype = 0;
        SetCamera(camtype);
    }

    public void ClearProps()
    {
        foreach (var item in activeMap.Obstacles)
        {
            item.RemoveCurrentProp();
        }
    }
    /// <summary>
    /// 0 follows the doll's root rigidbody, 1 uses the doll's first-person anchor and 2 uses the
    /// map's cinematic view.
    /// </summary>
    public void SetCamera(int i)
    {
        switch (i)
        {
            case 0:
                followplayer.ChangeCameraType(CAMERAFOLLOWTYPE.STICKMAN, activeDoll.rootRigid.transform, true, true);
                break;
            case 1:
                followplayer.ChangeCameraType(CAMERAFOLLOWTYPE.FIRSTPERSON, activeDoll.FirstPersonView, true, false);
                break;
            case 2:
                followplayer.ChangeCameraType(CAMERAFOLLOWTYPE.CINEMATIC, activeDoll.rootRigid.transform, false, false, activeMap.CinematicView);
                break;
        }
        // The event fires for every i, including values that did not change the camera.
        if (OnChangeCamera != null)
        {
            OnChangeCamera(i);
        }
    }
    /// <summary>
    /// Guarded because assigning the state again would fire OnGameplayStateChange a second time.
    /// </summary>
    public void ShowObstacles()
    {
        if (gameplayState == GAMEPLAYSTATE.OBSTACLE)
        {
            return;
        }
        gameplayState = GAMEPLAYSTATE.OBSTACLE;
    }
    public void HideObstacles()
    {
        gameplayState = GAMEPLAYSTATE.READY;
    }
    /// <summary>
    /// The clear-props button is visible exactly when the obstacles are shown.
    /// </summary>
    public void propShow(bool show)
    {
        if (show)
        {
            activeMap.ShowObstacles();
        }
        else
        {
            activeMap.HideObstacles();
        }
        ButtonClearProps.SetActive(show);
    }
    public void ShowMapOverview()
    {
        followplayer.ChangeCameraType(CAMERAFOLLOWTYPE.MAPOVERVIEW, activeMap.llInspectView.center, false, true);
        gameplayState = GAMEPLAYSTATE.OVERVIEW;

    }
    public void HideMapOverview()
    {
        gameplayState = GAMEPLAYSTATE.READY;
        followplayer.ResumeReadyCamera();
    }
    public void StartSteer()
    {
        gameplayState = GAMEPLAYSTATE.STEERING;

    }
    /// <summary>
    /// localEulerAngles.y lies in [0, 360), so values above 180 are shifted to a signed angle. For
    /// example, 350 + 5 = 355 becomes -5.
    /// </summary>
    public void SteerChange(float _delta)
    {
        float newangle = activeDoll.transform.localEulerAngles.y + _delta;
        if (newangle > 180)
        {
            newangle = newangle - 360;
        }
        // A turn is applied only with a vehicle and within ±60 degrees; a current 50 plus 15 gives
        // 65, and that change is dropped.
        if ((Mathf.Abs(newangle) < 60) && activeVehicle != null)
        {
            activeDoll.transform.localEulerAngles = new Vector3(0, newangle, 0);
            activeVehicle.transform.localEulerAngles = new Vector3(0, newangle, 0);
            OnActorChange();
        }
    }

    /// <summary>
    /// Cycles steerIndex through steers, wrapping to 0 after the last entry.
    /// </summary>
    public void NextSteer()
    {
        steerIndex++;
        if (steerIndex >= steers.Length)
        {
            steerIndex = 0;
        }
        setSteer();
    }
    /// <summary>
    /// Sets the doll and vehicle yaw to the stored steer angle; OnActorChange then re-places them
    /// without touching rotation.
    /// </summary>
    void setSteer()
    {
        activeDoll.transform.localEulerAngles = new Vector3(0, steers[steerIndex], 0);
        if (activeVehicle != null)
        {
            activeVehicle.transform.localEulerAngles = new Vector3(0, steers[steerIndex], 0);
        }
        OnActorChange();
    }
    /// <summary>
    /// Puts the steering tween at the vehicle's steerPos offset from the doll, or 1 up and 1
    /// forward on foot, then replays the tween from its start.
    /// </summary>
    public void StartTweenSteer()
    {
        if (activeVehicle != null)
        {
            steerRot.transform.position = activeDoll.transform.position + activeVehicle.steerPos;
        }
        else
        {
            steerRot.transform.position = activeDoll.transform.position + new Vector3(0, 1, 1);
        }
        SetCamera(0);
        // Tilts the follow camera 45 degrees down after switching it to the stickman view.
        followplayer.transform.eulerAngles = new Vector3(45, 0, 0);
        steerRot.gameObject.SetActive(true);
        steerRot.ResetToBeginning();
        steerRot.PlayForward();
    }
    public void EndTweenSteer()
    {
        steerRot.gameObject.SetActive(false);
        // The tween's world yaw becomes the local yaw of the doll and the vehicle.
        activeDoll.transform.localEulerAngles = new Vector3(0, steerRot.transform.eulerAngles.y, 0);
        if (activeVehicle != null)
        {
            activeVehicle.transform.localEulerAngles = new Vector3(0, steerRot.transform.eulerAngles.y, 0);
        }
        OnActorChange();
    }

    public void EndSteer()
    {
        gameplayState = GAMEPLAYSTATE.READY;


    }
    /// <summary>
    /// The clone is placed at the parent's position with no rotation and is not parented to it.
    /// </summary>
    public Prop GetProp(int index, Transform parent)
    {
        if (index < 0 || index >= ListProp.Length)
        {
            return null;
        }
        foreach (Prop item in ListProp)
        {
            if (item.PropID == index)
            {
                return Instantiate(item, parent.position, Quaternion.identity);
            }
        }
        return null;
    }

    /// <summary>
    /// With a vehicle, the doll's kinematic parts are released and damage turns on 0.25 seconds
    /// later, while the launch force goes to the vehicle. On foot the force goes to the doll.
    /// </summary>
    public void StartSimulate(float startforce)
    {
        if (activeVehicle != null)
        {
            activeDoll.RemoveKinematicPart();
            activeDoll.CheckHolder();
            activeDoll.Invoke("EnableDamage", 0.25f);
            activeVehicle.StartSimulate(startforce);
        }
        else
        {
            activeDoll.StartSimulate(startforce);
        }
        // Ground-detector links are rebuilt for the whole scene at every launch.
        InitGDLink();
        // Bombs stay kinematic until launch, so they only react to physics during the run.
        var bombs = FindObjectsOfType<Bomb>();
        foreach (var bomb in bombs)
        {
            bomb.GetComponent<Rigidbody>().isKinematic = false;
        }

        // Set last: AddScore only counts points once this state is active.
        gameplayState = GAMEPLAYSTATE.SIMULATING;

    }
    /// <summary>
    /// A call with no arguments binds to this overload, not to the bool one with its default, so it
    /// restarts the run without changing the UI.
    /// </summary>
    public void ResetSimulate()
    {
        StartGame();
    }
    public void ResetSimulate(bool backtomenu = false)
    {
        StartGame();
        if (!backtomenu)
        {
            ShowUI(1);
        }

    }
    public void Eject()
    {
        if (activeDoll == null)
        {
            return;
        }
        activeDoll.Eject();
    }
    public void Vibrate()
    {
        if (GameConfig.Instance.vibrate)
        {
            Handheld.Vibrate();
        }
    }
    /// <summary>
    /// Starts the countdown that ends the run, at most once until StartMove runs.
    /// </summary>
    public void EndMove()
    {
        if (!isEndingMove)
        {
            StopCoroutine("CountEndGame");
            StartCoroutine(CountEndGame());
            isEndingMove = true;
        }
    }
    public void StartMove()
    {
        isEndingMove = false;
        buttonDismount.SetActive(true);
        GamingUI.ShowCount(string.Empty);
        // Stops every coroutine on this component, including a running CountEndGame.
        StopAllCoroutines();
    }
    /// <summary>
    /// Runs about 4 seconds of scaled time: 1 second, then 3, 2 and 1 at 1 second each. SlowTime
    /// stretches it in real time.
    /// </summary>
    IEnumerator CountEndGame()
    {
        yield return new WaitForSeconds(1f);
        buttonDismount.SetActive(false);
        GamingUI.ShowCount("3");
        yield return new WaitForSeconds(1f);
        GamingUI.ShowCount("2");
        yield return new WaitForSeconds(1f);
        GamingUI.ShowCount("1");
        yield return new WaitForSeconds(1f);
        GamingUI.ShowCount(string.Empty);
        EndGame(activeDoll.rootRigid.transform.position);
        buttonDismount.SetActive(true);
    }
    /// <summary>
    /// lastgoal holds this run's progress only; it is folded into goalProgress here, after the
    /// distance for a VELOCITY goal has been added. StartGame zeroes lastgoal again for the next run.
    /// </summary>
    public void EndGame(Vector3 endPosition)
    {
        // The UI root is shown again in case the B key hid it during the run.
        uis.SetActive(true);
        AddGoal(activeDoll.distanceTraveled, GOALTYPE.VELOCITY);
        GData.goalProgress += GData.lastgoal;
        gameplayState = GAMEPLAYSTATE.ENDGAME;
    }
    /// <summary>
    /// CheckGoal changes GData, so this call is not read-only.
    /// </summary>
    public bool CheckGoalStatus()
    {
        return CheckGoal(GData.goalProgress, currenGoal);
    }
    /// <summary>
    /// Builds the goal from the IDs that CheckGoal has just advanced and clears this run's
    /// progress.
    /// </summary>
    public void LoadNewGoalData()
    {
        CurrentGoal = CreateGoal(GData.goalid, GData.progressstep, GData.instantGoal == 1, 0);
        GData.lastgoal = 0;
    }
    /// <summary>
    /// Each GroundDetector is linked to the detector on the body its character, hinge or fixed
    /// joint connects to.
    /// </summary>
    void InitGDLink()
    {
        GroundDetector[] grndDet = FindObjectsOfType<GroundDetector>();
        foreach (var gd in grndDet)
        {
            CharacterJoint joint = gd.GetComponent<CharacterJoint>();
            if (joint != null && joint.connectedBody != null)
            {
                GroundDetector parentGD = joint.connectedBody.GetComponent<GroundDetector>();
                if (parentGD != null)
                {
                    parentGD.AddGDLink(gd);
                }
            }

            HingeJoint hinge = gd.GetComponent<HingeJoint>();
            if (hinge != null && hinge.connectedBody != null)
            {
                GroundDetector parentGD = hinge.connectedBody.GetComponent<GroundDetector>();
                if (parentGD != null)
                {
                    parentGD.AddGDLink(gd);
                }
            }

            FixedJoint fixjoint = gd.GetComponent<FixedJoint>();
            if (fixjoint != null && fixjoint.connectedBody != null)
            {
                GroundDetector parentGD = fixjoint.connectedBody.GetComponent<GroundDetector>();
                if (parentGD != null)
                {
                    // For fixed joints the link goes to the connected detector only when both
                    // share a transform parent; otherwise the connected detector is added as a
                    // link on this one.
                    if (gd.transform.parent == parentGD.transform.parent)
                    {
                        parentGD.AddGDLink(gd);
                    }
                    else
                    {
                        gd.AddGDLink(parentGD);
                    }
                }
            }
        }
    }
    /// <summary>
    /// The goal type comes straight from the byte ID cast to GOALTYPE.
    /// </summary>
    public Goal CreateGoal(byte goalid, int rewardMultiplier, bool instant, float _delay)
    {
        Debug.Log("Current Goal: " + ((GOALTYPE)goalid));
        return new Goal((GOALTYPE)goalid, rewardMultiplier, instant);
    }
    /// <summary>
    /// Progress counts only when the type matches the active goal, so AddScore can call this for
    /// several types and at most one of them takes effect. Listeners get the running total
    /// goalProgress + lastgoal, not the amount added.
    /// </summary>
    public void AddGoal(float _add, GOALTYPE type)
    {
        if (type == currenGoal._type)
        {
            GData.lastgoal += _add;

            if (OnGoalChange != null)
            {
                OnGoalChange(currenGoal,GData.goalProgress + GData.lastgoal);
            }
        }
    }
    /// <summary>
    /// On completion the goal id climbs 1..12; after 12 the progress step increases and the id
    /// wraps to 1, so 12 -&gt; 1 with progressstep + 1. Goal 7 always resets on failure, other
    /// goals get a random 0 or 1 for instantGoal. goalProgress returns to 0 on success, and also
    /// on failure when instantGoal is 1, so accumulated progress is lost for that goal.
    /// </summary>
    bool CheckGoal(float current, Goal _goal)
    {
        // Completion is judged on the stored progress that is passed in.
        if (_goal.CheckForComplete(current))
        {
            if (GData.goalid < 12)
            {
                GData.goalid++;

            }
            else
            {
                GData.progressstep++;
                GData.goalid = 1;
            }
            if (GData.goalid == 7)
            {
                GData.instantGoal = 1;
            }
            else
            {
                GData.instantGoal = (byte)UnityEngine.Random.Range(0, 2);
            }
            GData.goalProgress = 0;
            return true;
        }
        else
        {
            if (GData.instantGoal == 1)
            {
                GData.goalProgress = 0;
            }
            return false;
        }
    }
    void FreezeTime()
    {
        Time.timeScale = 0;
    }
    public void SlowTime()
    {
        Time.timeScale = 0.5f;
        CancelInvoke("NormalTime");
        Invoke("NormalTime", 0.8f);
    }
    void NormalTime()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// Outside the SIMULATING state, score, HUD and goals are all left unchanged.
    /// </summary>
    public void AddScore(int _score, SCORETYPE type, Transform t)
    {
        if (gameplayState != GAMEPLAYSTATE.SIMULATING)
        {
            return;
        }
        currentplayerscore.AddScore(_score, type);
        ShowHud(type);

        // SCORE goals always get the points. WITHOUTVEHICLE goals get them only on foot, and ALIVE
        // goals only while the doll's InJuredByFalling flag is set.
        AddGoal(_score, GOALTYPE.SCORE);
        if (activeVehicle == null)
        {
            AddGoal(_score, GOALTYPE.WITHOUTVEHICLE);
        }
        if (activeDoll.InJuredByFalling)
        {
            AddGoal(_score, GOALTYPE.ALIVE);
        }
    }
    /// <summary>
    /// Each score event adds a HUD entry under the grid.
    /// </summary>
    public void ShowHud(SCORETYPE type)
    {
        SmallHud hud = Instantiate(smallHudPrefab, gridHud.transform);
        hud.Set(type);
        // With more than one entry, the newest is moved to the front and the grid is laid out
        // again.
        if (gridHud.transform.childCount > 1)
        {
            hud.transform.SetAsFirstSibling();
            gridHud.Reposition();
        }
    }
    /// <summary>
    /// Each particle effect is skipped when particle effects are off; otherwise it is destroyed
    /// after a fixed lifetime (3, 3, 1 and 2.5 seconds).
    /// </summary>
    public void ShowBloodParticle(Vector3 _position)
    {
        if (!config.isParticleEffect)
        {
            return;
        }
        GameObject particle = Instantiate(bloodyDust, _position, Quaternion.identity);
        Destroy(particle, 3);
    }
    public void ShowDustParticle(Vector3 _position)
    {
        if (!config.isParticleEffect)
        {
            return;
        }
        GameObject particle = Instantiate(dustParticle, _position, Quaternion.identity);
        Destroy(particle, 3);
    }
    public void ShowGearParticle(Vector3 _position)
    {
        if (!config.isParticleEffect)
        {
            return;
        }
        GameObject particle = Instantiate(gearParticle, _position, Quaternion.identity);
        Destroy(particle, 1);
    }
    public void ShowBlastParticle(Vector3 _position)
    {
        if (!config.isParticleEffect)
        {
            return;
        }
        GameObject particle = Instantiate(blastParticle, _position, Quaternion.identity);
        Destroy(particle, 2.5f);
    }
    //Shop function
    public int GetMapNotOwned()
    {
        // Collects free (purchasetype 0) maps that are not owned, plus the owned map IDs.
        List<int> list = new List<int>();
        List<int> ownedlist = new List<int>();
        foreach (var map in ListMap)
        {
            int purchaseType = GData.ListMap[map.MapID]["purchasetype"].AsInt;
            if (!GData.checkHasMap(map.MapID) && purchaseType == 0)
            {
                list.Add(map.MapID);
            }
            else if (GData.checkHasMap(map.MapID))
            {
                ownedlist.Add(map.MapID);
            }
        }
        // GetMaxInt starts from 0, so with nothing owned the highest ID counts as 0.
        int max = GetMaxInt(ownedlist);
        if (list.Count != 0)
        {
            foreach (var item in list)
            {
                // The first unowned map 1 or 2 IDs above the highest owned one is chosen. With
                // owned {0, 1, 3} and candidates {2, 5, 6}: 2 - 3 = -1 is skipped and 5 - 3 = 2
                // returns 5.
                int val = item - max;
                if (val > 0 && val <= 2)
                {
                    return item;
                }
            }
            // Without a candidate near the top ID, a random unowned free map is chosen.
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
        {
            // -1 means that no free unowned map remains.
            return -1;
        }
    }
    /// <summary>
    /// Same rule as the map offer, using the owned body list for the max. Ownership here goes
    /// through checkHasDoll.
    /// </summary>
    public int GetDollNotOwned()
    {
        // Only characters with purchasetype 0 that are not owned are candidates.
        List<int> list = new List<int>();
        foreach (var doll in DollPool)
        {
            int purchaseType = GData.ListCharacter[doll.DollID]["purchasetype"].AsInt;
            if (!GData.checkHasDoll(doll.DollID) && purchaseType == 0)
            {
                list.Add(doll.DollID);
            }
        }
        int max = GetMaxInt(GData.unlockCharacter);
        if (list.Count != 0)
        {
            foreach (var bd in list)
            {
                int val = bd - max;
                if (val > 0 && val <= 2)
                {
                    return bd;
                }
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Offers vehicles by the same rule, with the unlockVehicle list giving the highest owned ID.
    /// </summary>
    public int GetVehicleNotOwned()
    {
        List<int> list = new List<int>();
        foreach (var vehi in VehiclePool)
        {
            int purchaseType = GData.ListVehicle[vehi.VehicleID]["purchasetype"].AsInt;
            if (!GData.checkHasVehicle(vehi.VehicleID) && purchaseType == 0)
            {
                list.Add(vehi.VehicleID);
            }
        }
        int max = GetMaxInt(GData.unlockVehicle);
        if (list.Count != 0)
        {
            foreach (var vh in list)
            {
                int val = vh - max;
                if (val > 0 && val <= 2)
                {
                    return vh;
                }
            }
            return list[UnityEngine.Random.Range(0, list.Count)];
        }
        else
        {
            return -1;
        }
    }
    /// <summary>
    /// Returns the largest value, but never less than 0; an empty list gives 0.
    /// </summary>
    int GetMaxInt(List<int> list)
    {
        int max = 0;
        foreach (var it in list)
        {
            if (it > max)
            {
                max = it;
            }
        }
        return max;
    }
    public void ShopInspect(bool type)
    {
        followplayer.Inspect(type);
    }
    /// <summary>
    /// Recording starts only when it is supported and not already running, so repeated calls do
    /// nothing; the log line always prints.
    /// </summary>
    public void StartRecordGame()
    {
        if (Everyplay.IsSupported() && !Everyplay.IsRecording())
        {
            Everyplay.StartRecording();
        }
        Debug.Log("start record");
    }
    /// <summary>
    /// Stops only a recording that is running.
    /// </summary>
    public void StopRecordGame()
    {
        if (Everyplay.IsSupported() && Everyplay.IsRecording())
        {
            Everyplay.StopRecording();
        }
        Debug.Log("stop record");
    }
    /// <summary>
    /// Plays back the last recording when recording is supported.
    /// </summary>
    public void ReplayPrevious()
    {
        if (Everyplay.IsSupported())
        {
            Everyplay.PlayLastRecording();
        }
    }
    public void SaveReplayToDevice()
    {
    }
}
