/*
 * Postcode lookup reply: a status string plus a result holding the postcode and its coordinates as
 * doubles.
 */
namespace BriteRen.Common.Dto
{
    public class PostcodeResponseWrapper
    {
        public string Status { get; set; }

        public PostcodeResult Result { get; set; }
    }

    public class PostcodeResult
    {
        public string Postcode { get; set; }
        public double Longitude { get; set; }
        public double Latitude { get; set; }
    }
}
