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
        }
    }
}
