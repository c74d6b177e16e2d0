/*
 * Spawns a power-up pickup at a spawn point when the probability roll succeeds and at least one of
 * the spawn's power-up types is available in this run. The type is picked by PickOne from the
 * intersection and passed to the repository with a new id and the spawn position. As in the
 * character factory, each pickup listens for out-of-bounds signals and is removed by id while it
 * still exists.
 */
using System;
using System.Collections.Generic;
using Garvotor.Seagulls.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public class PowerUpPickUp
    {
        public PowerUpPickUp(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class PowerUpPickUpFactory
    {
        private readonly PowerUpPickUps powerUpPickUps;
        private readonly Services.Ids ids;
        private readonly OutOfBoundsDestroyer outOfBoundsDestroyer;
        private readonly Func<int, bool> random;
        private readonly IEnumerable<PowerUpType> availablesPowerUps;
        private bool onColdDown;

        public PowerUpPickUpFactory(
            Services.Ids ids, PowerUpPickUps powerUpPickUps, OutOfBoundsDestroyer outOfBoundsDestroyer,
            Func<int, bool> random, IEnumerable<PowerUpType> availablesPowerUps
        )
        {
            this.ids = ids;
            this.powerUpPickUps = powerUpPickUps;
            this.outOfBoundsDestroyer = outOfBoundsDestroyer;
            this.random = random;
            // Copied into an array once, so every Intersect compares against the same fixed set.
            this.availablesPowerUps = availablesPowerUps.ToArray();
        }

        public void CreatePowerUpPickUpInChunk(PickupSpawn pickup)
        {
            // Intersect yields distinct values found in both, in the spawn's order; for example,
            // spawn {A, B, A} with available {B, A} gives {A, B}. A default spawn holding only
            // NoPowerUp yields nothing unless NoPowerUp is available.
            var pickUpPowerUpTypes = pickup.PowerUpTypes.Intersect(availablesPowerUps).ToArray();

            // random is called before the emptiness check, so a roll happens even when no type
            // qualifies.
            if(random(pickup.Probability) && pickUpPowerUpTypes.Any())
            {
                var powerUpPickup = new PowerUpPickUp(ids.Next);
                
                powerUpPickUps.AddInPlace(powerUpPickup.Id, powerUpPickup, pickup.Position, pickUpPowerUpTypes.PickOne());
                DestroyWhenOutOfBounds(powerUpPickup);
            }
        }

        private void DestroyWhenOutOfBounds(PowerUpPickUp powerUpPickUp) =>
            outOfBoundsDestroyer.WhenOutOfBounds()
                                .Where(_ => powerUpPickUps.Exists(powerUpPickUp.Id))
                                .Subscribe(_ => powerUpPickUps.Remove(powerUpPickUp.Id));
    }
}
