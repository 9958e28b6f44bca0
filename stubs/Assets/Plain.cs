// Plain stand-ins for store assets that have no effect these scripts can observe, not the assets:
// the motion blur image effect, the on-screen joystick, the ad service (it says what was asked and
// shows or grants nothing), and the namespaces that are imported but not used.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}

public class TouchController : MonoBehaviour
{
    public class Stick
    {
        public bool disableGui;
    }

    public Stick[] sticks = { new Stick() };
}

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();

    public void LogScreen(string screenName)
    {
        Engine.Report("LogScreen " + screenName);
    }

    public void ShowInterstitial(int placement)
    {
        Engine.Report("ShowInterstitial " + placement);
    }

    public void HideBanner()
    {
        Engine.Report("HideBanner");
    }

    public void ShowRewardedVideo(int placement)
    {
        Engine.Report("ShowRewardedVideo " + placement);
    }
}

namespace DG.Tweening
{
}

namespace LHToolkit.Misc
{
}
