namespace BriteRen.Common.Models
{
    /// <summary>
    /// A dialling code offered in the phone number spinner, e.g. "+44".
    /// </summary>
    public class CountryCode
    {
        public string CountryCodeNumber { get; }

        public CountryCode(string countryCodeNumber)
        {
            CountryCodeNumber = countryCodeNumber;
        }
    }
}
