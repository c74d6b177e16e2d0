/*
 * Wraps one rewarded-video placement for a single showing. Show asks the wrapper to play it and,
 * once it is shown, hooks the wrapper's click, reward and close events. Each event becomes a
 * stream that emits once and then completes. Closing completes the close stream and disposes the
 * ad, which detaches the handlers and marks it expired.
 */
using Functional.Maybe;
using Garvotor.Ads.Formats;
using System;
using UniRx;

namespace Garvotor.Ads.IronSource
{
    public class IronSourceRewardedVideo : IRewardedVideo
    {
        private string placementName;
        private IIronSourceWrapper ironSourceWrapper;
        /// <summary>
        /// Only Dispose sets this and nothing clears it, so a closed instance stays expired.
        /// </summary>
        private bool expired;

        /// <summary>
        /// Every subject here completes after its first value, so a subscriber that arrives later
        /// receives only the completion.
        /// </summary>
        ISubject<Unit> close = new Subject<Unit>();
        public IObservable<Unit> OnClose
        {
            get
            {
                return close;
            }
        }

        ISubject<Unit> onLeavingApplication = new Subject<Unit>();
        public IObservable<Unit> OnLeavingApplication
        {
            get
            {
                return onLeavingApplication;
            }
        }

        ISubject<RewardedVideoReward> reward = new Subject<RewardedVideoReward>();
        public IObservable<RewardedVideoReward> OnReward
        {
            get
            {
                return reward;
            }
        }

        /// <summary>
        /// Empty until the rewarded event arrives.
        /// </summary>
        public Maybe<RewardedVideoReward> Reward { get; private set; }

        public IronSourceRewardedVideo(string placementName, IIronSourceWrapper ironSourceWrapper)
        {
            this.placementName = placementName;
            this.ironSourceWrapper = ironSourceWrapper;
            Reward = Maybe<RewardedVideoReward>.Nothing;
        }

        public bool IsExpired()
        {
            return expired;
        }

        /// <summary>
        /// Click, reward and close handlers are attached once the wrapper reports the video shown.
        /// </summary>
        public void Show()
        {
            ironSourceWrapper.ShowRewardedVideo(placementName,
                () =>
                {
                    ironSourceWrapper.OnRewardedVideoAdClickedEvent += OnRewardedVideoAdClicked;
                    ironSourceWrapper.OnRewardedVideoAdRewardedEvent += OnRewardedVideoAdRewarded;
                    ironSourceWrapper.OnRewardedVideoAdClosedEvent += OnRewardedVideoAdClosed;
                },
                IronSourceAdsUtils.ThrowIronSourceException);
        }

        private void OnRewardedVideoAdClicked(IronSourcePlacement placement)
        {
            // A click is reported as leaving the application, and the stream completes at once.
            onLeavingApplication.OnNext(Unit.Default);
            onLeavingApplication.OnCompleted();
        }

        /// <summary>
        /// Reward is set before OnNext, so a subscriber can read it from the property.
        /// </summary>
        private void OnRewardedVideoAdRewarded(IronSourcePlacement placement)
        {
            Reward = new RewardedVideoReward(placement.getRewardName(), placement.getRewardAmount()).ToMaybe();
            reward.OnNext(Reward.Value);
            // Once completed, the subject no longer passes further rewarded events on, although a
            // later one would still overwrite Reward.
            reward.OnCompleted();
        }

        private void OnRewardedVideoAdClosed()
        {
            close.OnNext(Unit.Default);
            close.OnCompleted();
            // Dispose runs after close has been published, so subscribers hear about the close
            // before the handlers come off.
            Dispose();
        }

        public void Dispose()
        {
            // This guard makes a second Dispose, such as an explicit one after the close handler
            // already ran, do nothing.
            if (expired)
            {
                return;
            }

            ironSourceWrapper.OnRewardedVideoAdClickedEvent -= OnRewardedVideoAdClicked;
            ironSourceWrapper.OnRewardedVideoAdRewardedEvent -= OnRewardedVideoAdRewarded;
            ironSourceWrapper.OnRewardedVideoAdClosedEvent -= OnRewardedVideoAdClosed;

            expired = true;
        }
    }
}
