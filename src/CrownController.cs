/*
 * After each frame's updates, keeps this object 0.48 units along the target's rotated up axis, 1.5
 * higher, unrotated.
 */
using UnityEngine;

public class CrownController : MonoBehaviour {

	public Transform target;

	void LateUpdate () {
		float z = target.eulerAngles.z;
		transform.position = new Vector3(-0.48f * Mathf.Sin(z * Mathf.PI / 180.0f) + target.transform.position.x, 0.48f * Mathf.Cos(z * Mathf.PI / 180.0f) + target.position.y + 1.5f, 0);
		transform.rotation = Quaternion.identity;
	}
	
}
