/*
 * Server calls about guns and the user: listing, searching, invites, profile updates and contact
 * matching. Every member is asynchronous, and the update, remove, accept and reject calls report a
 * bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriteRen.Common.Models;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IGunService
    {
        Task<ICollection<Gun>> GetGunsForUserAsync();

        Task<Gun> GetGunUserDetailsAsync();

        /// <summary>
        /// Unlike the other changing calls, it returns a string rather than a bool.
        /// </summary>
        Task<string> AddGunAsync(string gunIdentifier, string contactPhoneNumber, string customMessage);

        Task<bool> RemoveGunAsync(string userEmail);

        Task<SearchResult> SearchFor(string query);

        Task<bool> UpdateUserDetailsAsync(string firstName, string lastName);

        Task<bool> UpdateUserAvatarAsync(string avatar);

        Task<bool> UpdateUserGunLicenceAsync(string gunLicense);

        Task<bool> UpdatePhoneNumberAsync(string phoneNumber);

        Task<bool> AcceptGunInviteAsync(string notificationId, string gunId);

        Task<bool> RejectGunInviteAsync(string notificationId, string gunId);

        Task<InCommonDetails> CheckDetailsInCommonAsync(string gunId);
        /// <summary>
        /// Takes a phoneContacts collection and returns another Contact collection.
        /// </summary>
        Task<ICollection<Contact>> GetUserContactsAsync(ICollection<Contact> phoneContacts);
    }
}
