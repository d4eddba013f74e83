// Stand-in for the ConsoliAds ad mediation SDK: no ad network is reached. A rewarded slot is
// ready once loaded and until shown; showing an ad writes a line.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConsoliAds : MonoBehaviour
{
    static ConsoliAds instance;
    readonly HashSet<int> loaded = new HashSet<int>();

    public static ConsoliAds Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("ConsoliAds").AddComponent<ConsoliAds>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    public void LoadRewarded(int slot) => loaded.Add(slot);

    public bool IsRewardedVideoAvailable(int slot) => loaded.Contains(slot);

    public void ShowRewardedVideo(int slot)
    {
        loaded.Remove(slot);
        Console.WriteLine("Ad: rewarded video " + slot);
    }

    public void ShowInterstitial(int slot) => Console.WriteLine("Ad: interstitial " + slot);

    public void ShowBanner(int slot) => Console.WriteLine("Ad: banner " + slot);
}

namespace UnityEngine.Advertisements
{
    // Only named by a using in the game: a namespace with no type in it is not seen from another assembly.
    static class Namespace { }
}
