// Small working replacements for the store asset's tweeners (TweenPosition, TweenRotation), not the
// asset: written from the game's calls. Enabling one plays it once from `from` to `to`.
using UnityEngine;

public abstract class TweenOnce : MonoBehaviour
{
    public Vector3 from, to;
    public float duration = 1;
    float elapsed;

    protected void OnEnable()
    {
        elapsed = 0;
        Apply(from);
    }

    protected void Update()
    {
        elapsed += Time.deltaTime;
        Apply(from + (to - from) * Mathf.Clamp01(elapsed / duration));
        if (elapsed >= duration)
            enabled = false;
    }

    protected abstract void Apply(Vector3 value);
}

public class TweenPosition : TweenOnce
{
    protected override void Apply(Vector3 value)
    {
        transform.localPosition = value;
    }
}

public class TweenRotation : TweenOnce
{
    protected override void Apply(Vector3 value)
    {
        transform.localEulerAngles = value;
    }
}
