// A plain stand-in for the GMHZ_Show ad service, which is not rebuilt here. It always has an ad; a
// rewarded ad ends watched, or unwatched when a test has asked for that; the interstitial only
// says that it showed.
using System;
using UnityEngine;

public class GMHZ_Show
{
    public static readonly GMHZ_Show Instance = new GMHZ_Show();
    /// <summary>Always true unless a test takes the ad away.</summary>
    public static bool IncentivizedAvailable = true;
    /// <summary>Set by a test: the next rewarded ad ends unwatched.</summary>
    public static bool NextIncentivizedUnwatched;
    public static event Action IncentivizedComplited;
    public static event Action IncentivizedIncomplited;

    public void ShowIncentivized()
    {
        Debug.Log("Rewarded ad shown");
        bool unwatched = NextIncentivizedUnwatched;
        NextIncentivizedUnwatched = false;
        Action done = unwatched ? IncentivizedIncomplited : IncentivizedComplited;
        if (done != null) done();
    }

    public void ShowNow() { Debug.Log("Interstitial ad shown"); }
}
