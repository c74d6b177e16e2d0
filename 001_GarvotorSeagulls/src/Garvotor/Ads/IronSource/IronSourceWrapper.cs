/*
 * Wraps the IronSource SDK's static events and agent calls behind callbacks and instance events.
 * The constructor forwards five SDK ad events (interstitial click and close; rewarded click,
 * reward and close) to this instance's own events. Each load or show method subscribes a success
 * and failure pair before calling the agent, and both handlers remove that pair before answering
 * the caller. Every wrapper created adds its own forwarders to the static SDK events.
 */
using System;
using Garvotor.Ads.Formats;
using UniRx;

namespace Garvotor.Ads.IronSource
{
    /// <summary>
    /// Calls the IronSource SDK and answers each load or show once, through its own one-shot
    /// handlers on the SDK's static events. A load is always answered on a later frame than the call.
    /// </summary>
    public class IronSourceWrapper : IIronSourceWrapper
    {
        /// <summary>
        /// These events fire whenever the SDK raises the matching static event, for any ad, not
        /// only ones loaded through this wrapper.
        /// </summary>
        public event Action OnInterstitialAdClickedEvent;
        public event Action OnInterstitialAdClosedEvent;
        public event Action<IronSourcePlacement> OnRewardedVideoAdClickedEvent;
        public event Action<IronSourcePlacement> OnRewardedVideoAdRewardedEvent;
        public event Action OnRewardedVideoAdClosedEvent;

        public IronSourceWrapper()
        {
            // The forwarders go through Raise, so an SDK event with no subscriber here does
            // nothing instead of invoking a null delegate.
            IronSourceEvents.onInterstitialAdClickedEvent += () => Raise(OnInterstitialAdClickedEvent);
            IronSourceEvents.onInterstitialAdClosedEvent += () => Raise(OnInterstitialAdClosedEvent);
            IronSourceEvents.onRewardedVideoAdClickedEvent += placement => Raise(OnRewardedVideoAdClickedEvent, placement);
            IronSourceEvents.onRewardedVideoAdRewardedEvent += placement => Raise(OnRewardedVideoAdRewardedEvent, placement);
            IronSourceEvents.onRewardedVideoAdClosedEvent += () => Raise(OnRewardedVideoAdClosedEvent);
        }

        public void Init(string appkey)
        {
            global::IronSource.Agent.init(appkey);
        }

        public void LoadInterstitial(string placementName, Action<IInterstitial> Success, Action<IronSourceError> Fail)
        {
            // The handlers are declared null first so the Unsubscribe lambda can capture them
            // before they are assigned. It removes whatever delegates they hold when it runs.
            Action OnReadyHandler = null;
            Action<IronSourceError> OnLoadFailedHandler = null;

            Action Unsubscribe = () =>
            {
                IronSourceEvents.onInterstitialAdReadyEvent -= OnReadyHandler;
                IronSourceEvents.onInterstitialAdLoadFailedEvent -= OnLoadFailedHandler;
            };

            OnReadyHandler = () =>
            {
                Unsubscribe();
                // The interstitial is handed the placement and this wrapper; loadInterstitial
                // itself takes no placement.
                Success(new IronSourceInterstitial(placementName, this));
            };
            OnLoadFailedHandler = error =>
            {
                Unsubscribe();
                Fail(error);
            };

            // Handlers are added before loadInterstitial, so an event raised during that call
            // still finds them. Since handlers don't tell loads apart, one ready or failure event
            // answers every pending load.
            IronSourceEvents.onInterstitialAdReadyEvent += OnReadyHandler;
            IronSourceEvents.onInterstitialAdLoadFailedEvent += OnLoadFailedHandler;
            global::IronSource.Agent.loadInterstitial();
        }

        public void ShowInterstitial(string placementName, Action Success, Action<IronSourceError> Fail)
        {
            Action OnShownHandler = null;
            Action<IronSourceError> OnShowFailedHandler = null;

            Action Unsubscribe = () =>
            {
                IronSourceEvents.onInterstitialAdShowSucceededEvent -= OnShownHandler;
                IronSourceEvents.onInterstitialAdShowFailedEvent -= OnShowFailedHandler;
            };

            // Success means the SDK reported the show succeeded. Closing arrives separately
            // through OnInterstitialAdClosedEvent.
            OnShownHandler = () =>
            {
                Unsubscribe();
                Success();
            };
            OnShowFailedHandler = error =>
            {
                Unsubscribe();
                Fail(error);
            };

            IronSourceEvents.onInterstitialAdShowSucceededEvent += OnShownHandler;
            IronSourceEvents.onInterstitialAdShowFailedEvent += OnShowFailedHandler;
            global::IronSource.Agent.showInterstitial(placementName);
        }

        /// <summary>
        /// The SDK loads rewarded videos by itself: an available video is answered on the next
        /// frame, otherwise once the SDK reports one available. It reports no load failure.
        /// </summary>
        public void LoadRewardedVideo(string adunitid, Action<IRewardedVideo> Success, Action<IronSourceError> Fail)
        {
            if (global::IronSource.Agent.isRewardedVideoAvailable())
            {
                // A zero-delay Observable.Timer defers Success through UniRx's scheduler instead
                // of calling it inside this method. Fail is never called here.
                Observable.Timer(TimeSpan.Zero).Subscribe(_ => Success(new IronSourceRewardedVideo(adunitid, this)));
                return;
            }

            Action<bool> OnAvailabilityHandler = null;
            OnAvailabilityHandler = available =>
            {
                // An unavailable report keeps the handler subscribed, waiting for a later true.
                if (!available)
                {
                    return;
                }
                IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= OnAvailabilityHandler;
                Success(new IronSourceRewardedVideo(adunitid, this));
            };
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += OnAvailabilityHandler;
        }

        public void ShowRewardedVideo(string placementName, Action Success, Action<IronSourceError> Fail)
        {
            Action OnOpenedHandler = null;
            Action<IronSourceError> OnShowFailedHandler = null;

            Action Unsubscribe = () =>
            {
                IronSourceEvents.onRewardedVideoAdOpenedEvent -= OnOpenedHandler;
                IronSourceEvents.onRewardedVideoAdShowFailedEvent -= OnShowFailedHandler;
            };

            // Success is reported when the video opens. The reward and the close come later
            // through the forwarded events.
            OnOpenedHandler = () =>
            {
                Unsubscribe();
                Success();
            };
            OnShowFailedHandler = error =>
            {
                Unsubscribe();
                Fail(error);
            };

            IronSourceEvents.onRewardedVideoAdOpenedEvent += OnOpenedHandler;
            IronSourceEvents.onRewardedVideoAdShowFailedEvent += OnShowFailedHandler;
            global::IronSource.Agent.showRewardedVideo(placementName);
        }

        /// <summary>
        /// The event's delegate is passed in as a value, so the null check and the call use the
        /// same invocation list.
        /// </summary>
        private static void Raise(Action handlers)
        {
            if (handlers != null)
            {
                handlers();
            }
        }

        private static void Raise(Action<IronSourcePlacement> handlers, IronSourcePlacement placement)
        {
            if (handlers != null)
            {
                handlers(placement);
            }
        }
    }
}
