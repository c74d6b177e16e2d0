/*
 * Describes one level segment: its type, its difficulty and the coin, pickup and power-up spawn
 * points it carries.
 */
using Garvotor.Seagulls.Game.Core.Domain.Pieces.Coins;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Generic;
using UnityEngine;
using Random = System.Random;
using System;
using System.Collections.Generic;

namespace Garvotor.Seagulls.Game.Core.Domain.LevelGeneration
{
	public class Chunk
	{
		/// <summary>
		/// Spawn collections start as empty arrays and can be replaced later; difficulty defaults
		/// to Easy.
		/// </summary>
		public Chunk(ChunkType type, ChunkDifficulty difficulty = ChunkDifficulty.Easy)
		{
			Type = type;
			Difficulty = difficulty;
			CoinPositions = new Coordinate3D[0];
			Pickups = new PickupSpawn[0];
			PowerUps = new PickupSpawn[0];
		}

		/// <summary>
		/// Id comes from GetHashCode, which Chunk does not override.
		/// </summary>
		public int Id => GetHashCode();
		
		public ChunkType Type { get; }

		public ChunkDifficulty Difficulty { get; }

		public IEnumerable<Coordinate3D> CoinPositions { get; set; }

		public IEnumerable<PickupSpawn> Pickups { get; set; }

		public IEnumerable<PickupSpawn> PowerUps { get; set; }
	}
}
