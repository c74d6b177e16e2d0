/*
 * Decides which chunk types to spawn and when. GenerateChunks clears all chunks and pickups on
 * every game-mode value after the first one. It merges a Willy stream and a Bonzo stream into
 * ChunkFactory.AddChunk. Each stream is gated by WhileInGameMode for its mode and first yields a
 * fixed three-chunk opening. After that it yields one regular chunk of its mode per emitter tick.
 * The ticks are derived from deltaMovement and the factory's spawn distance, with resetEmmiter as
 * the reset signal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Generic;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using UniRx;
using GameSession = Garvotor.Seagulls.Metagame.Core.Domain.Services.GameSession;
using Ids = Garvotor.Seagulls.Game.Core.Domain.Services.Ids;

namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
	public class ChunkGenerator
	{
		private readonly GameSession session;
		private readonly IObservable<float> deltaMovement;
		private readonly ChunkFactory chunkFactory;
		private readonly IObservable<GameMode> gameMode;
		private readonly CoinPickUps coins;
		private readonly CharacterPickUps characterPickUps;
		private readonly PowerUpPickUps powerUps;
		private readonly IObservable<Unit> resetEmmiter;
		private IObservable<GameMode> gameModeChange;

		public ChunkGenerator(IObservable<float> deltaMovement, ChunkFactory chunkFactory, IObservable<GameMode> gameMode, GameSession session,
				CoinPickUps coins, CharacterPickUps characterPickUps, PowerUpPickUps powerUps, IObservable<Unit> resetEmmiter)
		{
			this.session = session;
			this.chunkFactory = chunkFactory;
			this.deltaMovement = deltaMovement;
			this.coins = coins;
			this.characterPickUps = characterPickUps;
			this.gameMode = gameMode;
			this.powerUps = powerUps;
			this.resetEmmiter = resetEmmiter;
		}

		/// <summary>
		/// An FtuxWilly of zero swaps the second opening chunk for the Willy tutorial chunk.
		/// </summary>
		private bool IsWillyTutorial => session.FtuxWilly == 0;

		private bool IsBonzoTutorial => session.FtuxBonzo == 0;

        public void GenerateChunks()
        {
            // This must be assigned before GameModeChunks runs below, because ModeChunks reads
            // this field.
            gameModeChange = gameMode;
            gameMode
                .Skip(1)
                .Subscribe(_ =>{ 
                    coins.RemoveAll();
                    characterPickUps.RemoveAll(); 
                    chunkFactory.RemoveAll(); 
                    powerUps.RemoveAll(); 
                    });

            GameModeChunks(ChunkEmitter())
                .Subscribe(chunkFactory.AddChunk);
        }

		private IObservable<Unit> ChunkEmitter()
		{
			return deltaMovement.ReseteableEmitOnThreshold(chunkFactory.DistanceToSpawnNewChunk, resetEmmiter);
		}

		private IObservable<ChunkType> GameModeChunks(IObservable<Unit> chunkEmitter)
		{
			// Both mode streams share the same emitter, and each maps its ticks to its own regular
			// chunk type.
			return Observable.Merge(
				ModeChunks(GameMode.WillyMode, WillyStartChunks, chunkEmitter.Select(_ => ChunkType.Willy)),
				ModeChunks(GameMode.BonzoMode, BonzoStartChunks, chunkEmitter.Select(_ => ChunkType.Bonzo)));
		}

		private IObservable<ChunkType> ModeChunks(GameMode targetMode, IObservable<ChunkType> startChunks, 
			IObservable<ChunkType> chunks)
		{
			// Concat sends the opening chunks before any emitter-driven ones.
			return gameModeChange.WhileInGameMode(targetMode,
				Observable.Concat(startChunks, chunks));
		}

		private IObservable<ChunkType> WillyStartChunks
		{
			get{
			// Building the list inside SelectMany reads the tutorial flag on each subscription
			// rather than once. With FtuxWilly at zero the opening is InitialWilly, Tutorial,
			// Willy; otherwise it is InitialWilly, Willy, Willy.
			return Observable.Return(Unit.Default)
				.SelectMany(_ => Chunks(
							ChunkType.InitialWilly,
							IsWillyTutorial ? ChunkType.Tutorial : ChunkType.Willy, 
							ChunkType.Willy));}
		}

		private IObservable<ChunkType> BonzoStartChunks
		{
			get{
			// The Bonzo opening is InitialBonzo followed by two BonzoTutorial chunks while
			// FtuxBonzo is zero, and two Bonzo chunks otherwise.
			return Observable.Return(Unit.Default)
				.SelectMany(_ => Chunks(
							ChunkType.InitialBonzo,
							IsBonzoTutorial ? ChunkType.BonzoTutorial : ChunkType.Bonzo,
							IsBonzoTutorial ? ChunkType.BonzoTutorial : ChunkType.Bonzo ));}
		}

		private static IEnumerable<ChunkType> Chunks(params ChunkType[] chunks)
		{
			return chunks;
		}
	}
}
