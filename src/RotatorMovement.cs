using UnityEngine;

public class RotatorMovement : MonoBehaviour {
	public float speed=2f;
	public bool isBack=true;

	// Update is called once per frame
	void Update () {
		// True spins around local X, false around local Y; speed is degrees per second.
		if (isBack) {
			transform.Rotate(Vector3.right * speed * Time.deltaTime);
		} else {
			transform.Rotate(Vector3.up * speed * Time.deltaTime);
		}
	}
}
