/*
 * Spawns dust where fast vehicle or doll parts touch this ground. It fires on first contact, and
 * at most every 0.15 s while contact lasts.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
	private float th;

	private float vMin = 40f;

	private float thMax = 0.15f;

	private void OnCollisionEnter(Collision c)
	{
		ShowDust(c.contacts[0].point, c);
	}

	private void OnCollisionStay(Collision c)
	{
		// The timer is shared by all touching bodies, so the throttle applies to the ground as a
		// whole.
		th += Time.deltaTime;
		if (th > thMax)
		{
			th = 0f;
			ShowDust(c.contacts[0].point, c);
		}
	}

	public void ShowDust(Vector3 point, Collision c)
	{
		if (c.gameObject.GetComponent<VehiclePart>() || c.gameObject.GetComponent<DollPart>())
		{
			// For example, a relative speed of 25.9 plus a body speed of 15.2 truncates to 41,
			// which passes the threshold of 40.
			int num = (int)(c.relativeVelocity.magnitude + c.rigidbody.velocity.magnitude);
			if (num < vMin)
			{
				return;
			}
			GameplayController.instance.ShowDustParticle(point);
		}
	}
}
