/*
 * Exposes CloudinaryOptions for syndicates and asynchronously updates a stored shoot Note.
 */
using BriteRen.Common.Models;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IOfflineCachingService
    {
        CloudinaryOptions SyndicateOptions { get; }

        Task UpdateStoredShootNote(Note note);
    }
}
