// Stand-ins for the ad networks that the game calls (Unity Ads, AppLovin, the GalriTraUtils ad helper
// and the AdColony bridge): plain stand-ins with no ads to show. Advertisement.Show reports that no ad
// was shown; GalriTraUtils never has a video loaded, and its callbacks are fields that a test can raise
// as the ad network would.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public class MetaData
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public MetaData(string category) { }
        public void Set(string key, object value) => values[key] = value;
    }

    public static class Advertisement
    {
        public static bool isSupported => false;
        public static void Initialize(string gameId, bool testMode) { }
        public static void SetMetaData(MetaData metaData) { }
        public static void Show(string placementId, ShowOptions options) => options?.resultCallback?.Invoke(ShowResult.Failed);
    }
}

public static class AppLovin
{
    public static void PreloadInterstitial(string zoneId) { }
}

public class GalriTraUtils
{
    public static GalriTraUtils THIS = new GalriTraUtils();
    public bool isVideoLoaded;
    public Action acVideoRewarded, acVideoLoadFailed, acVideoClosed;
    public void CallShowVideoReward() => acVideoLoadFailed?.Invoke();
    public void ShowAdsInterstitial() { }
}

public class adcolonyAds : MonoBehaviour
{
    public GameObject GUIObject;
}
