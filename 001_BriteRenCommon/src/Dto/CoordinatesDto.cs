/*
 * Latitude and longitude are kept as strings, unlike the doubles in PostcodeResult.
 */
namespace BriteRen.Common.Dto
{
    public class CoordinatesDto
    {
        public string Latitude { get; set; }

        public string Longitude { get; set; }
    }
}
