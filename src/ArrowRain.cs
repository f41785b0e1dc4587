/*
 * Rains arrows from random points across this object's local plane at a doll once a doll part
 * enters its trigger during simulation. Enabling arms it and disabling disarms it. Disabling also
 * destroys every arrow it spawned. Start aligns the armed flag with whether the object begins
 * active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowRain : MonoBehaviour
{
	public Arrow ArrowPrefab;

	private bool _allow = true;

	private List<Arrow> _launchedArrow = new List<Arrow>();

	private float _intervalTime = 15f;

	private void Start()
	{
		_allow = base.gameObject.activeSelf;
	}

	private void OnEnable()
	{
		_allow = true;
	}

	private void OnDisable()
	{
		_allow = false;
		ClearList();
	}

	private void OnTriggerEnter(Collider col)
	{
		if (_allow && GameplayController.instance.gameplayState == GAMEPLAYSTATE.SIMULATING)
		{
			_launchedArrow.Clear();
			DollPart dollPart = col.gameObject.GetComponent<DollPart>();
			if (dollPart == null)
			{
				// The collider may sit on a child of the doll part, so the parent is checked as
				// well.
				dollPart = (col.transform.parent != null) ? col.transform.parent.GetComponent<DollPart>() : null;
			}
			if (dollPart != null)
			{
				Transform aim = dollPart._holder.aim;
				Shoot(aim);
				_allow = false;
			}
		}
	}

	private void ClearList()
	{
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
		StopAllCoroutines();
		StartCoroutine(ShootAll(target));
	}

	private IEnumerator ShootAll(Transform target)
	{
		// _intervalTime is used as an iteration count. That gives 15 waves of 3 arrows, 45 in
		// total, over roughly 1.2 s.
		for (int i = 0; i < _intervalTime; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				// Arrows stay children of this object, so they move with it and are deactivated
				// with it until ClearList destroys them.
				Arrow arrow = UnityEngine.Object.Instantiate(ArrowPrefab, base.transform);
				arrow.transform.parent = base.transform;
				// Integer Random.Range yields offsets from −15 to 14 on local X and Y, with Z at
				// zero.
				arrow.transform.localPosition = new Vector3(UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15), 0f);
				arrow.transform.localScale = Vector3.one;
				// Each arrow aims at the target on its own, so the scattered arrows converge on
				// it.
				arrow.transform.LookAt(target);
				arrow.Shoot();
				_launchedArrow.Add(arrow);
			}
			yield return new WaitForSeconds(0.08f);
		}
	}
}
