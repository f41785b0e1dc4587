/*
 * Moves a projectile straight along its forward axis once Shoot is called, and decides what
 * happens when it touches something. Awake randomizes the force and turns the collider into a
 * trigger, so hits arrive through OnTriggerEnter, and Update moves the arrow only while _flying is
 * set. On a valid hit, Attach stops the flight and does one of three things: it detonates a Bomb,
 * stops against ground, or embeds in the struck rigidbody. Embedding in a doll part also deals
 * damage and counts toward goals.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{
	private Transform _tran;

	public AudioClip shootClip;

	public AudioClip hitClip;

	private float _speed = 0.5f;

	private float _force = 150f;

	private float _forceMultiplier = 1f;

	private float _timer = float.PositiveInfinity;

	private Vector2 _launchPos;

	private Transform _attached;

	private RaycastHit _hitInfo;

	private BoxCollider _boxCollider;

	private AudioSource asrc;

	private bool _flying;

	private void Awake()
	{
		// The int overload of Random.Range excludes its upper bound, so _force is a whole number
		// from 118 to 194. It scales flight speed, push and damage.
		_force = Random.Range(118, 195);
		_tran = base.transform;
		asrc = GetComponent<AudioSource>();
		// As a trigger the arrow passes into colliders and reports contacts without physically
		// bouncing off them.
		GetComponent<Collider>().isTrigger = true;
	}

	private void OnTriggerEnter(Collider c)
	{
		if (_flying)
		{
			Attach(c);
		}
	}

	private void Update()
	{
		if (_flying)
		{
			// The speed is _force × 1.5 units per second. For example, a force of 150 gives 225
			// units/s, and scaling by deltaTime keeps it independent of frame rate.
			base.transform.position += base.transform.forward * _force * Time.deltaTime * 1.5f;
		}
	}

	public void Shoot()
	{
		_launchPos = _tran.position;
		_flying = true;
		PlayShootSound();
	}

	public void PlayShootSound()
	{
		if (GameConfig.Instance.sound)
		{
			asrc.PlayOneShot(shootClip, GameData.Instance.VOLUME_3D_MULTIPLIER * 0.5f);
		}
	}

	public void PlayHitSound()
	{
		if (GameConfig.Instance.sound)
		{
			asrc.PlayOneShot(hitClip, GameData.Instance.VOLUME_3D_MULTIPLIER * 0.25f);
		}
	}

	private void Attach(Collider target)
	{
		// Triggers, other arrows (by name prefix), wheels and saws are ignored, and the arrow
		// keeps flying through them.
		if (target.isTrigger || target.name.StartsWith("Arrow") || target.GetComponent<VehicleWheel>() || target.GetComponent<Saw>())
		{
			return;
		}
		GetComponent<Collider>().isTrigger = false;
		Bomb component = target.GetComponent<Bomb>();
		if (component)
		{
			component.Blow();
			// The arrow is moved far below the scene rather than destroyed.
			_tran.Translate(0f, -1000f, 0f);
			_flying = false;
			return;
		}
		if (target.gameObject.CompareTag("Ground"))
		{
			_flying = false;
		}
		else
		{
			Rigidbody attachedRigidbody = target.attachedRigidbody;
			_flying = false;
			Collider component2 = GetComponent<Collider>();
			if (component2 != null)
			{
				// With the collider removed, an embedded arrow raises no further trigger events.
				Object.Destroy(component2);
			}
			if (attachedRigidbody != null)
			{
				// Once parented, the arrow rides along with whatever body it stuck in.
				base.transform.parent = attachedRigidbody.transform;
				DollPart component3 = attachedRigidbody.GetComponent<DollPart>();
				target.attachedRigidbody.AddForce(base.transform.forward * 50f * _force);
				if (component3 != null)
				{
					// For example, a force of 150 with multiplier 1 gives 75 damage.
					component3.DirectDamage((int)(_force * _forceMultiplier * 0.5f));
					target.attachedRigidbody.AddForce(base.transform.forward * 5f * _force);
					GameplayController.instance.AddGoal(1f, GOALTYPE.ARROW);
					GameplayController.instance.Vibrate();
					GameData.Instance.AddDailyGoal(DAILYGOAL.HITARROW, 1);
				}
			}
		}
		// Bomb hits return early, so only the ground and embed paths play this sound.
		PlayHitSound();
	}
}
