/*
 * Fires a timed volley of arrows at a doll's aim point the first time a doll part enters this
 * prop's trigger during simulation. _allow arms it once per enable. Spawned arrows are tracked so
 * that re-enabling or destroying the launcher removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowLauncher : Prop
{
	public Arrow ArrowPrefab;

	public Transform Shooter;

	public Transform Barrel;

	public List<Arrow> _launchedArrow = new List<Arrow>();

	private int _totalArrow = 15;

	private bool _allow;

	private void OnEnable()
	{
		// Re-enabling re-arms the launcher and destroys the arrows of the previous volley.
		_allow = true;
		ClearList();
	}

	private void OnTriggerEnter(Collider col)
	{
		if (_allow && GameplayController.instance.gameplayState == GAMEPLAYSTATE.SIMULATING)
		{
			_launchedArrow.Clear();
			if (!(col.attachedRigidbody == null) && col.attachedRigidbody.gameObject.GetComponent<DollPart>())
			{
				Transform aim = col.attachedRigidbody.gameObject.GetComponent<DollPart>()._holder.aim;
				Shoot(aim);
				_allow = false;
			}
		}
	}

	private void ClearList()
	{
		// Null checks skip arrows that were already destroyed elsewhere.
		for (int num = _launchedArrow.Count - 1; num >= 0; num--)
		{
			if (_launchedArrow[num] != null)
			{
				UnityEngine.Object.Destroy(_launchedArrow[num].gameObject);
			}
		}
		_launchedArrow.Clear();
	}

	private void Shoot(Transform target)
	{
		// Stopping existing coroutines means only one volley runs at a time.
		StopAllCoroutines();
		StartCoroutine(ShootAll(target));
	}

	private IEnumerator ShootAll(Transform target)
	{
		for (int i = 0; i < _totalArrow; i++)
		{
			// The shooter re-aims before each arrow, so a moving target is tracked across the
			// volley.
			Shooter.LookAt(target);
			Arrow arrow = UnityEngine.Object.Instantiate(ArrowPrefab, Barrel.position, Quaternion.identity);
			// Parenting to Shooter and zeroing the local angles copies its aim. Unparenting
			// afterwards lets the arrow fly free in world space.
			arrow.transform.parent = Shooter;
			arrow.transform.localEulerAngles = Vector3.zero;
			arrow.transform.parent = null;
			arrow.transform.localScale = Vector3.one;
			arrow.Shoot();
			_launchedArrow.Add(arrow);
			// With 15 arrows spaced 0.15 s apart, the last one leaves about 2.1 s after the first.
			yield return new WaitForSeconds(0.15f);
		}
	}

	private void OnDestroy()
	{
		ClearList();
	}
}
