/*
 * Mock rewarded video for the editor. Pressing close records a fixed reward of amount 1 and type
 * "editor" in Reward, pushes it on OnReward, then emits close and disposes. Reward is Nothing from
 * construction until that press, so anything that reads it earlier sees no reward. The click
 * button reports leaving the application, and disposal destroys the view's object.
 */
using Functional.Maybe;
using Garvotor.Ads.Formats;
using Garvotor.Ads.UnityEditorAds.Abstractions;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.UnityEditorAds {
    /// <summary>
    /// Closing the mock video grants its reward first, then closes and disposes it.
    /// </summary>
    public class UnityEditorRewardedVideo : UnityEditorAd<UnityEditorRewardedVideoView>, IRewardedVideo {
        const string RewardType = "editor";
        const double RewardAmount = 1;

        /// <summary>
        /// A plain Subject keeps no past values, so only subscribers present at close time receive
        /// the reward.
        /// </summary>
        readonly ISubject<RewardedVideoReward> onRewardEmmiter = new Subject<RewardedVideoReward>();

        public UnityEditorRewardedVideo(string providerId, string adUnitId) : base(providerId, adUnitId) {
            Reward = Maybe<RewardedVideoReward>.Nothing;
        }

        public System.IObservable<RewardedVideoReward> OnReward {
            get { return onRewardEmmiter; }
        }

        public Maybe<RewardedVideoReward> Reward { get; private set; }

        protected override string ResourcePath {
            get { return "UnityEditorAds/RewardedVideo"; }
        }

        protected override void ConfigureAdView(UnityEditorRewardedVideoView view) {
            view.SetProviderId(providerId);
            view.SetAdUnitId(adUnitId);
            view.AddCloseButtonHandler(() => {
                // Reward is assigned before both emissions, so reward and close subscribers that
                // read Reward already find the value.
                Reward = new RewardedVideoReward(RewardType, RewardAmount).ToMaybe();
                onRewardEmmiter.OnNext(Reward.Value);
                onCloseEmmiter.OnNext(Unit.Default);
                Dispose();
            });
            view.AddClickButtonHandler(() => onLeavingApplicationEmmiter.OnNext(Unit.Default));
            view.gameObject.SetActive(true);
        }

        protected override void DisposeHandler() {
            if (view != null) {
                Object.Destroy(view.gameObject);
            }
        }
    }
}
