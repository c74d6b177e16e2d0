/*
 * Feature flags: debug, production, local configuration, editor mode and ads.
 */
namespace Garvotor.Seagulls.Game.Core.Infrastructure
{
    public enum Features
    {
        DebugMode,
        Production,
        LocalConfiguration,
        EditorMode,
        Ads
    }
}
