/*
 * Stores level chunks by int id and files each added chunk as regular, initial, tutorial or Bonzo
 * tutorial, each Add returning a Chunk. It also lists every chunk and names the one in play by a
 * string.
 */
using System;
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.Movement;
using Garvotor.Seagulls.Game.Core.Domain.Services;

namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
    public interface Chunks : Repository<Chunk>
    {
        Chunk AddRegular(Chunk chunk);
        Chunk AddInitial(Chunk chunk);
        Chunk AddTutorial(Chunk chunk);
        Chunk AddTutorialBonzo(Chunk chunk);
        IEnumerable<Chunk> GetAll { get; }
        string CurrentChunkInPlay { get; }
        void Reset();
        /// <summary>
        /// The timeline and level speed are supplied as observables by the caller after
        /// construction.
        /// </summary>
        void SetTimeline(IObservable<float> timeline);
        void SetLevelSpeed(IObservable<SpeedIncreasedMessage> levelSpeeds);
    }
}
