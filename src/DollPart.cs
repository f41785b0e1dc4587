using UnityEngine;

/// <summary>
/// One bone of the ragdoll: hits damage it by their speed, and past breakLimit the bone breaks.
/// </summary>
public class DollPart : GroundDetector
{
    public Doll _holder;
    public Rigidbody _body;

    public int totalDamage;
    public int breakLimit = 300;
    public float minSpeed = 5f;
    public float holdBreakSpeed = 20f;

    protected override void OnCollisionEnter(Collision c)
    {
        bool ground = CheckGround(c);
        if (_holder == null || !_holder.damageEnabled)
        {
            return;
        }
        float speed = c.relativeVelocity.magnitude;
        if (speed < minSpeed)
        {
            return;
        }
        // A hard hit tears the doll off its vehicle.
        if (speed > holdBreakSpeed)
        {
            _holder.held = false;
        }
        if (ground)
        {
            _holder.InJuredByFalling = true;
        }
        DirectDamage(Mathf.RoundToInt(speed * 10));
    }

    public void DirectDamage(int amount)
    {
        GameplayController gc = GameplayController.instance;
        if (gc.gameplayState != GAMEPLAYSTATE.SIMULATING)
        {
            return;
        }
        gc.AddScore(amount, SCORETYPE.DAMAGE, transform);
        int before = totalDamage;
        totalDamage += amount;
        // The bone breaks only once, when the total first passes the limit.
        if (before > breakLimit || totalDamage <= breakLimit)
        {
            return;
        }
        gc.AddScore(1000, SCORETYPE.BREAK, transform);
        gc.AddGoal(1, GOALTYPE.BONE);
        GameData.Instance.AddDailyGoal(DAILYGOAL.BREAKBONE, 1);
        gc.ShowBloodParticle(transform.position);
        if (GameConfig.Instance.changeSpeed)
        {
            gc.SlowTime();
        }
    }

    void OnJointBreak(float breakForce)
    {
        // A force of 1e5 gives 1000; the score stays within 100..5000.
        int amount = Mathf.RoundToInt(Mathf.Clamp(breakForce / 100, 100, 5000));
        GameplayController.instance.AddScore(amount, SCORETYPE.TEAR, transform);
    }
}
