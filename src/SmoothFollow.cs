/*
 * Each frame after other updates, places the camera behind the target at a damped yaw and height,
 * aims it with a fixed pitch, and, when canShake is set, adds a timed upward nudge.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour {
	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float viewAngle=24f;

	public float angle;

	void LateUpdate(){
		if (!target)
			return;
		float targetAngle = target.eulerAngles.y + angle;
		float wantedHeight = target.position.y + height;
		
		float currentRotAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// The factor is a per-frame fraction: rotationDamping 3 at 60 fps gives 0.05, closing 5%
		// of the remaining angle, with LerpAngle wrapping across 360.
		currentRotAngle = Mathf.LerpAngle(currentRotAngle, targetAngle, rotationDamping * Time.deltaTime);
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

		Quaternion currentRotation = Quaternion.Euler(0, currentRotAngle, 0);
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		transform.LookAt(target);
		// Replaces the pitch LookAt chose with viewAngle.
		transform.localEulerAngles= new Vector3(viewAngle, transform.localEulerAngles.y, transform.localEulerAngles.z);

		if (canShake) {
			CameraShake();		
		}


	}
	public bool shakeNow;
	private float shakeAmount=0.0015f;
	private float shakeTime=0.5f;
	public bool canShake;
	void CameraShake(){
		if (shakeNow) {
			transform.localPosition+=Vector3.up*shakeAmount;
		}
		// shakeTime counts down from 0.5; after about 0.5 s idle, frames lift by shakeAmount until
		// -0.5 resets it.
		shakeTime-=Time.deltaTime;
		if (shakeTime <=0) {
			shakeNow=true;
			if (shakeTime<=-0.5f) {
				shakeNow = false;
				shakeTime=0.5f;
			}
		}
	}
}
