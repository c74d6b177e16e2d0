/*
 * Routes keyboard input and pickups to domain actions. DevToolsPresenter binds keys to test
 * power-ups and to mode switches. PickUpsPresenter turns each item the player picks up into the
 * power-up, coin or mode-switch action for that item's kind.
 */
using System;
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Actions;
using Garvotor.Seagulls.Game.Core.Actions.Modes;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Generic;
using UnityEngine;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using UniRx;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.Game
{
    public static class DevToolsPresenter
    {
        public static void DoSubscriptions(Subscriber subscriber, DomainActions actions, KeyboardInput input)
        {
            // Keys A, D, S and F test Boots, DoubleCoins, CoinMagnet and DoubleGoalScore; each key
            // event is replaced by its power-up type.
            subscriber.Subscribe<PowerUpType>
            (
                actions.PowerUpAction.DoTest,
                input.OnKeyDown(KeyCode.A).Select(_ => PowerUpType.Boots)
            );
            subscriber.Subscribe<PowerUpType>
            (
                actions.PowerUpAction.DoTest,
                input.OnKeyDown(KeyCode.D).Select(_ => PowerUpType.DoubleCoins)
            ); 
            subscriber.Subscribe<PowerUpType>
            (
                actions.PowerUpAction.DoTest,
                input.OnKeyDown(KeyCode.S).Select(_ => PowerUpType.CoinMagnet)
            );
            subscriber.Subscribe<PowerUpType>
            (
                actions.PowerUpAction.DoTest,
                input.OnKeyDown(KeyCode.F).Select(_ => PowerUpType.DoubleGoalScore)
            );
            
            // Number keys 1 and 2 switch directly to Willy mode and Bonzo mode.
            subscriber.Subscribe(actions.SwitchToWillyMode.Do, input.OnKeyDown(KeyCode.Alpha1));
            subscriber.Subscribe(actions.SwitchToBonzoMode.Do, input.OnKeyDown(KeyCode.Alpha2));
        }
        
        
    }
    
    public class PickUpsPresenter
    {
        private readonly PowerUpAction pickPowerUp;
        private readonly CoinPickUpAction pickCoin;
        private readonly SwitchToBonzoModeAction switchToBonzo;
        
        /// <summary>
        /// The three actions are taken from DomainActions once, and the pickup stream for playerId
        /// is subscribed right here, so constructing the presenter is enough to wire it.
        /// </summary>
        public PickUpsPresenter(Subscriber subscriber, DomainActions actions, GameServices services, int playerId)
        {
            pickPowerUp = actions.PowerUpAction;
            pickCoin = actions.CoinPickUp;
            switchToBonzo = actions.SwitchToBonzoMode;
            subscriber.Subscribe<PickedUpItemMessage>(
                OnPickedUpItem,
                services.GetCollisions.PickedUpItem(playerId));
        }

        private void OnPickedUpItem(PickedUpItemMessage pickedUpItem)
        {
            // Pickup kinds do not map one-to-one onto power-up names: Magnet becomes CoinMagnet
            // and DoubleGoals becomes DoubleGoalScore. Coins and power-ups pass the item Id, while
            // a Bonzo pickup only switches mode.
            Match.MatchValue<PickupType, Action>(pickedUpItem.PickupType, null)
                .To(PickupType.Boots, () => pickPowerUp.Do(PowerUpType.Boots, pickedUpItem.Id))
                .To(PickupType.Magnet, () => pickPowerUp.Do(PowerUpType.CoinMagnet, pickedUpItem.Id))
                .To(PickupType.DoubleCoins, () => pickPowerUp.Do(PowerUpType.DoubleCoins, pickedUpItem.Id))
                .To(PickupType.DoubleGoals, () => pickPowerUp.Do(PowerUpType.DoubleGoalScore, pickedUpItem.Id))
                .To(PickupType.Coin, () => pickCoin.Do(pickedUpItem.Id))
                .To(PickupType.Bonzo, () => switchToBonzo.Do())
            .Map();
        }
    }
}
