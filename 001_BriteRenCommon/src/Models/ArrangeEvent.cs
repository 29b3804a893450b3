/*
 * Holds the data for a new shoot, which ArrangeEventProfile maps to ArrangeEventDto. One of two
 * constructors fills it, and every field is fixed at construction except CustomMessage, which can
 * be set later.
 */
using System;
using System.Collections.Generic;

namespace BriteRen.Common.Models
{
    /// <summary>
    /// A new shoot to send: either at a listed location (LocationId) or private, with a place name,
    /// postcode and quarry instead.
    /// </summary>
    public class ArrangeEvent
    {
        public string LocationId { get; }
        public string OrganiserId { get; }
        public BagRequest Bags { get; }
        public List<string> Guns { get; }
        /// <summary>
        /// Sent as Unix milliseconds: with a Local or Unspecified Kind the DateTimeOffset
        /// conversion uses the local offset, while a Utc Kind uses offset zero.
        /// </summary>
        public DateTime StartDate { get; }
        public string LocationName { get; }
        public List<Quarry> QuarryList { get; }
        public string Postcode { get; }
        public string CustomMessage { get; private set; }

        /// <summary>
        /// Listed-location form; LocationName, QuarryList and Postcode stay null here.
        /// </summary>
        public ArrangeEvent(string locationId, string organiserId, BagRequest bags, List<string> guns,
            DateTime startDate)
        {
            LocationId = locationId;
            OrganiserId = organiserId;
            Bags = bags;
            Guns = guns;
            StartDate = startDate;
        }

        /// <summary>
        /// Private form; LocationId stays null. The parameter order differs from the other
        /// constructor, with guns placed after the start date, so arguments must not be swapped.
        /// </summary>
        public ArrangeEvent(string organiserId, BagRequest bags, string locationName, List<Quarry> quarryList,
            DateTime startDate, List<string> guns, string postcode)
        {
            OrganiserId = organiserId;
            Bags = bags;
            LocationName = locationName;
            QuarryList = quarryList;
            StartDate = startDate;
            Guns = guns;
            Postcode = postcode;
        }

        public void SetCustomMessage(string customMessage)
        {
            CustomMessage = customMessage;
        }
    }
}
