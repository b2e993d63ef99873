// Stand-in for the ironSource ads SDK: no network; a loaded interstitial is ready at once (unless a test's own call
// fails the load), and a rewarded video is available only when a test's own call makes it so.
using System;
using System.Collections.Generic;

public enum IronSourceBannerSize { BANNER }

public enum IronSourceBannerPosition { TOP, BOTTOM }

public class IronSourcePlacement
{
    public string name = "DefaultRewardedVideo", rewardName = "Virtual Item";
    public int rewardAmount = 1;
}

public class IronSourceError
{
    public string description;
    public IronSourceError(string description) { this.description = description; }
}

public class IronSourceConfig
{
    public static IronSourceConfig Instance { get; } = new IronSourceConfig();
    public bool clientSideCallbacks;
    public void setClientSideCallbacks(bool status) => clientSideCallbacks = status;
}

public static class IronSourceEvents
{
    public static event Action onRewardedVideoAdOpenedEvent, onRewardedVideoAdClosedEvent, onRewardedVideoAdStartedEvent, onRewardedVideoAdEndedEvent;
    public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent, onInterstitialAdLoadFailedEvent, onInterstitialAdShowFailedEvent;
    public static event Action onInterstitialAdShowSucceededEvent, onInterstitialAdClickedEvent, onInterstitialAdOpenedEvent, onInterstitialAdClosedEvent, onInterstitialAdReadyEvent;

    internal static void Reset()
    {
        onRewardedVideoAdOpenedEvent = onRewardedVideoAdClosedEvent = onRewardedVideoAdStartedEvent = onRewardedVideoAdEndedEvent = null;
        onRewardedVideoAvailabilityChangedEvent = null;
        onRewardedVideoAdRewardedEvent = null;
        onRewardedVideoAdShowFailedEvent = onInterstitialAdLoadFailedEvent = onInterstitialAdShowFailedEvent = null;
        onInterstitialAdShowSucceededEvent = onInterstitialAdClickedEvent = onInterstitialAdOpenedEvent = onInterstitialAdClosedEvent = onInterstitialAdReadyEvent = null;
    }

    internal static void InterstitialLoadFailed() => onInterstitialAdLoadFailedEvent?.Invoke(new IronSourceError("interstitial load failed"));
    internal static void InterstitialReady() => onInterstitialAdReadyEvent?.Invoke();
    /// <summary>
    /// Open, success and close all fire together at once, and no ad is shown.
    /// </summary>
    internal static void InterstitialShown() { onInterstitialAdOpenedEvent?.Invoke(); onInterstitialAdShowSucceededEvent?.Invoke(); onInterstitialAdClosedEvent?.Invoke(); }
    internal static void InterstitialFailed() => onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError("no interstitial ready"));
    internal static void VideoAvailability(bool available) => onRewardedVideoAvailabilityChangedEvent?.Invoke(available);

    /// <summary>
    /// Every callback fires synchronously in this fixed order, whereas the SDK delivers them
    /// asynchronously, and the reward may come before or after the close.
    /// </summary>
    internal static void VideoShown()
    {
        onRewardedVideoAdOpenedEvent?.Invoke();
        onRewardedVideoAdStartedEvent?.Invoke();
        onRewardedVideoAdEndedEvent?.Invoke();
        onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement());
        onRewardedVideoAdClosedEvent?.Invoke();
    }

    internal static void VideoFailed() => onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError("no rewarded video available"));
}

public class IronSource
{
    public static IronSource Agent { get; internal set; } = new IronSource();

    public string appKey;
    public bool trackNetworkState, bannerLoaded, paused;
    /// <summary>For a test's own call only: the rewarded video's next show fails, or the next interstitial load.</summary>
    public bool failNextVideo, failNextLoad;
    public List<string> calls = new List<string>();
    bool interstitialReady, videoAvailable;

    /// <summary>
    /// The key is only stored, and no SDK setup or network request takes place.
    /// </summary>
    public void init(string appKey) => this.appKey = appKey;
    public void shouldTrackNetworkState(bool track) => trackNetworkState = track;
    public void validateIntegration() => calls.Add("validateIntegration");
    /// <summary>
    /// Only a flag is set, and no banner is shown or reported as loaded.
    /// </summary>
    public void loadBanner(IronSourceBannerSize size, IronSourceBannerPosition position) => bannerLoaded = true;
    public void onApplicationPause(bool isPaused) => paused = isPaused;

    public void loadInterstitial()
    {
        calls.Add("loadInterstitial");
        if (failNextLoad) { failNextLoad = false; IronSourceEvents.InterstitialLoadFailed(); return; }
        // The interstitial is ready at once and reported synchronously, whereas the SDK loads it
        // over the network and reports later.
        interstitialReady = true;
        IronSourceEvents.InterstitialReady();
    }

    public bool isInterstitialReady() => interstitialReady;

    public void showInterstitial()
    {
        calls.Add("showInterstitial");
        if (!interstitialReady) { IronSourceEvents.InterstitialFailed(); return; }
        interstitialReady = false;
        IronSourceEvents.InterstitialShown();
    }

    /// <summary>For a test's own call only: makes a rewarded video available (or not).</summary>
    public void SetRewardedVideoAvailable(bool available)
    {
        videoAvailable = available;
        IronSourceEvents.VideoAvailability(available);
    }

    public bool isRewardedVideoAvailable() => videoAvailable;

    public void showRewardedVideo()
    {
        calls.Add("showRewardedVideo");
        if (!videoAvailable || failNextVideo) { failNextVideo = false; IronSourceEvents.VideoFailed(); return; }
        videoAvailable = false;
        IronSourceEvents.VideoShown();
    }
}
