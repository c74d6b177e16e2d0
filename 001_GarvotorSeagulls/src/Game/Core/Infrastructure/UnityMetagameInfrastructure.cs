/*
 * Builds one session and shares it with the ads service and the shop item provider, so both work
 * from the same unlocks and uses. The metrics service is created before the ads service because
 * the ads service takes it as an argument. The character and power-up lists are rebuilt from the
 * session on every read, so they reflect unlocks made after construction.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core;
using Garvotor.Seagulls.Metagame.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core.Infrastructure;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;
using Garvotor.Seagulls.Metagame.Infrastructure;
using UnityEngine;
using Character = Garvotor.Seagulls.Metagame.Core.AvailableCharacters;

namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    /// <summary>
    /// The metagame's services for one scene: the configuration asset, what the shop has unlocked,
    /// metrics, ads and the power-up uses. Metrics log to the console in the editor.
    /// </summary>
    public class UnityMetagameInfrastructure : MetagameServices
    {
        private readonly UnityGameConfiguration configuration;
        private readonly GameSession session;

        public UnityMetagameInfrastructure(UnityGameConfiguration configuration)
        {
            this.configuration = configuration;
            // Each instance creates its own UnityGameSession, and all of this instance's services
            // share it.
            session = new UnityGameSession();
            MetricsService = new MetricsService(configuration.AmplitudeKey, Application.isEditor);
            UnityAdsService = new UnityAdsService(session, configuration, MetricsService);
            ShopItemProvider = new ShopItemProvider(session);
        }

        public GameConfiguration Configuration => configuration;

        public IEnumerable<Character> AvailableCharacters
        {
            get
            {
                // Bonzo is the only character that can appear here. Any flag value other than 1
                // counts as locked, and nothing unlocked gives an empty list.
                var characters = new List<Character>();
                if (session.BonzoUnlocked == 1)
                    characters.Add(Character.Bonzo);
                return characters;
            }
        }

        public IEnumerable<PowerUpType> AvailablePowerUps
        {
            get
            {
                // The order is fixed as Boots, DoubleCoins, CoinMagnet, DoubleGoalScore, and each
                // flag must equal exactly 1 to be listed.
                var powerUps = new List<PowerUpType>();
                if (session.BootsUnlocked == 1)
                    powerUps.Add(PowerUpType.Boots);
                if (session.DoubleCoinsUnlocked == 1)
                    powerUps.Add(PowerUpType.DoubleCoins);
                if (session.CoinsMagnetUnlocked == 1)
                    powerUps.Add(PowerUpType.CoinMagnet);
                if (session.DoubleGoalScoreUnlocked == 1)
                    powerUps.Add(PowerUpType.DoubleGoalScore);
                return powerUps;
            }
        }

        public MetricsService MetricsService { get; }

        public UnityAdsService UnityAdsService { get; }

        public ShopItemProvider ShopItemProvider { get; }

        /// <summary>
        /// Returns the same instance as the MetricsService property.
        /// </summary>
        public MetricsService GetMetricsService()
        {
            return MetricsService;
        }
    }
}
