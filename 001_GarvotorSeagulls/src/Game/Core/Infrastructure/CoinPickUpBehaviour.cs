/*
 * Marks a coin pickup that reports PickupType.Coin and carries an Id set by other code. It swaps
 * the mesh material between the double-coin and single-coin looks.
 */
using Garvotor.Seagulls.Game.Core.Domain.LevelGeneration;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class CoinPickUpBehaviour : MonoBehaviour, PickupBehaviour
    {
        public MeshRenderer Mesh;
        public Material DoubleCoinMesh;
        public Material SingleCoinMesh;

        public int Id { get; set; }

        public PickupType GetPickupType()
        {
            return PickupType.Coin;
        }

        public void SetDoubleCoin()
        {
            Mesh.material = DoubleCoinMesh;
        }
        
        public void SetSingleCoin()
        {
            Mesh.material = SingleCoinMesh;
        }
    }
}
