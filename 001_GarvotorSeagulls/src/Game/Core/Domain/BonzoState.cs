/*
 * Two states a Bonzo can be in: Active or Deactive.
 */
namespace Garvotor.Seagulls.Game.Core.Domain
{
    public enum BonzoState
    {
        Active,
        Deactive
    }
}
