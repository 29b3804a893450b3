/*
 * A latitude and longitude pair of doubles, fixed once constructed, with no range check.
 */
namespace BriteRen.Common.Models
{
    public class Coordinates
    {
        public double Latitude { get; }
        public double Longitude { get; }

        public Coordinates(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }
    }
}
