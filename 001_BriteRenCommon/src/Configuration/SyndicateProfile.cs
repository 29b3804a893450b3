using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Syndicates are read (also inside notifications); invites to a new one are sent.
    /// </summary>
    public class SyndicateProfile : Profile
    {
        public SyndicateProfile()
        {
            CreateMap<SyndicateDto, Syndicate>();
            CreateMap<GunInvite, GunInviteDto>();
        }
    }
}
