/*
 * Plays a logo intro once per session. OnAnimEnd requests an interstitial, sets the static
 * OnAnimDone flag, shows envObj and hides this object's parent. Because the flag is static, Awake
 * on later loads repeats those steps at once and skips the intro.
 */
using UnityEngine;

public class LogoAnim : MonoBehaviour
{
    public GameObject envObj;
    public static bool OnAnimDone = false;

    private void Awake()
    {
        if (OnAnimDone)
        {
            ConsoliAds.Instance.ShowInterstitial(0);
            envObj.SetActive(true);
            this.gameObject.transform.parent.gameObject.SetActive(false);
        }
    }

    void CallAd()
    {
        ConsoliAds.Instance.ShowInterstitial(7);
    }
    void OnAnimEnd()
    {
        ConsoliAds.Instance.ShowInterstitial(0);
        OnAnimDone = true;
        envObj.SetActive(true);
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }
}
