/*
 * Pushes colliding rigidbodies away from this object's centre with a random power. A doll part is
 * handled by a coroutine that freezes the whole doll and applies one impulse, then blocks that
 * doll for 0.25 s. Other bodies get the impulse directly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bouncy : MonoBehaviour
{
	private float _power = 75f;

	private Vector3 _normal;

	private RandomAudio _bounceAudio;

	private List<Doll> _bouncingDolls;

	private void Awake()
	{
		_bounceAudio = GetComponent<RandomAudio>();
		// The random power from 50 to 70 replaces the field default.
		_power = UnityEngine.Random.Range(50f, 70f);
		_bouncingDolls = new List<Doll>();
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!(collision.rigidbody == null))
		{
			DollPart component = collision.gameObject.GetComponent<DollPart>();
			// The offset is not normalized, so contacts farther from the centre push harder. For
			// example, a contact 2 units out with power 60 gives an impulse of magnitude 120.
			_normal = (collision.contacts[0].point - base.transform.position) * _power;
			if (component != null)
			{
				StartCoroutine(coroBounce(component, _normal));
			}
			else
			{
				collision.rigidbody.AddForce(_normal, ForceMode.Impulse);
			}
			_bounceAudio.Play(1f);
		}
	}

	private IEnumerator coroBounce(DollPart part, Vector3 force)
	{
		if (!_bouncingDolls.Contains(part._holder))
		{
			_bouncingDolls.Add(part._holder);
			foreach (DollPart item in part._holder.ListPart)
			{
				// Zeroing every part first means the bounce replaces the incoming motion instead
				// of adding to it.
				item._body.velocity = Vector3.zero;
			}
			part._body.AddForce(_normal, ForceMode.Impulse);
		}
		else
		{
			// Only the contact that set the lockout clears it.
			yield break;
		}
		// A realtime wait keeps the lockout at 0.25 s even when timeScale is slowed.
		yield return new WaitForSecondsRealtime(0.25f);
		_bouncingDolls.Remove(part._holder);
	}
}
