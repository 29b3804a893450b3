/*
 * Stores event records as JSON strings through a generic database repository, keyed by an Id.
 * Insert and update pass straight through; delete, find and first-record lookups search the
 * repository first and return the record's JsonData or a fallback.
 */
using System.Threading;
using System.Threading.Tasks;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.Services
{
    public class EventDatabaseService : IEventDatabaseService
    {
        private readonly IDatabaseRepository<EventData> _eventDataRepository;

        public EventDatabaseService(IDatabaseRepository<EventData> eventDataRepository)
        {
            _eventDataRepository = eventDataRepository;
        }

        /// <summary>
        /// Passes the repository's result back unchanged; the default token never cancels.
        /// </summary>
        public async Task<int> InsertAsync(EventData eventData, CancellationToken cancellationToken = new CancellationToken())
        {
            return await _eventDataRepository.InsertAsync(eventData, cancellationToken);
        }

        public async Task<int> UpdateAsync(EventData eventData, CancellationToken cancellationToken = new CancellationToken())
        {
            return await _eventDataRepository.UpdateAsync(eventData, cancellationToken);
        }

        public async Task<int> DeleteAsync(string id, CancellationToken cancellationToken = new CancellationToken())
        {
            // Looks the record up first because the repository deletes by entity, not by ID.
            var eventData = await _eventDataRepository.FindAsync(x => x.Id.Equals(id), cancellationToken);
            // When no record has the ID, nothing is deleted and 0 is returned without calling
            // DeleteAsync.
            return eventData == null ? 0 : await _eventDataRepository.DeleteAsync(eventData, cancellationToken);
        }

        public async Task<string> FindAsync(string id, CancellationToken cancellationToken = new CancellationToken())
        {

            var eventData = await _eventDataRepository.FindAsync(data => data.Id.Equals(id), cancellationToken);
            // Returns only the stored JSON, or null when no record has this ID.
            return eventData?.JsonData;
        }

        public async Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = new CancellationToken())
        {
            // Returns the JSON of the first record the repository gives, or null when it has none.
            var data = await _eventDataRepository.GetFirstAsync(cancellationToken);
            return data?.JsonData;
        }
    }
}
