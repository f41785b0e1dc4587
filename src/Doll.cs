/*
 * Controls the ragdoll built by Scene.Doll, whose rootRigid is the hips. StartSimulate frees every
 * part's body, turns on damage for DollPart, and gives all parts one velocity and a spin.
 * FixedUpdate acts only while this is the controller's active doll and the state is SIMULATING.
 * During that time it measures distance from the first simulated position, air time and flips,
 * reports them to GameplayController and GameData, and calls EndMove once when no part moves
 * faster than 0.2 and the doll isn't held. The pose methods read pose JSON from
 * GameplayController, using GameConfig's index.
 */
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The ragdoll. While simulating it tracks distance, air time and flips, and calls EndMove once
/// every part has come to rest. On a vehicle it is held to the chassis until ejected or hit hard.
/// </summary>
public class Doll : MonoBehaviour
{
    public int DollID;
    public DollPart[] ListPart;
    public Rigidbody rootRigid;
    public Transform FirstPersonView;
    public Transform aim;
    public Vehicle DrivingVehicle;
    public float distanceTraveled;
    public bool InJuredByFalling;

    internal bool damageEnabled;
    /// <summary>
    /// Set by CheckHolder, and cleared by Eject, by a hard hit in DollPart, or when the vehicle is
    /// gone.
    /// </summary>
    internal bool held;

    /// <summary>
    /// started and resting are set once and never reset here, so the start point and the EndMove
    /// call happen once per doll.
    /// </summary>
    bool started;
    bool resting;
    Vector3 startPos;
    float airTime;
    float flipAngle;

    Rigidbody Chassis
    {
        // The chassis is the vehicle's first part.
        get { return DrivingVehicle.ListVehiclePart[0].rigidbody; }
    }

    /// <summary>
    /// Pose entries are local Euler angles keyed by part name; a null pose leaves the parts.
    /// </summary>
    public void LoadPose()
    {
        JSONNode pose = GameplayController.instance.GetCurrentPose();
        if (pose == null)
        {
            return;
        }
        foreach (DollPart part in ListPart)
        {
            // A pose looks like {"Head":[0,90,0]}; entries with fewer than three numbers are
            // skipped.
            JSONNode e = pose[part.name];
            if (e != null && e.Count >= 3)
            {
                part.transform.localEulerAngles = new Vector3(e[0].AsFloat, e[1].AsFloat, e[2].AsFloat);
            }
        }
    }

    public void NextPose()
    {
        JSONArray poses = GameData.Instance.GetPoseData(DrivingVehicle != null ? DrivingVehicle.VehicleID : 0);
        GameConfig config = GameConfig.Instance;
        // The index wraps to 0 past the last pose, or when there is no pose data: with 3 poses,
        // index 2 goes to 3 and then to 0.
        config.MODEL_CURRENT_POSE++;
        if (poses == null || config.MODEL_CURRENT_POSE >= poses.Count)
        {
            config.MODEL_CURRENT_POSE = 0;
        }
        LoadPose();
    }

    public void RemoveKinematicPart()
    {
        foreach (DollPart part in ListPart)
        {
            part._body.isKinematic = false;
        }
    }

    public void CheckHolder()
    {
        held = DrivingVehicle != null;
    }

    public void EnableDamage()
    {
        damageEnabled = true;
    }

    public void StartSimulate(float force)
    {
        RemoveKinematicPart();
        EnableDamage();
        // With force 10, every part gets forward*10 + up*5, so the doll leaves as one piece.
        SetVelocity(transform.forward * force + Vector3.up * force * 0.5f);
        // A pitch spin on the hips, so a long enough flight makes flips.
        rootRigid.angularVelocity = rootRigid.transform.right * force * 0.1f;
    }

    public void Eject()
    {
        if (!held)
        {
            return;
        }
        held = false;
        // The doll leaves at the chassis's velocity plus 10 along forward and 10 up.
        SetVelocity(Chassis.velocity + (transform.forward + Vector3.up) * 10);
    }

    void SetVelocity(Vector3 v)
    {
        foreach (DollPart part in ListPart)
        {
            part._body.velocity = v;
        }
    }

    void FixedUpdate()
    {
        GameplayController gc = GameplayController.instance;
        if (gc == null || gc.activeDoll != this || gc.gameplayState != GAMEPLAYSTATE.SIMULATING)
        {
            return;
        }
        float dt = Time.deltaTime;
        if (held && DrivingVehicle == null)
        {
            held = false;
        }
        if (held)
        {
            // While held, all parts copy the chassis's velocity every step.
            SetVelocity(Chassis.velocity);
        }

        Vector3 pos = rootRigid.transform.position;
        if (!started)
        {
            started = true;
            // Distance is measured in a straight line from the hips' position at the first
            // simulated step.
            startPos = pos;
        }
        float distance = (pos - startPos).magnitude;
        // Only growth is reported: going from 3.0 to 3.4 adds 0.4. The stored value also follows
        // any shrink, so coming back and going out again counts again.
        if (distance > distanceTraveled)
        {
            gc.AddGoal(distance - distanceTraveled, GOALTYPE.METER);
        }
        distanceTraveled = distance;

        // Grounded if the chassis of a held doll is on the ground, or if any part is.
        bool grounded = held && DrivingVehicle.ListVehiclePart[0].IsGrounded;
        bool moving = false;
        foreach (DollPart part in ListPart)
        {
            grounded |= part.IsGrounded;
            moving |= part._body.velocity.magnitude > 0.2f;
        }
        // Air time runs only while the doll is off the ground and moving. Each full second scores
        // 100 and the remainder is kept, so 1.05 leaves 0.05.
        airTime = grounded || !moving ? 0 : airTime + dt;
        if (airTime >= 1)
        {
            airTime -= 1;
            gc.AddScore(100, SCORETYPE.AIR, rootRigid.transform);
            gc.AddGoal(1, GOALTYPE.AIR);
            GameData.Instance.AddDailyGoal(DAILYGOAL.HOLDAIR, 1);
        }

        // Turn about the hips' right axis, in degrees; angularVelocity is in radians per second.
        flipAngle += Vector3.Dot(rootRigid.angularVelocity, rootRigid.transform.right) * dt * 57.29578f;
        // Each full turn, in either direction, scores once: 370 leaves 10 and -365 leaves -5.
        if (Mathf.Abs(flipAngle) >= 360)
        {
            flipAngle -= Mathf.Sign(flipAngle) * 360;
            gc.AddScore(500, SCORETYPE.FLIP, rootRigid.transform);
            gc.AddGoal(1, GOALTYPE.FLIP);
            GameData.Instance.AddDailyGoal(DAILYGOAL.MAKEFLIP, 1);
        }

        if (!held && !moving && !resting)
        {
            resting = true;
            gc.EndMove();
        }
    }
}
