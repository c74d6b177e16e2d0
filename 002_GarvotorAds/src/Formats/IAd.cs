/*
 * Contract for a disposable, showable ad that can report expiry and raises observable close and
 * leave-application events.
 */
using UniRx;
namespace Garvotor.Ads.Formats
{
    public interface IAd : System.IDisposable
    {
        System.IObservable<Unit> OnClose { get; }
        System.IObservable<Unit> OnLeavingApplication { get; }

        bool IsExpired();

        void Show();
    }
}
