/*
 * Wraps one SQLite table behind async insert, update, delete and query calls on the connection
 * taken from SqliteDataContext. The constructor starts creating the table for T and keeps that
 * task. Every method awaits that task before touching the table, and most first check their
 * cancellation token. Queries go through the connection's Table<T>() builder, with an optional
 * filter expression.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using SQLite;

namespace BriteRen.Common.Repositories
{
    /// <summary>
    /// One table of T in the context's database; the table is created when the repository is
    /// built and every call waits for that first.
    /// </summary>
    public class SqliteRepository<T> : IDatabaseRepository<T> where T : new()
    {
        /// <summary>
        /// Taken from the context at construction, so SqliteDataContext.Initialize must already
        /// have run; a null connection fails on the constructor's next line.
        /// </summary>
        private readonly SQLiteAsyncConnection _connection;
        /// <summary>
        /// Started once and awaited by every call; if table creation fails, each later call
        /// rethrows that failure.
        /// </summary>
        private readonly Task _tableCreated;

        public SqliteRepository(SqliteDataContext dataContext)
        {
            _connection = dataContext.Connection;
            _tableCreated = _connection.CreateTableAsync<T>();
        }

        public async Task<int> InsertAsync(T entity, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            return await _connection.InsertAsync(entity);
        }

        public async Task<int> InsertAllAsync(IEnumerable<T> items, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            return await _connection.InsertAllAsync(items);
        }

        public async Task<int> UpdateAsync(T entity, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            return await _connection.UpdateAsync(entity);
        }

        /// <summary>
        /// Deletes the row with the entity's primary key.
        /// </summary>
        public async Task<int> DeleteAsync(T entity, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            return await _connection.DeleteAsync(entity);
        }

        /// <summary>
        /// Deletes every row of the table mapped for TEntity, which need not be T.
        /// </summary>
        public async Task<int> DeleteAllAsync<TEntity>(CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            var mapping = await _connection.GetMappingAsync(typeof(TEntity));
            return await _connection.DeleteAllAsync(mapping);
        }

        public async Task<T> GetFirstAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            return await _connection.Table<T>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// A null expression returns all rows; otherwise the connection's query builder translates
        /// the filter into a WHERE clause.
        /// </summary>
        public async Task<List<T>> GetAsync(Expression<Func<T, bool>> expression = null, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            var table = _connection.Table<T>();
            return await (expression == null ? table : table.Where(expression)).ToListAsync();
        }

        public async Task<T> FindAsync(Expression<Func<T, bool>> expression, CancellationToken cancellationToken = default(CancellationToken))
        {
            await ReadyAsync(cancellationToken);
            // Returns the first matching row, or default(T) when none matches, which is null for
            // classes.
            return await _connection.Table<T>().Where(expression).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Waits for table creation like the other methods but takes no cancellation token.
        /// </summary>
        public async Task<int> CountAsync()
        {
            await _tableCreated;
            return await _connection.Table<T>().CountAsync();
        }

        private async Task ReadyAsync(CancellationToken cancellationToken)
        {
            // The token is checked only here, before waiting; the database call itself is not
            // given the token.
            cancellationToken.ThrowIfCancellationRequested();
            await _tableCreated;
        }
    }
}
