/*
 * An id exists when the repository's Get returns a non-null value for it.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public static class RepositoryExtensions
    {
        public static bool Exists<T>(this Repository<T> repository, int id) => repository.Get(id) != null;
    }
}
