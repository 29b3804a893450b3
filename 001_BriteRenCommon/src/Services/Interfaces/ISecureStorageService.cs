/*
 * Generic store keyed by id and limited to reference types. SaveAsync returns a TEntity,
 * DeleteAsync returns a bool and GetDefaultId returns a string.
 */
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ISecureStorageService
    {
        Task<TEntity> SaveAsync<TEntity>(string id, TEntity dto)
            where TEntity : class;

        Task<TEntity> GetAsync<TEntity>(string id)
            where TEntity : class;

        Task<bool> DeleteAsync(string id);

        Task<string> GetDefaultId();
    }
}
