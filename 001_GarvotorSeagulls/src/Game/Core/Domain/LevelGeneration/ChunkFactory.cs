/*
 * Builds and places level chunks and their contents. AddChunk registers a new chunk in the Chunks
 * store according to its type and spawns coins with fresh ids at the chunk's coin positions. It
 * also creates the chunk's character pickups and power-ups through their factories. It then
 * subscribes so that, on every out-of-bounds signal, the chunk and its coins are removed if they
 * are still present. RemoveAll clears the whole store.
 */
using System;
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.Pieces;
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Generic;
using UniRx;
using UnityEngine;
using Random = System.Random;
using System.Linq;

namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
	
	public class ChunkFactory
	{
		private readonly Chunks chunks;
		private readonly OutOfBoundsDestroyer outOfBoundsDestroyer;
		private readonly DifficultyService difficultyService;
		private readonly CoinPickUps coins;
		private readonly CharacterPickUpFactory characterPickupFactory;
		private readonly PowerUpPickUpFactory powerUpPickUpFactory;
		private readonly Ids ids;

		public ChunkFactory(Chunks chunks, OutOfBoundsDestroyer outOfBoundsDestroyer, float distanceToSpawnChunk, 
			DifficultyService difficultyService, CoinPickUps coins, CharacterPickUpFactory characterPickupFactory, 
            PowerUpPickUpFactory powerUpPickUpFactory, Ids ids)
		{
			this.difficultyService = difficultyService;
			this.coins = coins;
			this.characterPickupFactory = characterPickupFactory;
			this.ids = ids;
			this.chunks = chunks;
			this.outOfBoundsDestroyer = outOfBoundsDestroyer;
			this.powerUpPickUpFactory = powerUpPickUpFactory;
			DistanceToSpawnNewChunk = distanceToSpawnChunk;
		}

        /// <summary>
        /// Movement distance between chunk spawns; ChunkGenerator reads it to pace its emitter.
        /// </summary>
        public float DistanceToSpawnNewChunk { get; }

		public void AddChunk(ChunkType chunkType)
		{
			// From here on the code uses the chunk returned by the store. The locally built Chunk
			// has empty spawn collections, so coins, pickups and power-ups can only come from the
			// returned instance.
			var chunk = CreateChunk(chunkType);
			var coinPickUps = CreateCoinPickUps(chunk);
			AddCoins(coinPickUps);
			DestroyCoinsWhenOutOfBounds(coinPickUps);
			DestroyChunkWhenOutOfBounds(chunk);
			AddPickups(chunk.Pickups);
			AddPowerups(chunk.PowerUps);
		}

		private void AddPickups(IEnumerable<PickupSpawn> chunkPickups)
		{
			foreach (var pickup in chunkPickups)
			{
				characterPickupFactory.CreateCharacterPickUpInChunk(pickup);
			}
		}

		private void AddPowerups(IEnumerable<PickupSpawn> chunkPowerUps){
			foreach (var pickup in chunkPowerUps){
				powerUpPickUpFactory.CreatePowerUpPickUpInChunk(pickup);
			}
		}

        /// <summary>
        /// Removes every chunk by id and then resets the store.
        /// </summary>
        public void RemoveAll()
        {
           foreach(int id in chunks.GetAll.Select(chunk => chunk.Id))
           {
                chunks.Remove(id);
           }
           chunks.Reset();
        }
		
		/// <summary>
		/// Initial and tutorial types go to their own store methods with the default Easy
		/// difficulty. Any other type becomes a regular chunk whose difficulty comes from the
		/// difficulty service.
		/// </summary>
		private Chunk CreateChunk(ChunkType chunkType)
		{
			switch(chunkType){
				case ChunkType.InitialBonzo:
					return AddInitialChunk(ChunkType.InitialBonzo);
				case ChunkType.InitialWilly:
					return AddInitialChunk(ChunkType.InitialWilly);
				case ChunkType.Tutorial:
					return AddTutorialChunk();
				case ChunkType.BonzoTutorial:
					return AddTutorialBonzoChunk();
				default:
					return AddRegularChunk(chunkType);
			}
		}
		private Chunk AddInitialChunk(ChunkType chunkTypeInitial)
		{
			var chunk = new Chunk(chunkTypeInitial);
			return chunks.AddInitial(chunk);
		}

		private Chunk AddTutorialChunk()
		{
			var chunk = new Chunk(ChunkType.Tutorial);
			return chunks.AddTutorial(chunk);
		}

		private Chunk AddTutorialBonzoChunk()
		{
			var chunk = new Chunk(ChunkType.BonzoTutorial);
			return chunks.AddTutorialBonzo(chunk);
		}

		private Chunk AddRegularChunk(ChunkType type)
		{
			var chunk = new Chunk(type, difficultyService.GetChunkDifficulty);
			return chunks.AddRegular(chunk);
		}
	
		/// <summary>
		/// Each coin position gets its own id from ids.Next. ToArray fixes the set, so the
		/// out-of-bounds subscription sees the same ids that were added rather than re-running the
		/// lazy Select and minting new ones.
		/// </summary>
		private CoinPickUp[] CreateCoinPickUps(Chunk chunk)
		{
			return chunk.CoinPositions
				.Select(position => new CoinPickUp(ids.Next, position))
				.ToArray();
		}
		
		private void AddCoins(CoinPickUp[] coinPickUps)
		{
			foreach (CoinPickUp coinPickUp in coinPickUps)
			{
				coins.AddInPlace(coinPickUp);
			}
		}

		private void DestroyCoinsWhenOutOfBounds(CoinPickUp[] coinPickUps)
		{
			// Each out-of-bounds signal expands into this chunk's coin ids, and the Exists check
			// skips coins that are no longer in the store.
			outOfBoundsDestroyer.WhenOutOfBounds()
				.SelectMany(_ => coinPickUps.Select(pickup => pickup.Id))
				.Where(coin => coins.Exists(coin))
				.Subscribe( coin => coins.Remove(coin) );
		}

		private void DestroyChunkWhenOutOfBounds(Chunk chunk)
		{
			// Once the chunk is gone, the Exists check makes later signals do nothing.
			outOfBoundsDestroyer.WhenOutOfBounds()
				.Where(_ => chunks.Exists(chunk.Id))
				.Subscribe( _ => chunks.Remove(chunk.Id) );
		}
	}
}
