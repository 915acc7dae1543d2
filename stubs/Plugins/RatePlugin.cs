// Stands in for the store-rating plug-in: no store here, so it prints what it was asked.
using UnityEngine;

public static class RatePlugin
{
    public static void show(string appId)
    {
        Debug.Log("RatePlugin: rate app " + appId);
    }
}
