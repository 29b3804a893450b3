/*
 * Quarry lookups: the full list, one quarry's details by id, and the Location collection for a
 * quarry id.
 */
using BriteRen.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IQuarryService
    {
        Task<ICollection<Quarry>> GetQuarryAsync();

        Task<Quarry> GetQuarryDetailsAsync(string quarryId);

        Task<ICollection<Location>> GetLocationForGiveQuarry(string quarryId);
    }
}
