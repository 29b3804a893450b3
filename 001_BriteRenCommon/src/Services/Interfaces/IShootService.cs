/*
 * Shoot event contract: listing shoots, fetching one by id, arranging and cancelling them, and
 * updating guns, bag size, gun invitation status and notes. It also covers gallery images and
 * feedback. Most calls are asynchronous and report a bool, but GetUserStatusForEvent and
 * HasAttendedShoot answer synchronously from a Shoot already in hand.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IShootService
    {
        Task<ICollection<Shoot>> GetShootEventsAsync();

        Task<Shoot> GetShootFromIdAsync(string id);

        Task<bool> SendShootEventAsync(ArrangeEvent shoot);

        Task<bool> UpdateEventGunsAsync(string eventId, bool addNewGuns, ICollection<string> guns);

        Task<bool> CancelEventAsync(string eventId);

        Task<bool> UpdateRequestedBagSizeAsync(string eventId, Bag bag);

        Task<bool> UpdateGunStatusAsync(string eventId, string gunId, ShootInvitationStatus status);

        Task<bool> UpdateUserNoteAsync(string eventId, Note note);

        Task<ICollection<Image>> GetEventImagesAsync(string eventId);

        /// <summary>
        /// Returns a string, unlike the other image calls, which return a bool or a collection.
        /// </summary>
        Task<string> UploadImageToEventAsync(Image image, string eventId);

        Task<bool> DeleteImageFromGalleryAsync(Image image, string eventId);

        ShootInvitationStatus GetUserStatusForEvent(Shoot shoot);

        Task<ICollection<System.DateTime>> GetShootDatesAsync();

        bool HasAttendedShoot(Shoot shoot);

        Task<bool> UpdateImageHiddenStatusAsync(Image image, bool toggleVisibility);

        Task<bool> SendFeedbackAsync(string feedbackType, string message);

        Task<bool> ChangeGunVisibility(string eventId);
    }
}
