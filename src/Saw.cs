/*
 * Deals fixed damage to a DollPart that hits or enters the saw, found on the collider's object or
 * else on its rigidbody, and only while the game state is SIMULATING. Each cut also counts toward
 * the SAW goal and the HITSAW daily goal.
 */
using UnityEngine;

/// <summary>
/// Cuts any ragdoll part that hits it or enters it.
/// </summary>
public class Saw : MonoBehaviour
{
    public int damage = 150;

    void OnCollisionEnter(Collision c)
    {
        Cut(c.gameObject, c.rigidbody);
    }

    void OnTriggerEnter(Collider c)
    {
        Cut(c.gameObject, c.attachedRigidbody);
    }

    void Cut(GameObject go, Rigidbody body)
    {
        DollPart part = go.GetComponent<DollPart>();
        if (part == null && body != null)
        {
            part = body.GetComponent<DollPart>();
        }
        if (part == null || GameplayController.instance.gameplayState != GAMEPLAYSTATE.SIMULATING)
        {
            return;
        }
        part.DirectDamage(damage);
        GameplayController.instance.AddGoal(1, GOALTYPE.SAW);
        GameData.Instance.AddDailyGoal(DAILYGOAL.HITSAW, 1);
    }
}
