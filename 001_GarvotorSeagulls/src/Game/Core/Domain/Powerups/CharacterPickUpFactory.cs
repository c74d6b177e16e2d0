/*
 * Decides whether a spawn point in a chunk gets a character pickup and, if it does, registers the
 * pickup and arranges its removal. The constructor turns mode changes and the timeline into the
 * onColdDown flag. CreateCharacterPickUpInChunk reads that flag before rolling the spawn's
 * probability, and creates a pickup only when Bonzo is among the available characters. For
 * example, with a cooldown of 2 and ticks of 0.5, the totals 0.5 to 2.0 keep the cooldown on, and
 * the tick that reaches 2.5 clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core;
using UniRx;

namespace Garvotor.Seagulls.Game.Core.Domain.Powerups
{
    public class CharacterPickUp
    {
        public CharacterPickUp(int id)
        {
            Id = id;
        }

        public int Id { get; }
    }

    public class CharacterPickUpFactory
    {
        private readonly CharacterPickUps characterPickUps;
        private readonly Services.Ids ids;
        private readonly OutOfBoundsDestroyer outOfBoundsDestroyer;
        /// <summary>
        /// Takes a spawn probability and returns whether this spawn happens; PickupSpawn defaults
        /// the probability to 100.
        /// </summary>
        private readonly Func<int, bool> random;
        private readonly AvailableCharacters[] availableCharacters;
        private bool onColdDown;

        public CharacterPickUpFactory(
            Services.Ids ids, CharacterPickUps characterPickUps, OutOfBoundsDestroyer outOfBoundsDestroyer,
            IObservable<float> timeLine, IObservable<GameMode> currentMode, float bonzoPickUpColdDown,
            Func<int, bool> random, IEnumerable<AvailableCharacters> availableCharacters
        )
        {
            this.ids = ids;
            this.characterPickUps = characterPickUps;
            this.outOfBoundsDestroyer = outOfBoundsDestroyer;
            this.random = random;
            // Copied into an array once, so the Bonzo check always runs against the set given at
            // construction.
            this.availableCharacters = availableCharacters.ToArray();
            // Each switch into WillyMode starts a cooldown, in place of any still running, that ends
            // once the summed timeline deltas pass bonzoPickUpColdDown; no character pickups spawn
            // while it runs.
            currentMode.Where(x => x == GameMode.WillyMode)
                       .Do(_ => onColdDown = true)
                       .Select(
                            _ => timeLine.Scan(0f, (total, delta) => total + delta)
                                         .TakeWhile(x => x <= bonzoPickUpColdDown)
                                         .LastOrDefault()
                        )
                       .Switch()
                       .Subscribe(_ => onColdDown = false);
        }

        public void CreateCharacterPickUpInChunk(PickupSpawn pickup)
        {
            // Because of short-circuit order, random is not called while the cooldown runs.
            if(onColdDown || !random(pickup.Probability)) return;

            if(availableCharacters.Contains(AvailableCharacters.Bonzo))
            {
                // Ids come from the shared counter, so they don't clash with ids handed to other
                // pickups from the same instance.
                var characterPickUp = new CharacterPickUp(ids.Next);
                characterPickUps.AddInPlace(characterPickUp.Id, characterPickUp, pickup.Position);
                DestroyWhenOutOfBounds(characterPickUp);
            }
        }

        /// <summary>
        /// The Exists check turns any later out-of-bounds signal into a no-op once this pickup has
        /// left the repository.
        /// </summary>
        private void DestroyWhenOutOfBounds(CharacterPickUp characterPickup) =>
            outOfBoundsDestroyer.WhenOutOfBounds()
                                .Where(_ => characterPickUps.Exists(characterPickup.Id))
                                .Subscribe(_ => characterPickUps.Remove(characterPickup.Id));
    }
}
