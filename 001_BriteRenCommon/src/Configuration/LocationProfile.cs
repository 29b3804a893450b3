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
            // Coordinates arrive as invariant-culture text; a location without them gets none, so
            // callers fall back to the postcode.
            CreateMap<CoordinatesDto, Coordinates>()
                .ConvertUsing(dto => dto == null ? null : new Coordinates(double.Parse(dto.Latitude, CultureInfo.InvariantCulture),
                    double.Parse(dto.Longitude, CultureInfo.InvariantCulture)));
        }
    }
}
