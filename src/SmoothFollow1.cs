/*
 * Each LateUpdate puts this object distance behind and height above the target, facing it; without
 * a target it stays put.
 */
using UnityEngine;

public class SmoothFollow1 : MonoBehaviour {

	public Transform target;
	public float distance;
	public float height;

	void LateUpdate(){
		if (target == null) {
			return;
		}
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.forward = target.position - transform.position;
	}
}
