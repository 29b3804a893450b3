/*
 * Fetches notifications as a List and marks a collection of ids as read, reporting the outcome as
 * a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BriteRen.Common.Models;


namespace BriteRen.Common.Services.Interfaces
{
    public interface INotificationService
    {
        Task<List<Notification>> GetNotificationsAsync();

        Task<bool> MarkNotificationsAsReadAsync(ICollection<string> notificationIds);
    }
}
