/*
 * Wraps the ironSource SDK in one persistent object. Start initialises the SDK and requests a
 * bottom banner and the first interstitial, and OnEnable/OnDisable attach and detach the SDK event
 * handlers. Callers use ShowInterstitial, which either shows a ready ad or requests a load.
 * ShowRewarded stores a callback that the reward or show-failed event answers later. Start,
 * ShowInterstitial and the load-failed event share calledToLoaded, so ShowInterstitial does not
 * request a new load while one is pending.
 */
using System;
using UnityEngine;
public class AdsManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first AdsManager to wake; a later copy destroys this component, so callers always
	/// reach this object.
	/// </summary>
	public static AdsManager instance;
	Action interstitialCb;
	int interstitialCounter;
	bool interstitialAdReady;
	private void Awake()
	{
		if (!instance)
		{
			instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(this);
		}
	}


	/// <summary>
	/// calledToLoaded is set before loadInterstitial, so a ShowInterstitial call made before this
	/// first load finishes does not start a second one.
	/// </summary>
	void Start () {
		IronSource.Agent.init ("YOUR_IRONSOURCE_APP_KEY");
		
		IronSource.Agent.shouldTrackNetworkState (true);

		IronSourceConfig.Instance.setClientSideCallbacks(true);

		IronSource.Agent.validateIntegration ();

		instance.calledToLoaded = true;
		IronSource.Agent.loadBanner(IronSourceBannerSize.BANNER, IronSourceBannerPosition.BOTTOM);
		IronSource.Agent.loadInterstitial();
	}

	/// <summary>
	/// Handlers are added on every enable and removed on disable, so a disabled or removed copy
	/// no longer receives ironSource events.
	/// </summary>
	void OnEnable()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent += RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent += RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;

		IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent += InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent += InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent += InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdReadyEvent += InterstitialAdReadyEvent;

	}

	/// <summary>
	/// Must remove exactly the handlers OnEnable adds; the events are static, so a handler left
	/// attached would keep firing on this object while it is disabled.
	/// </summary>
	void OnDisable()
	{
		IronSourceEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		IronSourceEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= RewardedVideoAvailabilityChangedEvent;
		IronSourceEvents.onRewardedVideoAdStartedEvent -= RewardedVideoAdStartedEvent;
		IronSourceEvents.onRewardedVideoAdEndedEvent -= RewardedVideoAdEndedEvent;
		IronSourceEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		IronSourceEvents.onRewardedVideoAdShowFailedEvent -= RewardedVideoAdShowFailedEvent;

		IronSourceEvents.onInterstitialAdLoadFailedEvent -= InterstitialAdLoadFailedEvent;
		IronSourceEvents.onInterstitialAdShowSucceededEvent -= InterstitialAdShowSucceededEvent;
		IronSourceEvents.onInterstitialAdShowFailedEvent -= InterstitialAdShowFailedEvent;
		IronSourceEvents.onInterstitialAdClickedEvent -= InterstitialAdClickedEvent;
		IronSourceEvents.onInterstitialAdOpenedEvent -= InterstitialAdOpenedEvent;
		IronSourceEvents.onInterstitialAdClosedEvent -= InterstitialAdClosedEvent;
		IronSourceEvents.onInterstitialAdReadyEvent -= InterstitialAdReadyEvent;

	}

	void RewardedVideoAdOpenedEvent()
	{

	}
	void RewardedVideoAdClosedEvent()
	{

	}
	void RewardedVideoAvailabilityChangedEvent(bool available)
	{
	}
	void RewardedVideoAdStartedEvent()
	{

	}
	void RewardedVideoAdEndedEvent()
	{

	}
	// Indicates that the user completed the rewarded video and is eligible for reward.
	void RewardedVideoAdRewardedEvent(IronSourcePlacement placement)
	{
		Debug.Log("RewardedFunctionGotCalled");
		// Answers the callback stored by the latest ShowRewarded call with success.
		rewardedVideoCallBack(true);
	}
	// Invoked when the RewardedVideo failed to show
	void RewardedVideoAdShowFailedEvent(IronSourceError error)
	{
		rewardedVideoCallBack(false);
	}


	/// <summary>
	/// Forwards Unity's pause and resume state to the SDK.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		IronSource.Agent.onApplicationPause(isPaused);
	}
	void InterstitialAdLoadFailedEvent(IronSourceError error)
	{
		// A failed load lets the next ShowInterstitial request a new one.
		calledToLoaded = false;
	}

	void InterstitialAdShowSucceededEvent()
	{

	}

	void InterstitialAdShowFailedEvent(IronSourceError error)
	{

	}

	void InterstitialAdClickedEvent()
	{

	}

	void InterstitialAdClosedEvent()
	{

	}
	void InterstitialAdReadyEvent()
	{
		// Set here and cleared when an interstitial is shown; ShowInterstitial itself asks the SDK
		// whether an ad is ready.
		interstitialAdReady = true;
	}

	void InterstitialAdOpenedEvent()
	{

	}

	public bool isRewardedVideoAvailable()
	{
		return IronSource.Agent.isRewardedVideoAvailable();
	}

	/// <summary>
	/// Only the most recent callback is kept, so a second ShowRewarded before the first ad ends
	/// replaces it.
	/// </summary>
	Action<bool> rewardedVideoCallBack;
	public void ShowRewarded(Action<bool> rewardedVideoCallBack)
	{
		this.rewardedVideoCallBack = rewardedVideoCallBack;
		if (IronSource.Agent.isRewardedVideoAvailable())
		{
			IronSource.Agent.showRewardedVideo();
		}
		else
		{
			// With no video available the callback is answered at once with true, so the caller
			// grants the reward without an ad being shown.
			this.rewardedVideoCallBack(true);
		}
	}

	bool calledToLoaded;
	/// <summary>
	/// Returns true only when an ad was shown. If no ad is ready and no load is pending, it
	/// requests a load and returns false. If an ad is ready, it shows it and clears the pending
	/// flag so the next call can load again. If no ad is ready but a load is pending, it returns
	/// false and waits.
	/// </summary>
	public bool ShowInterstitial()
	{
		if (!IronSource.Agent.isInterstitialReady() && !calledToLoaded)
		{
			instance.calledToLoaded = true;
			IronSource.Agent.loadInterstitial();
			return false;
		}
		else if (IronSource.Agent.isInterstitialReady())
		{
			IronSource.Agent.showInterstitial();
			instance.calledToLoaded = false;
			interstitialAdReady = false;
			return true;
		}
		return false;
	}

	// Update is called once per frame
	void Update () {
		
	}
}
