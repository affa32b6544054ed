/*
 * Rolls a child model to match its parent's Rigidbody, which must exist at Awake. Each frame it
 * turns by the speed in degrees about the world axis Cross(velocity, down), or resets its
 * rotation when AutoRotate is off.
 */
using UnityEngine;

public class RollTheBall : MonoBehaviour {
	
	public Rigidbody rigidBody;
	
	public bool AutoRotate=true;
	// Use this for initialization
	void Awake () {
		rigidBody = transform.parent.GetComponent<Rigidbody> ();
	}
	
	// Update is called once per frame
	void LateUpdate () {
		if (AutoRotate) {
			Vector3 velocity = rigidBody.velocity;
			transform.Rotate (Vector3.Cross( velocity, Vector3.down), velocity.magnitude, Space.World);
		} else {
			transform.rotation = Quaternion.identity;
		}
	}
}
