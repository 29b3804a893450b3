/*
 * Registers the AutoMapper map from ContactDto to Contact; FullName is skipped and never taken
 * from the DTO.
 */
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    public class ContactProfile : Profile
    {
        public ContactProfile()
        {
            CreateMap<ContactDto, Contact>()
                .ForMember(m => m.FullName, opt => opt.Ignore());
        }
    }
}
