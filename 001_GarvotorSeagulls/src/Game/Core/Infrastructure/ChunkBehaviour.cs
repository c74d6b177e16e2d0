/*
 * On Start, fills a chunk with randomly chosen decoration objects. It reads a DecorationList from
 * the parent object and collects the transforms under DecorationSpawnPoints. It then draws a
 * random number of those points through Lottery and instantiates one random piece under each drawn
 * point. Bonzo or Willy pieces are chosen according to ChunkType.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using Garvotor.Seagulls.Generic;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class ChunkBehaviour : MonoBehaviour
    {
        public int Id { get; set; }

        public ChunkType ChunkType;
        public ChunkDifficulty Difficulty;
        public float Length;

        public GameObject DecorationSpawnPoints;

        DecorationList decoList;

        void Start()
        {
            // Requires a parent object with a DecorationList component, because decoList is used
            // to pick every piece.
            decoList = transform.parent.GetComponent<DecorationList>();

            if (DecorationSpawnPoints != null)
            {
                var availableSpots = GetAvailableSpots();
                var decorationCount = GetDecorationCount(availableSpots);

                foreach (var spawnPoint in availableSpots.Lottery(decorationCount))
                    Instantiate(GetRandomDecorationPiece(), spawnPoint);
            }
        }

        private static int GetDecorationCount(List<Transform> availableSpots)
        {
            // Integer Random.Range excludes the maximum, so 6 spots give 3 to 5 decorations and
            // never all six, while a single spot gives 0.
            return Random.Range(availableSpots.Count / 2, availableSpots.Count);
        }

        private List<Transform> GetAvailableSpots()
        {
            // GetComponentsInChildren also returns the root's own transform, which the filter
            // removes so that only descendants serve as spots.
            return DecorationSpawnPoints
                .GetComponentsInChildren<Transform>()
                .Where(t => t != DecorationSpawnPoints.transform)
                .ToList();
        }

        GameObject GetRandomDecorationPiece()
        {

            // BonzoTutorial shares the Bonzo pieces, and any other chunk type falls through to
            // Willy pieces.
            switch (ChunkType) {
                case ChunkType.BonzoTutorial:
                case ChunkType.Bonzo:
                    return this.decoList.GetRandomBonzoDecorationPiece();
                case ChunkType.Willy:
                    return this.decoList.GetRandomWillyDecorationPiece();
            }
            return this.decoList.GetRandomWillyDecorationPiece();

        }
    }
}
