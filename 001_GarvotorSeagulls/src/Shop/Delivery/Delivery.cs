/*
 * Holds the shop views assigned in the scene. It builds the ShopPresenter on the first read of the
 * ShopPresenter property and returns that same instance on later reads.
 */
using System;
using Garvotor.Seagulls.Shop.Delivery.UI;
using Garvotor.Seagulls.Shop.Presentation;
using UnityEngine;

namespace Garvotor.Seagulls.Shop.Delivery
{
    [Serializable]
    public class Delivery
    {
        public ShopCharactersView ShopCharactersView;
        public ShopPowerUpsView ShopPowerUpsView;
        public ShopView ShopView;
        
        private ShopCharactersPresenter shopCharactersPresenter;
        private ShopPowerUpsPresenter shopPowerUpsPresenter;
        private ShopPresenter shopPresenter;

        public ShopPresenter ShopPresenter => Single(ref shopPresenter, CreateShopPresenter);

        private ShopPresenter CreateShopPresenter() => new ShopPresenter(ShopView);

        private static T Single<T>(ref T reference, Func<T> constructor) where T : class
        {
            // The first call stores the constructed object in the field. A null result would be
            // stored as null, so the constructor would run again on the next read.
            return reference ?? (reference = constructor());
        }
    }
}
