/*
 * Registers the AutoMapper map from TokenDto to Token; CreatedAt is skipped and never copied from
 * the DTO.
 */
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    public class TokenProfile : Profile
    {
        public TokenProfile()
        {
            CreateMap<TokenDto, Token>()
                .ForMember(m => m.CreatedAt, opt => opt.Ignore());
        }
    }
}
