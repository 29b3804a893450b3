using System.Globalization;
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Distance fields are left out of the mapping.
    /// </summary>
    public class LocationProfile : Profile
    {
        public LocationProfile()
        {
            CreateMap<LocationDto, Location>()
                .ForMember(m => m.DistanceToLocationText, opt => opt.Ignore())
                .ForMember(m => m.DistanceToLocation, opt => opt.Ignore());
            CreateMap<LastVisitedEventDto, LastVisitedEvent>();
            // Coordinates arrive as text; a pair that does not parse gives no coordinates, so
            // callers fall back to the postcode.
            CreateMap<CoordinatesDto, Coordinates>()
                .ConvertUsing(dto => ToCoordinates(dto));
        }

        private static Coordinates ToCoordinates(CoordinatesDto dto)
        {
            if (dto != null
                && double.TryParse(dto.Latitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                && double.TryParse(dto.Longitude, NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                return new Coordinates(latitude, longitude);
            return null;
        }
    }
}
