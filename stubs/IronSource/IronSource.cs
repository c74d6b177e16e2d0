// Stand-in for the IronSource Unity SDK (global IronSource, IronSourceEvents, IronSourceError, IronSourcePlacement):
// a plain ad service. Loads answer on a later frame (failed before init); a show raises opened now and
// (rewarded, then) closed on the next frame.
using System;
using UnityEngine;

public class IronSource
{
    /// <summary>
    /// Every placement gets this fixed reward, while the real SDK takes the reward name and amount
    /// from each placement's settings.
    /// </summary>
    public const string RewardName = "Virtual Item";
    public const int RewardAmount = 1;

    public static IronSource Agent { get; } = new IronSource();

    private bool initialized;
    private bool interstitialReady;
    private bool rewardedVideoAvailable;

    public string AppKey { get; private set; }

    /// <summary>Like the SDK, starts loading rewarded videos: availability turns true on a later frame.</summary>
    public void init(string appKey)
    {
        AppKey = appKey;
        initialized = true;
        // Availability turns true with no network call and no check of the key, while on the real
        // SDK it waits until an ad has been fetched.
        Engine.NextFrame(() => SetRewardedVideoAvailable(true));
    }

    public void loadInterstitial()
    {
        var canLoad = initialized;
        Engine.NextFrame(() =>
        {
            interstitialReady = canLoad;
            // A load here fails only before init, while the real SDK can also fail a load when no
            // ad is available.
            if (canLoad)
            {
                IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdReadyEvent);
            }
            else
            {
                IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdLoadFailedEvent, new IronSourceError(510, "SDK not initialized"));
            }
        });
    }

    public bool isInterstitialReady() => interstitialReady;

    public void showInterstitial(string placementName)
    {
        if (!interstitialReady)
        {
            IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdShowFailedEvent, new IronSourceError(509, "No ads to show"));
            return;
        }
        interstitialReady = false;
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdOpenedEvent);
        IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdShowSucceededEvent);
        Engine.NextFrame(() => IronSourceEvents.Raise(IronSourceEvents.onInterstitialAdClosedEvent));
    }

    public bool isRewardedVideoAvailable() => rewardedVideoAvailable;

    public void showRewardedVideo(string placementName)
    {
        if (!rewardedVideoAvailable)
        {
            IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdShowFailedEvent, new IronSourceError(509, "No ads to show"));
            return;
        }
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdOpenedEvent);
        SetRewardedVideoAvailable(false);
        Engine.NextFrame(() =>
        {
            // Here rewarded is always raised before closed, while the real SDK does not promise
            // that order, so handlers on a device may see closed first.
            IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdRewardedEvent, new IronSourcePlacement(placementName, RewardName, RewardAmount));
            IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAdClosedEvent);
            Engine.NextFrame(() => SetRewardedVideoAvailable(true));
        });
    }

    private void SetRewardedVideoAvailable(bool available)
    {
        rewardedVideoAvailable = available;
        IronSourceEvents.Raise(IronSourceEvents.onRewardedVideoAvailabilityChangedEvent, available);
    }
}

/// <summary>The SDK's static callbacks. Plain delegates, so the stand-in can raise them.</summary>
public static class IronSourceEvents
{
    public static Action onInterstitialAdReadyEvent;
    public static Action<IronSourceError> onInterstitialAdLoadFailedEvent;
    public static Action onInterstitialAdOpenedEvent;
    public static Action onInterstitialAdShowSucceededEvent;
    public static Action<IronSourceError> onInterstitialAdShowFailedEvent;
    public static Action onInterstitialAdClickedEvent;
    public static Action onInterstitialAdClosedEvent;
    public static Action<bool> onRewardedVideoAvailabilityChangedEvent;
    public static Action onRewardedVideoAdOpenedEvent;
    public static Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdClickedEvent;
    public static Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
    public static Action onRewardedVideoAdClosedEvent;

    internal static void Raise(Action handlers) => handlers?.Invoke();
    internal static void Raise<T>(Action<T> handlers, T argument) => handlers?.Invoke(argument);
}

public class IronSourceError
{
    private readonly int code;
    private readonly string description;

    public IronSourceError(int code, string description)
    {
        this.code = code;
        this.description = description;
    }

    public int getCode() => code;
    public string getDescription() => description;
    public override string ToString() => code + " : " + description;
}

public class IronSourcePlacement
{
    private readonly string placementName;
    private readonly string rewardName;
    private readonly int rewardAmount;

    public IronSourcePlacement(string placementName, string rewardName, int rewardAmount)
    {
        this.placementName = placementName;
        this.rewardName = rewardName;
        this.rewardAmount = rewardAmount;
    }

    public string getPlacementName() => placementName;
    public string getRewardName() => rewardName;
    public int getRewardAmount() => rewardAmount;
    public override string ToString() => placementName + " : " + rewardName + " : " + rewardAmount;
}
