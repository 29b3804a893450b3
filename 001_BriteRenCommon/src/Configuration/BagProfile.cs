using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Bags are read with shoots and sent back when the bag is updated.
    /// </summary>
    public class BagProfile : Profile
    {
        public BagProfile()
        {
            CreateMap<BagDto, Bag>();
            CreateMap<Bag, BagDto>();
            CreateMap<ActualBagDto, ActualBag>();
            CreateMap<ActualBag, ActualBagDto>();
        }
    }
}
