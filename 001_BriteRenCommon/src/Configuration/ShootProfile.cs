using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// The offline-notes flag is left out of the mapping.
    /// </summary>
    public class ShootProfile : Profile
    {
        public ShootProfile()
        {
            CreateMap<ShootDto, Shoot>()
                .ForMember(m => m.NotesUpdatedOffline, opt => opt.Ignore());
        }
    }
}
