/*
 * Moves the level and switches scenery in response to domain events. Forward player movement
 * becomes the level container's z position, and each game mode change both swaps the background
 * and sets the Bonzo floor for that mode. The collaborators are kept in fields so the subscribed
 * handlers can reach them after construction.
 */
using Garvotor.Seagulls.Game.Core;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Delivery.Scene;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Presentation.Game
{
    public class WorldPresenter
    {
        private readonly Transform container;
        private readonly BackgroundSwapper background;
        private readonly BonzoFloorActivator bonzoFloorActivator;

        public WorldPresenter(Subscriber subscriber, DomainEvents domainEvents, Transform container, BackgroundSwapper background, BonzoFloorActivator bonzoFloorActivator)
        {
            this.container = container;
            this.background = background;
            this.bonzoFloorActivator = bonzoFloorActivator;
            subscriber.Subscribe<float>(UpdateLevelContainerPosition, domainEvents.FrontalPlayerMovement);
            subscriber.Subscribe<GameMode>(SwapBackground, domainEvents.OnGameModeChanged);
            subscriber.Subscribe<GameMode>(ActivateBonzoFloor, domainEvents.OnGameModeChanged);
        }

        private void SwapBackground(GameMode mode)
        {
            background.SetBackground(mode);
        }

        private void UpdateLevelContainerPosition(float position)
        {
            // x and y are reset to zero on every update; only the forward distance is carried, as
            // z.
            container.position = new Vector3(0, 0, position);
        }

        private void ActivateBonzoFloor(GameMode gameMode)
        {
            bonzoFloorActivator.SetActive(gameMode);
        }
    }
}
