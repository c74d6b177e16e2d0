/*
 * Turns a chain of path nodes into evenly spaced coin positions and lets the chain be edited in
 * the scene. CoinSpawnPositions clears cached state and builds one segment per consecutive node
 * pair, summing their Magnitudes. It sets the spacing to total length divided by CoinAmount, then
 * fills each segment at that spacing. The gizmo and node-editing methods work on the same
 * PathNodes list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public class CoinPath : MonoBehaviour
    {
        public int CoinAmount;
        public List<Transform> PathNodes;
        
        private List<Segment> segments;
        private float totalPathLength;
        private float distanceBetweenCoins;

        /// <summary>
        /// Each segment gets (int)(Magnitude / spacing) points from its start, excluding its end,
        /// so truncation can give fewer than CoinAmount: segments 3 and 3 with CoinAmount 5 give
        /// spacing 1.2, then 2 coins each, 4 in all.
        /// </summary>
        public IEnumerable<Vector3> CoinSpawnPositions()
        {
            // Reset must run first because CalculateSegments appends to segments and adds onto
            // totalPathLength.
            Reset();
            CalculateSegments();
            var coins = new List<Vector3>();
            foreach (var segment in segments)
            {
                var coinsToFill = (int)(segment.Magnitude / distanceBetweenCoins);
                var increment = 1f / coinsToFill;
                for (var i = 0; i < coinsToFill; i++)
                {
                    var pos = Vector3.Lerp(segment.PointA, segment.PointB, increment * i);
                    coins.Add(pos);
                }
            }

            return coins;
        }

        private void Reset()
        {
            segments = new List<Segment>();
            totalPathLength = 0;
        }

        private void CalculateSegments()
        {
            if (PathNodes.Count > 1)
            {
                for (var i = 0; i < PathNodes.Count - 1; i++)
                {
                    var segment = new Segment(PathNodes[i].position, PathNodes[i + 1].position);
                    segments.Add(segment);
                    totalPathLength += segment.Magnitude;
                }
            }
            distanceBetweenCoins = totalPathLength / CoinAmount;
        }

        public void OnDrawGizmos()
        {
            if (PathNodes.Count > 1)
            {
                for (var i = 0; i < PathNodes.Count - 1; i++)
                {
                    Gizmos.color = Color.white;
                    Gizmos.DrawLine(PathNodes[i].position, PathNodes[i + 1].position);
                }
            }
        }
        
        public void CreateNode()
        {
            var newNode = new GameObject();
            newNode.transform.SetParent(transform);
            // A new node goes one world unit forward of the last node, or at the parent's origin
            // when it is the first.
            if (PathNodes.Any())
                newNode.transform.position = PathNodes.Last().position + Vector3.forward;
            else
                newNode.transform.localPosition = Vector3.zero;

            newNode.name = $"Node{PathNodes.Count}";
            PathNodes.Add(newNode.transform);
        }

        public void DeleteLastNode()
        {
            if (PathNodes.Any())
                PathNodes.Remove(PathNodes.Last());
        }
    }
}
