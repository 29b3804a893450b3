/*
 * Holds a shooting ground's details, set only through the JSON constructor, plus a distance that
 * callers set later. Two computed properties turn the distance and the bag range into display
 * text. The parameterless constructor leaves every property at its default.
 */
using System;
using System.Collections.Generic;
using BriteRen.Common.Helpers;
using BriteRen.Common.Resources;
using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A shooting ground. One built with the parameterless constructor has no Id and stands for a
    /// private shoot.
    /// </summary>
    public class Location : IExploreItem
    {
        public string Id { get; }
        public string Title { get; }
        public string Description { get; }
        public string CoverImage { get; }
        public string Address { get; }
        public string Postcode { get; }
        public int BagRangeMin { get; }
        public int BagRangeMax { get; }
        public ICollection<string> Images { get; }
        public ICollection<Quarry> Quarry { get; }
        public Coordinates Coordinates { get; }
        public bool Featured { get; }
        public LastVisitedEvent LastVisitedEvent { get; }
        public ICollection<Gun> GunsVisitedLocation { get; }

        /// <summary>
        /// Miles from the user; 0 until SetDistanceToLocation is called.
        /// </summary>
        public float DistanceToLocation { get; private set; }

        /// <summary>
        /// E.g. "3 miles away"; empty while the distance is unknown.
        /// </summary>
        public string DistanceToLocationText
        {
            get
            {
                // A distance of zero or below counts as unknown, so nothing is shown.
                if (DistanceToLocation <= 0) return string.Empty;
                // Rounds to the nearest whole mile but never below 1, e.g. 0.3 gives 1 and 2.6
                // gives 3, while 2.5 gives 2 under the default midpoint rule; Pluralize then adds
                // "s" for any count other than 1.
                var miles = Math.Max(1, (int) Math.Round(DistanceToLocation));
                return $"{miles} {StringResources.Mile.Pluralize(miles)} {StringResources.Away}";
            }
        }

        /// <summary>
        /// "min - max", or "min+" when the ground gives no maximum.
        /// </summary>
        public string BagRangeMinText => BagRangeMax > BagRangeMin ? $"{BagRangeMin} - {BagRangeMax}" : $"{BagRangeMin}+";

        /// <summary>
        /// Every property stays at its default here, so Images, Quarry and GunsVisitedLocation are
        /// null and readers must allow for that.
        /// </summary>
        public Location()
        {
        }

        /// <summary>
        /// Json.NET needs this constructor because the properties have no setters; parameter names
        /// must match the JSON property names, ignoring case, for values to arrive.
        /// </summary>
        [JsonConstructor]
        public Location(string id, string title, string description, string coverImage, string address,
            string postcode, int bagRangeMin, int bagRangeMax, ICollection<string> images, ICollection<Quarry> quarry,
            Coordinates coordinates, bool featured, LastVisitedEvent lastVisitedEvent,
            ICollection<Gun> gunsVisitedLocation)
        {
            Id = id;
            Title = title;
            Description = description;
            CoverImage = coverImage;
            Address = address;
            Postcode = postcode;
            BagRangeMin = bagRangeMin;
            BagRangeMax = bagRangeMax;
            // The collections are kept as passed, not copied, and may be null.
            Images = images;
            Quarry = quarry;
            Coordinates = coordinates;
            Featured = featured;
            LastVisitedEvent = lastVisitedEvent;
            GunsVisitedLocation = gunsVisitedLocation;
        }

        /// <summary>
        /// The value is stored without checks; zero or below keeps DistanceToLocationText empty.
        /// </summary>
        public void SetDistanceToLocation(float distance)
        {
            DistanceToLocation = distance;
        }
    }
}
