/*
 * Stores and reads back Location collections, and takes a DateTime to answer with a bool whether
 * the cache needs updating.
 */
using BriteRen.Common.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BriteRen.Common.Services.Interfaces
{
    public interface IExploreCacheService
    {
        Task ReplaceLocationsAsync(ICollection<Location> locations);

        Task<ICollection<Location>> GetLocationsAsync();

        Task<bool> CacheNeedsUpdatedAsync(DateTime latestUpdate);
    }
}
