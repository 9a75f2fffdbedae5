// Stand-in for the RiseSdk ad, rating and banner service, which is not rebuilt here. Each call is
// only recorded by name in Calls; nothing is shown and nothing is granted. No ad is ever watched,
// so GetRewardAdSuccessEvent is raised only when a test or the example calls RewardAdWatched,
// standing for a person who watched the ad.
using System.Collections.Generic;

public class RiseSdk
{
    public static readonly RiseSdk Instance = new RiseSdk();

    public List<string> Calls = new List<string>();

    public void Init() { Calls.Add("Init"); }
    public void ShowBanner(string tag) { Calls.Add("ShowBanner"); }
    public void CloseBanner() { Calls.Add("CloseBanner"); }
    public void ShowAd(string tag) { Calls.Add("ShowAd"); }
    public void ShowRewardAd() { Calls.Add("ShowRewardAd"); }
    public void Rate() { Calls.Add("Rate"); }
    public void ShowMore() { Calls.Add("ShowMore"); }
    public void OnExit() { Calls.Add("OnExit"); }
}

public class RiseSdkListener
{
    public static event System.Action<int> GetRewardAdSuccessEvent;

    public static void RewardAdWatched(int id)
    {
        if (GetRewardAdSuccessEvent != null)
        {
            GetRewardAdSuccessEvent(id);
        }
    }
}
