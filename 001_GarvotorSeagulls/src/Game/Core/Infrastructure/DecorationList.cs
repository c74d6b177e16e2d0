/*
 * Holds two inspector-filled arrays of decoration prefabs, Willy and Bonzo, and hands out one
 * element from the requested array through the PickOne extension.
 */
using Garvotor.Seagulls.Generic;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class DecorationList : MonoBehaviour
    {
        public GameObject[] WillyChunksDecorations;
        public GameObject[] BonzoChunksDecorations;
        
        public GameObject GetRandomWillyDecorationPiece()
        {
            return WillyChunksDecorations.PickOne();
        }
        
        public GameObject GetRandomBonzoDecorationPiece()
        {
            return BonzoChunksDecorations.PickOne();
        }
    }
}
