/*
 * Bundles the collaborators the game core reaches: input, the float timeline, coin, character and
 * power-up pickup repositories, chunks, the metagame session, collisions, surroundings and
 * landable detection, plus a random int source.
 */
using System;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface GameServices
    {
        InputService GetInputService { get; }
        IObservable<float> GetTimeline { get; }
        CoinPickUps GetCoinPickUps { get; }
        CharacterPickUps GetCharacterPickUps { get; }
        Chunks GetChunks { get; }
        GameSession GetGameSession { get; }
        Collisions GetCollisions { get; }
        Surroundings GetSurroundings { get; }
        LandableDetection GetLandableDetection { get; }
        PowerUpPickUps GetPowerUpPickUps { get; }
        /// <summary>
        /// Both bounds go to the implementation, which decides whether max is inclusive.
        /// </summary>
        int GetRandom(int min, int max);
    }
}
