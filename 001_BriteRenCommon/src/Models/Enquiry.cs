/*
 * Immutable holder of an enquiry's fields, which EnquiryProfile maps onto EnquiryDto.
 */
namespace BriteRen.Common.Models
{
    /// <summary>
    /// A request to a shooting ground for a day, sent as an EnquiryDto.
    /// </summary>
    public class Enquiry
    {
        public string UserId { get; }
        public string LocationId { get; }
        /// <summary>
        /// Bag sizes are strings, so nothing here checks that they are numbers or that the minimum
        /// is at most the maximum.
        /// </summary>
        public string BagSizeMin { get; }
        public string BagSizeMax { get; }
        public string Notes { get; }
        public string PhoneNumber { get; }
        public string EmailAddress { get; }
        /// <summary>
        /// EnquiryContact has settable flags, so the preferences can still change after the enquiry
        /// is built.
        /// </summary>
        public EnquiryContact ContactPreferences { get; }

        public Enquiry(string userId, string locationId, string bagSizeMin, string bagSizeMax, string notes,
            string phoneNumber, string emailAddress, EnquiryContact contactPreferences)
        {
            UserId = userId;
            LocationId = locationId;
            BagSizeMin = bagSizeMin;
            BagSizeMax = bagSizeMax;
            Notes = notes;
            PhoneNumber = phoneNumber;
            EmailAddress = emailAddress;
            ContactPreferences = contactPreferences;
        }
    }
}
