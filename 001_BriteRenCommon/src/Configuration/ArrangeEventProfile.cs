using System;
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// A new shoot is only sent, so the map runs from the model to the Dto; the start date goes
    /// as Unix milliseconds.
    /// </summary>
    public class ArrangeEventProfile : Profile
    {
        public ArrangeEventProfile()
        {
            CreateMap<BagRequest, BagRequestDto>();
            CreateMap<ArrangeEvent, ArrangeEventDto>()
                .ForMember(d => d.LocationID, opt => opt.MapFrom(m => m.LocationId))
                .ForMember(d => d.OrganiserID, opt => opt.MapFrom(m => m.OrganiserId))
                .ForMember(d => d.Bag, opt => opt.MapFrom(m => m.Bags))
                .ForMember(d => d.Date, opt => opt.MapFrom(m => new DateTimeOffset(m.StartDate).ToUnixTimeMilliseconds()))
                .ForMember(d => d.PrivateEventLocation, opt => opt.MapFrom(m => m.LocationName))
                .ForMember(d => d.Birds, opt => opt.MapFrom(m => m.QuarryList))
                .ForMember(d => d.PrivateEventPostcode, opt => opt.MapFrom(m => m.Postcode));
        }
    }
}
