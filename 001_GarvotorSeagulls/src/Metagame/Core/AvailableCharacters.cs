/*
 * Characters on offer through MetagameServices; Bonzo is the only one listed.
 */
namespace Garvotor.Seagulls.Metagame.Core
{
    public enum AvailableCharacters
    {
        Bonzo
    }
}
