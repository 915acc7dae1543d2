// Stands in for the ad mediation plug-in: no ads here, so it prints what it was asked.
using UnityEngine;

public static class AdMediator
{
    public static void showInterstitial()
    {
        Debug.Log("AdMediator: show interstitial ad");
    }
}
