/*
 * Keeps a string of seen notifications per id in a local database repository and reads it back.
 * Insert and update each build a fresh NotificationData from the id and string and return the
 * repository's integer result. Delete and find first look the record up by id. Both lookups return
 * null when the repository yields no record.
 */
using System.Threading;
using System.Threading.Tasks;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.Services
{
    public class NotificationDataBaseService : INotificationDataBaseService
    {
        private readonly IDatabaseRepository<NotificationData> _notificationDataRepository;

        public NotificationDataBaseService(IDatabaseRepository<NotificationData> notificationDataRepository)
        {
            _notificationDataRepository = notificationDataRepository;
        }

        public async Task<int> InsertAsync(string id, string seenNotificationsList, CancellationToken cancellationToken = default(CancellationToken))
        {
            var notificationData = new NotificationData { Id = id, SeenNotificationsList = seenNotificationsList };
            return await _notificationDataRepository.InsertAsync(notificationData, cancellationToken);
        }

        /// <summary>
        /// The whole seenNotificationsList replaces what is stored for the id, so callers pass the
        /// complete list rather than only new entries.
        /// </summary>
        public async Task<int> UpdateAsync(string id, string seenNotificationsList, CancellationToken cancellationToken = default(CancellationToken))
        {
            var notificationData = new NotificationData { Id = id, SeenNotificationsList = seenNotificationsList };
            return await _notificationDataRepository.UpdateAsync(notificationData, cancellationToken);
        }

        public async Task<int> DeleteAsync(string id, CancellationToken cancellationToken = default(CancellationToken))
        {
            var notificationDataToDelete = await _notificationDataRepository.FindAsync(x => x.Id.Equals(id), cancellationToken);
            // Deleting an id that has no record returns 0 without calling the repository's delete.
            return notificationDataToDelete != null ? await _notificationDataRepository.DeleteAsync(notificationDataToDelete, cancellationToken) : 0;
        }

        public async Task<string> FindAsync(string id, CancellationToken cancellationToken = default(CancellationToken))
        {
            var notificationData = await _notificationDataRepository.FindAsync(data => data.Id.Equals(id), cancellationToken);
            return notificationData?.SeenNotificationsList;
        }

        /// <summary>
        /// Ignores ids and returns the seen list of whichever record the repository yields first,
        /// or null when it yields none.
        /// </summary>
        public async Task<string> GetFirstOrDefaultAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            var notificationData = await _notificationDataRepository.GetFirstAsync(cancellationToken);
            return notificationData?.SeenNotificationsList;
        }
    }
}
