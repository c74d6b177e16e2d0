using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Seagulls.Game.Delivery.View
{
    /// <summary>
    /// Radial countdown for one power-up; it removes itself when the countdown ends.
    /// </summary>
    public class TimerBehaviour : MonoBehaviour
    {
        public Image TimerImage;

        public void Initialize(IObservable<float> time, float duration, Sprite timerSprite)
        {
            TimerImage.sprite = timerSprite;
            TimerImage.fillAmount = 1;
            // The fill drains as elapsed time grows, and the object is destroyed once elapsed
            // reaches duration or the stream ends. With duration 8 and 2 seconds elapsed, the fill
            // is 0.75. The countdown also ends with the object.
            time.TakeWhile(elapsed => elapsed < duration).TakeUntilDestroy(this).Subscribe(elapsed =>
                {
                    TimerImage.fillAmount = 1 - elapsed / duration;
                },
                () => Destroy(gameObject));
        }
    }
}
