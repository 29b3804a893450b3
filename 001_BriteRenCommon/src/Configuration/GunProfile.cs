/*
 * Registers the AutoMapper map from GunDto to Gun, skipping Email so the DTO never sets it.
 */
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    public class GunProfile : Profile
    {
        public GunProfile()
        {
            CreateMap<GunDto, Gun>()
                .ForMember(m => m.Email, opt => opt.Ignore());
        }
    }
}
