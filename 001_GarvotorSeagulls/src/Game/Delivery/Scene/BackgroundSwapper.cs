/*
 * Swaps the background mesh's material for the one configured for the given game mode in
 * Backgrounds.
 */
using System.Linq;
using Garvotor.Seagulls.Game.Core.Domain;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.Scene
{
    public class BackgroundSwapper : MonoBehaviour
    {
        public BackgroundType[] Backgrounds;
        public MeshRenderer BackgroundMesh;
        
        public void SetBackground(GameMode gameMode)
        {
            BackgroundMesh.material = GetMaterial(gameMode);
        }

        private Material GetMaterial(GameMode gameMode)
        {
            // First throws InvalidOperationException when no entry matches the mode, and with
            // duplicate modes the earliest entry wins.
            return Backgrounds.First(b => b.Mode == gameMode).Material;
        }
    }
}
