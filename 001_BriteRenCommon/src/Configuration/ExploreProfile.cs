using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Adverts, offers and shooting guidelines, read only.
    /// </summary>
    public class ExploreProfile : Profile
    {
        public ExploreProfile()
        {
            CreateMap<AdvertDto, Advert>();
            CreateMap<OfferDto, Offer>();
            CreateMap<GuidelinesDto, Guidelines>();
        }
    }
}
