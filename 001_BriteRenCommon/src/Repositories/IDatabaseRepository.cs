/*
 * Asynchronous data access for entities of type T, covering insert, update, delete, query and
 * count. Every method except CountAsync takes an optional cancellation token, which defaults to
 * none.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Repositories
{
    public interface IDatabaseRepository<T>
    {
        Task<int> InsertAsync(T entity, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> InsertAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> UpdateAsync(T entity, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> DeleteAsync(T entity, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// Takes its own type parameter, TEntity, which is independent of T.
        /// </summary>
        Task<int> DeleteAllAsync<TEntity>(CancellationToken cancellationToken = default(CancellationToken));

        Task<T> GetFirstAsync(CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// The filter expression is optional and defaults to null.
        /// </summary>
        Task<List<T>> GetAsync(Expression<Func<T, bool>> expression = null, CancellationToken cancellationToken = default(CancellationToken));

        /// <summary>
        /// FindAsync requires an expression; unlike GetAsync, it has no default.
        /// </summary>
        Task<T> FindAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> CountAsync();
    }
}
