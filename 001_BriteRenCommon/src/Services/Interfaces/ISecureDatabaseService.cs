/*
 * Asynchronous byte-array store keyed by a string id. Insert, update and delete return an int,
 * FindAsync returns the bytes and GetFirstOrDefaultAsync returns a string. Every call accepts an
 * optional cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ISecureDatabaseService
    {
        Task<int> InsertAsync(string id, byte[] data, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> UpdateAsync(string id, byte[] data, CancellationToken cancellationToken = default(CancellationToken));

        Task<int> DeleteAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<byte[]> FindAsync(string id, CancellationToken cancellationToken = default(CancellationToken));

        Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default(CancellationToken));
    }
}
