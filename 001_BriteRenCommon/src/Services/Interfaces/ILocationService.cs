/*
 * Location queries and postcode helpers. GetLocationsAsync pages with limit and offset, which
 * default to 10 and 0. It can narrow results by a quarry array, a distance that defaults to 250,
 * an optional Geolocator Position and a text query. Every one of its parameters is optional.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using BriteRen.Common.Models;
using Plugin.Geolocator.Abstractions;

namespace BriteRen.Common.Services.Interfaces
{
    public interface ILocationService
    {
        Task<ICollection<Location>> GetLocationsAsync(
            int limit = 10,
            int offset = 0,
            string[] quarry = null,
            int distance = 250,
            Position position = null,
            string query = null);

        Task<ICollection<Image>> GetLocationImagesAsync(string locationId);

        Task<Location> GetLocationByIdAsync(string locationId);

        Task<bool> RecommendLocationAsync(string locationId, ICollection<string> gunEmails, string message);

        Task<Coordinates> GetLocationFromPostcode(string postcode);

        Task<bool> ValidatePostcode(string postcode);

        Task<DateTime> GetLatestUpdateTime();
    }
}
