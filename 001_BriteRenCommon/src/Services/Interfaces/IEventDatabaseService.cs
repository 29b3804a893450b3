/*
 * Asynchronous store of EventData records keyed by a string id. Insert, update and delete return
 * an int, lookups return a string, and every call accepts an optional cancellation token.
 * GetFirstOrDefaultAsync takes no id.
 */
using System.Threading;
using System.Threading.Tasks;
using BriteRen.Common.Models;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IEventDatabaseService
    {
        Task<int> InsertAsync(EventData eventData, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> UpdateAsync(EventData eventData, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> DeleteAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> FindAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
