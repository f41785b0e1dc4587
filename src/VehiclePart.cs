/*
 * A breakable vehicle piece whose joints take the vehicle's break limit. When a joint snaps, the
 * piece scores, counts toward goals, plays its break sound and may stop the vehicle.
 */
using System.Diagnostics;
using UnityEngine;

public class VehiclePart : GroundDetector
{
    public Vehicle vehicle;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Joint joint;
    public Joint Joint
    {
        get { return joint; }
        set { joint = value; }
    }
    public RandomAudio BreakAudio;
    public RandomAudio CrashAudio;

    public bool isStopCarAfterBreak;

    void Start()
    {
        var joints = GetComponents<Joint>();
        foreach (var item in joints) {
            item.breakForce = vehicle.PartBreakForce;
            item.breakTorque = vehicle.PartBreakForce;
        }
    }

    void OnJointBreak(float breakForce)
    {
        transform.parent = vehicle.transform;
        // Each 1e7 of force beyond 1.1e9 adds 2, plus a quarter of the mass. A force of 1.2e9 with
        // mass 4 gives 21, which scores 2100 points.
        var pointPower = Mathf.Clamp(breakForce/10000000 - 110, 0, float.MaxValue)*2+rigidbody.mass*0.25f;
		GameplayController.instance.AddGoal(1, GOALTYPE.VEHICLEPART);
		GameData.Instance.AddDailyGoal(DAILYGOAL.BREAKVEHICLE, 1);
		GameplayController.instance.AddScore(Mathf.RoundToInt(pointPower*100), SCORETYPE.VEHICLE, transform);
        BreakAudio.Play(pointPower);
        if (isStopCarAfterBreak) vehicle.Stop();
		GameplayController.instance.ShowGearParticle(transform.position);
    }
}
