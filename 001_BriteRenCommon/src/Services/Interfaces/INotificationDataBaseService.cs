/*
 * Asynchronous store of seen-notification lists kept as strings and keyed by id. The write calls
 * return an int and the reads return a string. Every method takes an optional cancellation token,
 * and GetFirstOrDefaultAsync needs no id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface INotificationDataBaseService
    {
        Task<int> InsertAsync(string id, string seenNotificationsList, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> UpdateAsync(string id, string seenNotificationsList, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> DeleteAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> FindAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
