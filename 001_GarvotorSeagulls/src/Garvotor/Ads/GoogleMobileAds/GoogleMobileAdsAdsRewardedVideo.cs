/*
 * Wraps the shared RewardBasedVideoAd. Showing it attaches handlers for leave-application, reward
 * and close, and each handler pushes into its own subject. The close handler detaches all three
 * handlers. Reward keeps the reward that was granted.
 */
using GoogleMobileAds.Api;
using Garvotor.Ads.Formats;
using UniRx;
using System;
using Functional.Maybe;

namespace Garvotor.Ads.GoogleMobileAds
{
	public class GoogleMobileAdsAdsRewardedVideo : GoogleMobileAdsAd, IRewardedVideo
	{

		readonly RewardBasedVideoAd rewardBasedVideoAd;

		ISubject<Unit> close = new Subject<Unit>();
		public override IObservable<Unit> OnClose {
			get {
				return close;
			}
		}

		ISubject<Unit> onLeavingApplication = new Subject<Unit>();
		public override IObservable<Unit> OnLeavingApplication {
			get {
				return onLeavingApplication;
			}
		}

		ISubject<RewardedVideoReward> reward = new Subject<RewardedVideoReward>();
		public IObservable<RewardedVideoReward> OnReward {
			get {
				return reward;
			}
		}

		/// <summary>
		/// Stays empty until the reward event fires during a show; after that it holds the granted
		/// type and amount.
		/// </summary>
		public Maybe<RewardedVideoReward> Reward { get; private set; }

		public GoogleMobileAdsAdsRewardedVideo(RewardBasedVideoAd rewardBasedVideoAd) {
			this.rewardBasedVideoAd = rewardBasedVideoAd;
		}

		protected override void ShowHandler() {
			// ADS ADD LEAVING APPLICATION NOTIFICATION
			EventHandler<EventArgs> OnAdLeavingApplicationHandler = (object sender, EventArgs args) => {
				onLeavingApplication.OnNext(Unit.Default);
				onLeavingApplication.OnCompleted();
			};

			// ADS ADD REWARD NOTIFICATION
			EventHandler<Reward> OnAdRewardedHandler = (_, videoReward) => {
				Reward = MaybeConvertions.ToMaybe(new RewardedVideoReward(videoReward.Type, videoReward.Amount));
				reward.OnNext(Reward.Value);
				reward.OnCompleted();
			};

			// ADS ADD ON CLOSED NOTIFICACION
			EventHandler<EventArgs> OnAdClosedHandler = null;
			OnAdClosedHandler = (_, __) => {
				// ADS REMOVE ALL HANDLERS
				rewardBasedVideoAd.OnAdLeavingApplication -= OnAdLeavingApplicationHandler;
				rewardBasedVideoAd.OnAdRewarded -= OnAdRewardedHandler;
				rewardBasedVideoAd.OnAdClosed -= OnAdClosedHandler;
				
				// CLOSE NOTIFY
				close.OnNext(Unit.Default);
				close.OnCompleted();
			};
			
			rewardBasedVideoAd.OnAdLeavingApplication += OnAdLeavingApplicationHandler;
			rewardBasedVideoAd.OnAdClosed += OnAdClosedHandler;
			rewardBasedVideoAd.OnAdRewarded += OnAdRewardedHandler;
			
			// ADS SHOW
			rewardBasedVideoAd.Show();
			expired = true;
		}
	}
}
