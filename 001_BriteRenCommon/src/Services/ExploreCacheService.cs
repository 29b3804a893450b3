using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BriteRen.Common.Helpers;
using BriteRen.Common.Models;
using BriteRen.Common.Repositories;
using BriteRen.Common.Services.Interfaces;

namespace BriteRen.Common.Services
{
    /// <summary>
    /// Keeps the unfiltered explore list in the local database, one JSON row per location, each
    /// stamped with the time the list was written.
    /// </summary>
    public class ExploreCacheService : IExploreCacheService
    {
        private readonly IDatabaseRepository<LocationData> _locationRepository;

        public ExploreCacheService(IDatabaseRepository<LocationData> locationRepository)
        {
            _locationRepository = locationRepository;
        }

        public async Task ReplaceLocationsAsync(ICollection<Location> locations)
        {
            var cachedAt = DateTime.Now;
            var rows = (locations ?? new List<Location>())
                .Where(location => location?.Id != null)
                .DistinctBy(location => location.Id)
                .Select(location => new LocationData
                {
                    Id = location.Id,
                    LocationJson = JsonConvert.SerializeObject(location),
                    CachedAt = cachedAt
                })
                .ToList();

            await _locationRepository.DeleteAllAsync<LocationData>();
            await _locationRepository.InsertAllAsync(rows);
        }

        public async Task<ICollection<Location>> GetLocationsAsync()
        {
            var rows = await _locationRepository.GetAsync();
            return (rows ?? new List<LocationData>())
                .Select(row => JsonConvert.DeserializeObject<Location>(row.LocationJson))
                .ToList();
        }

        /// <summary>
        /// True when nothing is cached or the server changed its locations after the cache was
        /// written.
        /// </summary>
        public async Task<bool> CacheNeedsUpdatedAsync(DateTime latestUpdate)
        {
            var firstRow = await _locationRepository.GetFirstAsync();
            return firstRow == null || latestUpdate > firstRow.CachedAt;
        }
    }
}
