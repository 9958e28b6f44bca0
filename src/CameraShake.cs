using UnityEngine;

public class CameraShake : MonoBehaviour {

    // Transform of the camera to shake. Grabs the gameObject's transform
    // if null.
    public Transform camTransform;

    // How long the object should shake for.
    public float shakeDuration;

    // Amplitude of the shake. A larger value shakes the camera harder.
    public float shakeAmount = 0.7f;
    /// <summary>
    /// Multiplies how fast shakeDuration runs down; at 1.0 a shakeDuration of 0.5 ends after half a
    /// second, at 2.0 after a quarter.
    /// </summary>
    public float decreaseFactor = 1.0f;

    Vector3 originalPos;

    void Awake() {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }

    void OnEnable() {
        // Rest position is captured on each enable, so the shake always returns to where the
        // camera sat when enabled.
        originalPos = camTransform.localPosition;
    }

    void Update() {
        if (shakeDuration > 0) {
            camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;

            shakeDuration -= Time.deltaTime * decreaseFactor;
        } else {
            // Clamps leftover negative time so the next check sees exactly zero.
            shakeDuration = 0f;
            camTransform.localPosition = originalPos;
        }
    }
}
