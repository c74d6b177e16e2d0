/*
 * Generic store keyed by int id: add, remove and get one entity.
 */
namespace Garvotor.Seagulls.Game.Core.Domain.Services
{
    public interface Repository<T>
    {
        void Add(int id, T entity);
        void Remove(int id);
        T Get(int id);
    }
}
