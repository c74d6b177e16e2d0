/*
 * Unity component that, on Start, wires the shop's Home button to load the start scene and to play
 * the back-button sound.
 */
using System;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Garvotor.Seagulls.Shop.Delivery
{
    public class ShopContext : MonoBehaviour
    {
        public Delivery Delivery;

        private void Start()
        {
            // Reading Delivery.ShopPresenter here creates the presenter, which also subscribes the
            // tab, confirm and cancel buttons.
            Subscribe(GoHome, Delivery.ShopPresenter.OnHome);
            Subscribe(_ => UnitySoundSystem.Instance.PlaySfx(SfxEvents.UiButtonBack), Delivery.ShopPresenter.OnHome);
        }

        private static void GoHome(Unit _)
        {
            SceneManager.LoadScene(ScenesConfiguration.Start.SceneName);
        }
        
        private void Subscribe<T>(Action<T> subscriber, IObservable<T> to)
        {
            // TakeUntilDestroy ends the subscription when this component is destroyed, so the
            // handlers stop with it.
            to.TakeUntilDestroy(this).Subscribe(subscriber);
        }
        
        private void Subscribe<T>(Action subscriber, IObservable<T> to)
        {
            // This overload discards the emitted value and calls a parameterless action.
            to.TakeUntilDestroy(this).Subscribe(_ =>  subscriber());
        }
    }
}
