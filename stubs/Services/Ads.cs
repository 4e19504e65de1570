// Stand-in for the ad network: an interstitial prints a line; the rewarded video is always cached
// and, when run, completes, so the listener gets CompletedRewardedVideo.
using System.Collections;
using UnityEngine;

public static class Ads
{
    public static bool VideoCached = true;

    public static void ShowInterstitial(string Placement)
    {
        Engine.Print("Ad: interstitial (" + Placement + ")");
    }

    public static IEnumerator ShowRewardedVideo(GameObject Listener, int Amount)
    {
        Engine.Print("Ad: rewarded video playing");
        yield return new WaitForSeconds(1);
        Engine.Print("Ad: rewarded video completed");
        Listener.SendMessage("CompletedRewardedVideo", Amount);
    }
}
