/*
 * Stores and reads byte payloads keyed by a string id through a generic repository of SecureData
 * rows. Insert and update wrap the id and bytes into a new SecureData. Delete and find look a row
 * up by exact id match and return its count or its bytes. The service keeps no state beyond the
 * repository, so its methods can be called in any order.
 */
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Services.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BriteRen.Common.Database.Sqlite.Services
{
    public class SecureDatabaseService : ISecureDatabaseService
    {
        private readonly IDatabaseRepository<SecureData> _secureDataRepository;

        public SecureDatabaseService(IDatabaseRepository<SecureData> secureDataRepository)
        {
            _secureDataRepository = secureDataRepository;
        }

        public async Task<int> InsertAsync(string id, byte[] data, CancellationToken cancellationToken = default)
        {
            return await _secureDataRepository.InsertAsync(new SecureData { Id = id, Data = data }, cancellationToken);
        }

        public async Task<int> UpdateAsync(string id, byte[] data, CancellationToken cancellationToken = default)
        {
            return await _secureDataRepository.UpdateAsync(new SecureData { Id = id, Data = data }, cancellationToken);
        }

        public async Task<int> DeleteAsync(string id, CancellationToken cancellationToken = default)
        {
            // Deleting needs the stored entity, so the row is looked up first; an unknown id
            // returns 0 and makes no delete call.
            var secureData = await _secureDataRepository.FindAsync(
            x => x.Id.Equals(id),
            cancellationToken);

            return secureData == null ? 0 : await _secureDataRepository.DeleteAsync(secureData, cancellationToken);
        }

        public async Task<byte[]> FindAsync(string id, CancellationToken cancellationToken = default)
        {
            var result = await _secureDataRepository.FindAsync(
                      data => data.Id.Equals(id),
                      cancellationToken);

            // Null when no row matches the id.
            return result?.Data;
        }

        public async Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default)
        {
            // Returns the id of whichever row the repository reports first, or null when there are
            // no rows.
            var result = await _secureDataRepository.GetFirstAsync(cancellationToken);
            return result?.Id;
        }
    }
}
