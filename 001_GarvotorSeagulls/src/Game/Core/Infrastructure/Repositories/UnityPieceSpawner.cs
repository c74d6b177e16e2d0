/*
 * Resets a pooled piece to the origin with no rotation and parents it under the level container,
 * before callers set its final position.
 */
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure.Repositories {
    public class UnityPieceSpawner {

        readonly Transform levelContainer;

        public UnityPieceSpawner(Transform levelContainer) {
            this.levelContainer = levelContainer;
        }

        public void PutInPlace(GameObject piece) {
            piece.transform.position = Vector3.zero;
            piece.transform.rotation = Quaternion.identity;
            piece.transform.SetParent(levelContainer);
        }
    }
}
