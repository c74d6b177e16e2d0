/*
 * Metagame entry point that gives the game configuration, the available characters and power-up
 * types, and the metrics service.
 */
using System.Collections.Generic;
using Garvotor.Seagulls.Game.Core.Domain.Powerups;
using Garvotor.Seagulls.Game.Core.Domain.Services;
using Garvotor.Seagulls.Metagame.Core.Infrastructure.Metrics;

namespace Garvotor.Seagulls.Metagame.Core
{
    public interface MetagameServices
    {
        GameConfiguration Configuration { get; }
        IEnumerable<AvailableCharacters> AvailableCharacters { get; }
        IEnumerable<PowerUpType> AvailablePowerUps { get; }
        MetricsService GetMetricsService();
    }
}
