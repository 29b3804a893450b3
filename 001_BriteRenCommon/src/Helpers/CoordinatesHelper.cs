/*
 * Gives the great-circle distance in miles between two latitude/longitude points given in degrees,
 * using the spherical law of cosines, rounded to two decimals.
 */
using System;

namespace BriteRen.Common.Helpers
{
    public static class CoordinatesHelper
    {
        public static float DistanceToInMiles(double locationOneLatitude, double locationOneLongitude,
            double locationTwoLatitude, double locationTwoLongitude)
        {
            var lat1R = (Math.PI * locationOneLatitude) / 180;
            var lat2R = (Math.PI * locationTwoLatitude) / 180;
            var lonDifference = (locationOneLongitude - locationTwoLongitude);
            var lonDifferenceR = (Math.PI * lonDifference) / 180;

            var cosine = Math.Sin(lat1R) * Math.Sin(lat2R) + Math.Cos(lat1R) * Math.Cos(lat2R) * Math.Cos(lonDifferenceR);
            // Floating-point error can push the cosine just past ±1 for identical or opposite
            // points, where Acos would return NaN.
            cosine = Math.Max(-1, Math.Min(1, cosine));

            // Arc in degrees, times 60 nautical miles per degree, times 1.1515 to convert to
            // statute miles.
            var distance = Math.Acos(cosine) * 180 / Math.PI * 60 * 1.1515;

            return (float) Math.Round(distance, 2);
        }
    }
}
