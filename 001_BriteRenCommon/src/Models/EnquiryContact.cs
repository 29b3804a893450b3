namespace BriteRen.Common.Models
{
    /// <summary>
    /// How the ground may answer an enquiry; sent as an EnquiryContactPreferenceDto.
    /// </summary>
    public class EnquiryContact
    {
        public bool NoPreference { get; set; }
        public bool Phone { get; set; }
        public bool Email { get; set; }
    }
}
