/*
 * Syndicate calls: list syndicates, create one from a chat URL, a GunInvite list and a message,
 * and add or remove a gun by syndicate id. The create, add and remove calls report a bool.
 */
using BriteRen.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ISyndicateService
    {
        Task<ICollection<Syndicate>> GetSyndicatesAsync();
        Task<bool> CreateNewSyndicateAsync(string syndicateChatUrl, List<GunInvite> gunInvites, string customMessage);
        Task<bool> AddToSyndicate(string gun, string syndicateId);
        Task<bool> RemoveFromSyndicate(string gun, string syndicateId);
    }
}
