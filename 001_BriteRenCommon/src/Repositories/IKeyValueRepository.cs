/*
 * Asynchronous store of class-typed objects under string keys, with save, get and delete.
 */
using System.Threading.Tasks;

namespace BriteRen.Common.Repositories
{
    public interface IKeyValueRepository
    {
        Task<TEntity> SaveAsync<TEntity>(string id, TEntity dto) where TEntity : class;
        Task<TEntity> GetAsync<TEntity>(string id) where TEntity : class;
        Task<bool> DeleteAsync(string id);
    }
}
