// Stand-in for the maker's SDK: analytics reports are written as lines, the global game manager
// keeps its levels in PlayerPrefs, and PersistantSingleton makes its instance on first use.
using System;
using UnityEngine;

public static class LanletraAnalyticsManager
{
    static void Report(string text) => Console.WriteLine("Analytics: " + text);

    public static void reportGeneralEvent(string name) => Report(name);
    public static void ratePopRateUsClicked() => Report("rate pop rate us clicked");
    public static void ratePopLaterClicked() => Report("rate pop later clicked");
    public static void reviveUsedFromPop() => Report("revive used from pop");
    public static void reportLevelStart(int level) => Report("level start " + level);
    public static void reportLevelComplete(int level, int seconds) => Report("level complete " + level + " in " + seconds + " s");
    public static void reportLevelFail(int level, int seconds) => Report("level fail " + level + " in " + seconds + " s");
}

public class PersistantSingleton<T> : MonoBehaviour where T : Component
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
}

public class LanletraGlobalGameManager : PersistantSingleton<LanletraGlobalGameManager>
{
    public int currentLevel { get => PlayerPrefs.GetInt("CurrentLevel", 1); set => PlayerPrefs.SetInt("CurrentLevel", value); }

    public int getHighestUnlockedLevel() => PlayerPrefs.GetInt("HighestUnlockedLevel", 1);

    public void forceSetHighestLevel(int level) => PlayerPrefs.SetInt("HighestUnlockedLevel", level);
}

namespace LanleTra.CoreSDK
{
    // Only named by a using in the game: a namespace with no type in it is not seen from another assembly.
    static class Namespace { }
}
