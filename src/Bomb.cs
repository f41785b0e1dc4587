/*
 * Detonates when struck at a relative speed of at least _vMin, or when Blow is called, for example
 * by an arrow or a neighbouring bomb. Blow runs once per enable. It hides the visual child,
 * disables the collider, and collects each distinct rigidbody within _range. Other bombs among
 * them are chained and the rest are pushed, then effects and goal counters fire. OnEnable restores
 * the armed state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Bomb : MonoBehaviour
{
	[SerializeField]
	private float _vMin = 15f;

	[SerializeField]
	private float _exForce = 2000f;

	private Vector3 _origin;

	private float _range = 15f;

	private RandomAudio _blastAudio;

	private bool _exploded;

	private float shakeAmount = 0.1f;

	private float shakeDuration = 0.5f;

	private void Awake()
	{
		_blastAudio = GetComponent<RandomAudio>();
	}

	private void OnCollisionEnter(Collision collision)
	{
		// The negated comparison means a speed exactly equal to _vMin still detonates.
		if (!(collision.relativeVelocity.magnitude < _vMin))
		{
			Blow();
		}
	}

	public void Blow()
	{
		if (_exploded)
		{
			return;
		}
		// _exploded is set before any chaining, so bombs that blow each other return at once
		// instead of recursing forever.
		DisableIt();
		_blastAudio.Play(GameData.Instance.VOLUME_3D_MULTIPLIER);
		GameplayController.instance.Vibrate();
		// The shake lasts 1 s, twice shakeDuration.
		UnityEngine.Object.FindObjectOfType<CameraShake>().Shake(shakeAmount, shakeDuration * 2f);
		Collider[] array = Physics.OverlapSphere(base.transform.position, _range);
		// Deduplication stops a rigidbody with several colliders from being pushed once per
		// collider.
		List<Rigidbody> list = new List<Rigidbody>();
		foreach (Collider collider in array)
		{
			Rigidbody attachedRigidbody = collider.attachedRigidbody;
			if (attachedRigidbody != null && !list.Contains(attachedRigidbody))
			{
				list.Add(attachedRigidbody);
			}
		}
		foreach (Rigidbody item in list)
		{
			if (item.GetComponent<Bomb>() != null)
			{
				item.GetComponent<Bomb>().Blow();
			}
			else
			{
				// AddExplosionForce weakens the push with distance from the centre, down to
				// nothing at _range.
				item.AddExplosionForce(_exForce, base.transform.position, _range);
			}
		}
		GameplayController.instance.ShowBlastParticle(base.transform.position);
		GameplayController.instance.AddGoal(1f, GOALTYPE.TNT);
		GameData.Instance.AddDailyGoal(DAILYGOAL.EXPLODETNT, 1);
	}

	private void DisableIt()
	{
		_exploded = true;
		base.transform.GetChild(0).gameObject.SetActive(false);
		GetComponent<Collider>().enabled = false;
		GetComponent<Rigidbody>().isKinematic = true;
	}

	private void OnEnable()
	{
		EnableIt();
	}

	private void EnableIt()
	{
		_exploded = false;
		base.transform.GetChild(0).gameObject.SetActive(true);
		GetComponent<Collider>().enabled = true;
		// The bomb stays kinematic while armed, so it holds its place yet still receives
		// collisions from moving bodies.
		GetComponent<Rigidbody>().isKinematic = true;
	}
}
