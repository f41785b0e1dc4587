using UnityEngine;

public class ParentCheckCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Logs every collision with this collider. Unity needs a Rigidbody on one side for this to
	/// fire.
	/// </summary>
	void OnCollisionEnter(Collision col) {
		Debug.Log("collision: "+col.gameObject.name);
    }
}
