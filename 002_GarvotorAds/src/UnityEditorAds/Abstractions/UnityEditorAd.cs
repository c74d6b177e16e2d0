/*
 * Ads shown in the Unity editor as prefab views. Show loads a view of type T from Resources at
 * ResourcePath, instantiates it and lets the subclass configure it; a second Show calls
 * AlreadyShownHandler instead. Dispose marks the ad expired, which AdHandler then treats as
 * unusable, and runs the subclass cleanup. Protected subjects let subclasses emit close and
 * leaving events.
 */
using Garvotor.Ads.Formats;
using UniRx;
using UnityEngine;

namespace Garvotor.Ads.UnityEditorAds.Abstractions {
    public abstract class UnityEditorAd<T> : IAd where T : UnityEditorAdView {

        protected readonly string providerId;
        protected readonly string adUnitId;
        protected T view;
        protected abstract string ResourcePath { get; }
        bool expired;

        abstract protected void ConfigureAdView(T view);
        abstract protected void DisposeHandler();

        protected readonly ISubject<Unit> onCloseEmmiter = new Subject<Unit>();
        protected readonly ISubject<Unit> onLeavingApplicationEmmiter = new Subject<Unit>();

        protected UnityEditorAd(string providerId, string adUnitId) {
            this.providerId = providerId;
            this.adUnitId = adUnitId;
        }

        public System.IObservable<Unit> OnClose {
            get { return onCloseEmmiter; }
        }

        public System.IObservable<Unit> OnLeavingApplication {
            get { return onLeavingApplicationEmmiter; }
        }

        public bool IsExpired() {
            return expired;
        }

        public virtual void Show() {
            // view is set only by the first Show, so a non-null view means this ad was already
            // displayed; the default AlreadyShownHandler does nothing.
            if (view != null) {
                Debug.Log("ad was already shown, calling fallback AlreadyShownHandler()");
                AlreadyShownHandler();
                return;
            }

            // If no asset of type T exists at ResourcePath, Load returns null and Instantiate
            // throws, which AdHandler.Show reports as ShowFailedException.
            var prefab = Resources.Load<T>(ResourcePath);
            view = Object.Instantiate(prefab);
            ConfigureAdView(view);
        }

        virtual protected void AlreadyShownHandler() {
        }

        public void Dispose() {
            // The flag is set first, so IsExpired is true even if DisposeHandler throws.
            expired = true;
            DisposeHandler();
        }
    }
}
