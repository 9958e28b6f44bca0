using UnityEngine;

public class RotateObject : MonoBehaviour {
	public float speed = 60f;
	// Update is called once per frame
	void Update () {
		// Scaling by Time.deltaTime makes speed degrees per second around local X, independent of
		// frame rate.
		transform.Rotate(new Vector3(speed * Time.deltaTime, 0, 0));
	}


}
