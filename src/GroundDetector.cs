using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows whether its body, or any detector linked to it along the joints, touches the ground.
/// Only contacts are reported, never their end, so a contact counts for groundHold seconds.
/// </summary>
public class GroundDetector : MonoBehaviour
{
    const float groundHold = 0.2f;

    List<GroundDetector> links = new List<GroundDetector>();
    float lastGroundTime = float.NegativeInfinity;
    bool checking;

    public Rigidbody rigidbody
    {
        get { return GetComponent<Rigidbody>(); }
    }

    public bool IsGrounded
    {
        get
        {
            // The flag stops a loop of links from recursing forever.
            if (checking)
            {
                return false;
            }
            checking = true;
            bool grounded = Time.time - lastGroundTime < groundHold;
            foreach (GroundDetector gd in links)
            {
                if (!grounded && gd != null && gd.IsGrounded)
                {
                    grounded = true;
                }
            }
            checking = false;
            return grounded;
        }
    }

    public void AddGDLink(GroundDetector gd)
    {
        if (gd != this && !links.Contains(gd))
        {
            links.Add(gd);
        }
    }

    protected virtual void OnCollisionEnter(Collision c)
    {
        CheckGround(c);
    }

    protected virtual void OnCollisionStay(Collision c)
    {
        CheckGround(c);
    }

    protected bool CheckGround(Collision c)
    {
        if (c.gameObject.GetComponent<Ground>() == null && !c.gameObject.CompareTag("Ground"))
        {
            return false;
        }
        lastGroundTime = Time.time;
        return true;
    }
}
