// Stand-in for the Google Mobile Ads Unity plugin (GoogleMobileAds.Api): a plain ad service. A load answers on a
// later frame (failed for an empty ad unit id); Show raises opening now, and (rewarded, then) closed on the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static string AppId { get; private set; }

        public static void Initialize(string appId) => AppId = appId;
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    /// <summary>The load and show behaviour the three ad formats share.</summary>
    public abstract class Ad
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        /// <summary>
        /// This stub never raises this event, while the real plugin raises it when a tap on the ad
        /// takes the user out of the app.
        /// </summary>
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        protected void Load(string adUnitId) =>
            Engine.NextFrame(() =>
            {
                if (!string.IsNullOrEmpty(adUnitId))
                {
                    OnAdLoaded?.Invoke(this, EventArgs.Empty);
                }
                else
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill: empty ad unit id" });
                }
            });

        protected void Open(Action beforeClose)
        {
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            Engine.NextFrame(() =>
            {
                beforeClose();
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            });
        }
    }

    public class InterstitialAd : Ad
    {
        private readonly string adUnitId;

        public InterstitialAd(string adUnitId) => this.adUnitId = adUnitId;

        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request) => Load(adUnitId);

        /// <summary>
        /// This opens and closes even if no load has succeeded, while the real plugin shows nothing
        /// until an ad has loaded.
        /// </summary>
        public void Show() => Open(() => { });

        public void Destroy() => Destroyed = true;
    }

    public class RewardBasedVideoAd : Ad
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load(adUnitId);

        /// <summary>
        /// This always grants one reward of type coins, while the real reward's type and amount
        /// come from the ad unit's settings.
        /// </summary>
        public void Show() => Open(() => OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 }));
    }

    public class BannerView : Ad
    {
        private readonly string adUnitId;

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Size = size;
            Position = position;
        }

        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool Visible { get; private set; }
        public bool Destroyed { get; private set; }

        public void LoadAd(AdRequest request)
        {
            Visible = true;
            Load(adUnitId);
        }

        public void Show() => Visible = true;

        public void Hide() => Visible = false;

        public void Destroy()
        {
            Visible = false;
            Destroyed = true;
        }
    }
}
